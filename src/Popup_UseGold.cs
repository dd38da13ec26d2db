using UnityEngine;

/// <summary>
/// Asks to spend gold: the message, the amount, and a buy button that works only when the player
/// can pay.
/// </summary>
public class Popup_UseGold : MonoBehaviour
{
	public UILabel contentLabel;
	public UILabel goldLabel;

	private System.Action m_confrimFunc = null;
	private System.Action m_closeFunc = null;
	private bool m_ableToBuy = false;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, string content, int goldAmount, bool ableToBuy, System.Action confirmFunc, System.Action closeFunc)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		goldLabel.text = goldAmount.ToString();
		m_ableToBuy = ableToBuy;
		m_confrimFunc = confirmFunc;
		m_closeFunc = closeFunc;
	}

	public void OnButton_Confirm()
	{
		if (m_ableToBuy == false)
			return;

		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_confrimFunc != null)
			m_confrimFunc();

		PanelManager.RemovePanel(m_panelName);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_closeFunc != null)
			m_closeFunc();

		PanelManager.RemovePanel(m_panelName);
	}
}
