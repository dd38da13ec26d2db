using UnityEngine;

/// <summary>
/// Login notice pop-up: the notice text and a confirm button that runs the callback and closes.
/// </summary>
public class Popup_Notice : MonoBehaviour
{
	public UILabel contentLabel;

	private System.Action m_confrimFunc = null;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, string content, System.Action confirmFunc)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		m_confrimFunc = confirmFunc;
	}

	public void OnButton_Confirm()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_confrimFunc != null)
			m_confrimFunc();

		PanelManager.RemovePanel(m_panelName);
	}
}
