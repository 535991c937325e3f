/*
 * Fills the history detail popup from one Slot5History entry: session, time, blind, total bet,
 * winning line ids joined by commas, total win, and the 5 by 3 symbol grid.
 */
using GameProtocol.SLF;
using BrareVo.MiniPoker;
using UnityEngine;
using UnityEngine.UI;

namespace BrareVo.Pokemon
{
	public class PopupHistoryDetailScript : PopupScript
	{
		[SerializeField] private Text textSession = null;
		[SerializeField] private Text textTime = null;
		[SerializeField] private Text textBet = null;
		[SerializeField] private Text textNumberLines = null;
		[SerializeField] private Text textWinLines = null;
		[SerializeField] private Text textTotalWin = null;
		[SerializeField] private Transform tfMaps = null;

		[SerializeField] Sprite[] sprites = null;
		
		protected override Interface.IController CreateController()
		{
			return null;
		}

		public void Show(Slot5History history)
		{
			Show(true);

			textSession.text = $"Phiên: #{history.GameSession}";
			textTime.text = history.CreateTime;
			textBet.text = $"Mức cược: {history.Blind}";
			textNumberLines.text = $"Tổng cược: {history.TotalBet}";
			
			string wlines = "Dòng thắng: ";
			// Line ids {1, 5, 12} give the label followed by "1,5,12", with no comma after the
			// last.
			for (int i = 0; i < history.WinLines.Length; i++)
			{
				wlines += history.WinLines[i];
				if (i < history.WinLines.Length - 1) wlines += ",";
			}
			textWinLines.text = wlines;
			textTotalWin.text = $"Tổng thắng: {history.WinCash} PELRINIX";

			for (int i = 0; i < 5; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					// tfMaps children are reels and their children are rows; symbol ids start at
					// 1, so symbol 1 uses sprites[0] and a 0 would index out of range.
					tfMaps.GetChild(i).GetChild(j).GetChild(0).GetComponent<Image>().sprite = sprites[history.Slot[i][j] - 1];
				}
			}
		}
	}
}
