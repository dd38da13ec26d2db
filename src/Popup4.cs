/*
 * A two-button popup with a title and body text. Initialize must run before either button is
 * pressed so that the panel name and callbacks are set. Each button plays the click sound, runs
 * its optional callback, and then removes the panel under that name.
 */
using UnityEngine;

public class Popup4 : MonoBehaviour
{
	
	public UILabel TitleLabel;
	public UILabel contentLabel;
	
	private System.Action m_confrimFunc = null;
	private System.Action m_cancelFunc = null;
	
	private string m_panelName = string.Empty;
	
	
	public void Initialize(string panelName, string title, string content, System.Action confirmFunc, System.Action cancelFunc)
	{
		m_panelName = panelName;
		
		TitleLabel.text = title;
		contentLabel.text = content;
		
		m_confrimFunc = confirmFunc;
		m_cancelFunc = cancelFunc;
	}
	
	//------------------------------------------------------------------------------------------
	
	public void OnButton_Confirm()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// A null callback is allowed; the panel still closes afterwards.
		if (m_confrimFunc != null)
			m_confrimFunc();
		
		PanelManager.RemovePanel(m_panelName);
		
	}
	
	//------------------------------------------------------------------------------------------
	
	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// Cancel removes the same panel as confirm, so exactly one of the two callbacks runs for a
		// given popup.
		if (m_cancelFunc != null)
			m_cancelFunc();
		
		PanelManager.RemovePanel(m_panelName);
		
	}
	
	
}
