using UnityEngine;

/// <summary>
/// Asks what to do when a channel sign-in finds another account: the left or the right choice,
/// or close.
/// </summary>
public class Popup_SelectChannelOption : MonoBehaviour
{
	public UILabel contentLabel;

	private System.Action m_leftFunc = null;
	private System.Action m_rightFunc = null;
	private System.Action m_closeFunc = null;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, NMChannel channel, NMResult result, System.Action leftFunc, System.Action rightFunc, System.Action closeFunc, string prevPlayerID)
	{
		m_panelName = panelName;
		contentLabel.text = string.Format("{0} {1} {2}", channel, result.Message, prevPlayerID);
		m_leftFunc = leftFunc;
		m_rightFunc = rightFunc;
		m_closeFunc = closeFunc;
	}

	public void OnButton_Left() { Close(m_leftFunc); }

	public void OnButton_Right() { Close(m_rightFunc); }

	public void OnButton_Close() { Close(m_closeFunc); }

	void Close(System.Action func)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (func != null)
			func();

		PanelManager.RemovePanel(m_panelName);
	}
}
