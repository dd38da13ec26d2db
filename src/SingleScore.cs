/*
 * Shows a score label; per-hole instances appear only in Ama and Pro games, and total instances
 * only in Pro games.
 */
using UnityEngine;

public class SingleScore : MonoBehaviour {
	public UILabel score;

	public bool isTotal = false;
	
	public void Init ()
	{
		if(!isTotal)
		{
			if(CommonDataCenter.GameMode == Shared.eGameMode.AmaModeGame || CommonDataCenter.GameMode == Shared.eGameMode.ProModeGame) {
				this.gameObject.SetActive(true);
			}else {
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			// In Pro games a total label is left in whatever active state it already has.
			if(CommonDataCenter.GameMode == Shared.eGameMode.ProModeGame)
			{

			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateScore (int i)
	{
		// Adds one thousands separator and zero-pads the remainder: 1005 becomes "1,005" and 12345
		// becomes "12,345"; only one comma is inserted, so 1234567 becomes "1234,567".
		if (i < 1000) {
			score.text = i.ToString();
		}
		else {
			score.text = (i / 1000).ToString() + ",";
			if((i % 1000) == (i % 100))
			{
				score.text += "0";
				if ((i % 1000) == (i % 10))
				{
					score.text += "0";
				}
			}
			score.text += (i % 1000).ToString();
		}
	}
}
