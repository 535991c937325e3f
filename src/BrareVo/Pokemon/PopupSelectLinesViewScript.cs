/*
 * Lets the player pick which paylines to bet on. Awake builds one toggle button per sprite from a
 * template, and each button's image colour is its selection state: white is selected, grey is not.
 * GetLinesSelected turns white, active buttons into 1-based line ids, and every change sends
 * "ChangedLines" to PokemonScript.instance so the game can reread them. Close is disabled while
 * nothing is selected.
 */
using DG.Tweening;
using GameProtocol.SLF;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace BrareVo.Pokemon
{
	public class PopupSelectLinesViewScript : CoreBase.ViewScript
	{
		[SerializeField] private Button btnClose = null;
		[SerializeField] private Transform background = null;
		[SerializeField] private Transform container = null;
		
		[Header("Button")]
		[SerializeField] private Button btnDongChan = null;
		[SerializeField] private Button btnDongLe = null;
		[SerializeField] private Button btnTatCa = null;
		[SerializeField] private Button btnBoChon = null;
		
		[Header("Transform")]
		[SerializeField] private Transform tfGridBtns = null;
		

		[Header("Data")]
		[SerializeField] private List<Sprite> sprBtnLines = new List<Sprite>();

		private CanvasGroup cgContainer;
		private Image imgBackground;

		private float TIME_SHOW_UP = 0.35f;

		private Color32 colorSelected = new Color32(255, 255, 255, 255);
		private Color32 colorNormal = new Color32(128, 128, 128, 255);
		
		protected override Interface.IController CreateController()
		{
			return null;
		}

		/// <summary>
		/// Building the grid in Awake means the buttons exist before this object's Start runs.
		/// </summary>
		protected override void InitGameScriptInAwake()
		{
			base.InitGameScriptInAwake();
			Init();
		}

		protected override void InitGameScriptInStart()
		{
			base.InitGameScriptInStart();
			AddButtonListener();

			container.localScale = Vector3.zero;
			cgContainer = container.GetComponent<CanvasGroup>();
			imgBackground = background.GetComponent<Image>();
		}
		
		private void Init()
		{
			// Copies inherit the template's colour, so that colour decides which lines start
			// selected.
			GameObject btnTemp = tfGridBtns.GetChild(0).gameObject;
			
			for (int i = 0; i < sprBtnLines.Count; i++)
			{
				GameObject go = Instantiate(btnTemp, tfGridBtns);
				Image _img = go.GetComponent<Image>();
				_img.sprite = sprBtnLines[i];
				// _img is declared inside the loop, so each closure toggles its own button;
				// closing stays possible only while at least one line remains selected.
				go.GetComponent<Button>().onClick.AddListener(() =>
				{
					_img.color = _img.color == colorSelected ? colorNormal : colorSelected;
					btnClose.interactable = GetLinesSelected().Length > 0;
                    PokemonScript.instance.OnUpdateView("ChangedLines");
				});
				
			}
			
			// DestroyImmediate removes the template at once, so child i matches sprite i and line
			// id i + 1; Destroy would leave it as child 0 until the end of the frame.
			DestroyImmediate(btnTemp);
		}

		private void AddButtonListener()
		{
			if (btnClose) btnClose.onClick.AddListener(BtnCloseClicked);
			
			if (btnDongChan) btnDongChan.onClick.AddListener(BtnDongChanClicked);
			if (btnDongLe) btnDongLe.onClick.AddListener(BtnDongLeClicked);
			if (btnTatCa) btnTatCa.onClick.AddListener(BtnTatCaClicked);
			if (btnBoChon) btnBoChon.onClick.AddListener(BtnBoChonClicked);
		}

		void BtnCloseClicked()
		{
			Show(false);
			PokemonScript.instance.OnUpdateView("ChangedLines");
		}
		
		void BtnDongChanClicked()
		{
			for (int i = 0; i < tfGridBtns.childCount; i++)
			{
				Image _img = tfGridBtns.GetChild(i).GetComponent<Image>();
				_img.color = (i + 1) % 2 == 0 ? colorSelected : colorNormal;
			}

			btnClose.interactable = true;
			PokemonScript.instance.OnUpdateView("ChangedLines");
		}
		
		void BtnDongLeClicked()
		{
			for (int i = 0; i < tfGridBtns.childCount; i++)
			{
				Image _img = tfGridBtns.GetChild(i).GetComponent<Image>();
				_img.color = (i + 1) % 2 != 0 ? colorSelected : colorNormal;
			}
			
			btnClose.interactable = true;
			PokemonScript.instance.OnUpdateView("ChangedLines");
		}
		
		void BtnTatCaClicked()
		{
			for (int i = 0; i < tfGridBtns.childCount; i++)
			{
				Image _img = tfGridBtns.GetChild(i).GetComponent<Image>();
				_img.color = colorSelected;
			}
			
			btnClose.interactable = true;
			PokemonScript.instance.OnUpdateView("ChangedLines");
		}
		
		void BtnBoChonClicked()
		{
			for (int i = 0; i < tfGridBtns.childCount; i++)
			{
				Image _img = tfGridBtns.GetChild(i).GetComponent<Image>();
				_img.color = colorNormal;
			}
			
			btnClose.interactable = false;
			PokemonScript.instance.OnUpdateView("ChangedLines");
		}

		public byte[] GetLinesSelected()
		{
			List<byte> lines = new List<byte>();
			// Inactive buttons are skipped even when white; white buttons at children 0 and 2 give
			// {1, 3}.
			for (byte i = 0; i < tfGridBtns.childCount; i++)
			{
				Transform _tf = tfGridBtns.GetChild(i);
				if (_tf.gameObject.activeSelf)
				{
					Image _img = _tf.GetComponent<Image>();
					if(_img.color == colorSelected)
						lines.Add((byte)(i + 1));
				}
			}

			return lines.ToArray();
		}

		public void Show(bool show)
		{

			if (show)
			{
				// A close still under way is cut short, so its end does not hide the popup again.
				container.DOKill();
				background.gameObject.SetActive(true);
				container.gameObject.SetActive(true);
				cgContainer.alpha = 0;

				imgBackground.DOFade(0.5f, TIME_SHOW_UP);
				cgContainer.DOFade(1, TIME_SHOW_UP);
				container.DOScale(Vector3.one, TIME_SHOW_UP).SetEase(Ease.OutBack).OnComplete(() =>
				{
					
				});
			}
			else
			{
				imgBackground.DOFade(0, TIME_SHOW_UP);
				cgContainer.DOFade(0, TIME_SHOW_UP);
				container.DOScale(Vector3.zero, TIME_SHOW_UP).SetEase(Ease.InBack).OnComplete(() =>
				{
					background.gameObject.SetActive(false);
					container.gameObject.SetActive(false);
				});
			}
		}
	}
}
