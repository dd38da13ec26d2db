using UnityEngine;

/// <summary>
/// Asks to buy with, or to use, an amount of a kind of wealth.
/// </summary>
public class Popup_UseWealth : MonoBehaviour
{
	public UILabel contentLabel;
	public UILabel amountLabel;

	private System.Action m_confrimFunc = null;
	private System.Action m_closeFunc = null;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, string content, bool isBuy, Shared.eGlobal_ItemType type, int amount, System.Action confirmFunc, System.Action closeFunc)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		// The type prints as its enum name: "BUY GOLD 500".
		amountLabel.text = string.Format("{0} {1} {2}", isBuy ? "BUY" : "USE", type, amount);
		m_confrimFunc = confirmFunc;
		m_closeFunc = closeFunc;
	}

	public void OnButton_Confirm()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Runs before the panel is removed.
		if (m_confrimFunc != null)
			m_confrimFunc();

		PanelManager.RemovePanel(m_panelName);
	}

	public void OnButton_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_closeFunc != null)
			m_closeFunc();

		// Both buttons close the panel after their own callback.
		PanelManager.RemovePanel(m_panelName);
	}
}
