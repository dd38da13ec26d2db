using UnityEngine;

/// <summary>
/// Message pop-up with one confirm button; the button plays the click sound, runs the callback if
/// set, then removes the panel by the name given in Initialize.
/// </summary>
public class Popup1 : MonoBehaviour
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
