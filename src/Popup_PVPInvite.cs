using UnityEngine;

/// <summary>
/// A friend's invitation to a PVP match: their nickname and picture, accept or deny.
/// </summary>
public class Popup_PVPInvite : MonoBehaviour
{
	public UILabel nicknameLabel;
	public UITexture profileTexture;

	private System.Action m_acceptFunc = null;
	private System.Action m_denyFunc = null;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, string userNickname, string userProfileUrl, System.Action acceptFunc, System.Action denyFunc)
	{
		m_panelName = panelName;
		nicknameLabel.text = userNickname;
		// The picture comes from the CDN; it is a blank placeholder here.
		profileTexture.mainTexture = new Texture2D(1, 1) { name = userProfileUrl };
		m_acceptFunc = acceptFunc;
		m_denyFunc = denyFunc;
	}

	public void OnButton_Accept()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_acceptFunc != null)
			m_acceptFunc();

		PanelManager.RemovePanel(m_panelName);
	}

	public void OnButton_Deny()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_denyFunc != null)
			m_denyFunc();

		PanelManager.RemovePanel(m_panelName);
	}
}
