/*
 * Shows a popup listing top players for the "SLOT5" game, filled from pooled row objects. Opening
 * fades and scales the panel in and, once the scale tween ends, asks the controller for the list
 * with "RequestList_SLT4". The reply arrives in Response_ListSLT4, which hides every row and then
 * activates one pooled row per entry. Closing fades and shrinks the panel, then deactivates it.
 */
using DG.Tweening;
using GameProtocol.SLT;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace BrareVo.Pokemon
{
	public class PokemonVinhDanhViewScript : CoreBase.ViewScript
	{
		[SerializeField] private Button btnClose = null;
		[SerializeField] private Transform background = null;
		[SerializeField] private Transform container = null;
		[SerializeField] private Transform listContent = null;

		private CanvasGroup cgContainer;
		private Image imgBackground;

		private float TIME_SHOW_UP = 0.35f;

		private GameObject itemTemp;
		List<GameObject> itemPools = new List<GameObject>();
		protected override Interface.IController CreateController()
		{
			return new PopupVinhDanhController(this, "SLOT5");
		}

		protected override void InitGameScriptInStart()
		{
			base.InitGameScriptInStart();
			AddButtonListener();

			container.localScale = Vector3.zero;
			cgContainer = container.GetComponent<CanvasGroup>();
			imgBackground = background.GetComponent<Image>();

			// The first child is the hidden template; it is not added to the pool, so
			// GetGameObjectItem never hands it out, and 20 copies are made up front.
			itemTemp = listContent.GetChild(0).gameObject;
			itemTemp.SetActive(false);
			for (int i = 0; i < 20; i++)
			{
				GameObject go = Instantiate(itemTemp, listContent);
				itemPools.Add(go);
			}

			RegisterUpdateEvent(Response_ListSLT4);
		}

		/// <summary>
		/// Returns the first inactive pooled row, or grows the pool by one copy when every row is
		/// in use.
		/// </summary>
		private GameObject GetGameObjectItem()
		{
			foreach (var item in itemPools)
			{
				if (!item.activeSelf)
				{
					item.SetActive(true);
					return item;
				}
			}

			GameObject instance = Instantiate(itemTemp, listContent);
            itemPools.Add(instance);
			instance.SetActive(true);
			return instance;
		}

		private void AddButtonListener()
		{
			if (btnClose) btnClose.onClick.AddListener(BtnCloseClicked);
		}

		void BtnCloseClicked()
		{
			Show(false);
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
					if(Controller != null)
						Controller.OnHandleUIEvent("RequestList_SLT4");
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

		private void Response_ListSLT4(params object[] param)
		{
			// The cast succeeds only when the arguments were passed as a TopGame[] array; any
			// other object array throws InvalidCastException.
			TopGame[] tops = (TopGame[])param;
			for (int i = 0; i < listContent.childCount; i++)
			{
				listContent.GetChild(i).gameObject.SetActive(false);
            }
			
			foreach (var item in tops)
			{
				GameObject itemVD = GetGameObjectItem();
				itemVD.GetComponent<ItemVinhDanhScript>().SetData(item);

			}
		}
	}
}
