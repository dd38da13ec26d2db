using UnityEngine;

/// <summary>
/// The PVP ranking panel: it opens the scene's win ranking on the running season.
/// </summary>
public class Panel_PVPRanking : MonoBehaviour
{
	/// <summary>Shows the ranking; with refresh it is asked of the server again.</summary>
	public void GetRanking(bool refresh)
	{
		UIPanel panel = PanelManager.GetPanel("Popup_WinningRanking");
		if (panel == null)
			return;
		panel.gameObject.SetActive(true);
		if (refresh)
			panel.GetComponent<PVP_Popup_WinningRanking>().GetRanking(CommonDataCenter.m_userInfo.golfTournament.seasonNum);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
