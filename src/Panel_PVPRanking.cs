using UnityEngine;

/// <summary>
/// The PVP ranking panel: the win ranking of the running season.
/// </summary>
public class Panel_PVPRanking : MonoBehaviour
{
	public PVP_Popup_WinningRanking winningRanking;

	/// <summary>Shows the ranking; with refresh it is asked of the server again.</summary>
	public void GetRanking(bool refresh)
	{
		winningRanking.gameObject.SetActive(true);
		if (refresh)
			winningRanking.GetRanking(CommonDataCenter.m_userInfo.golfTournament.seasonNum);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
