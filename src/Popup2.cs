/*
 * A two-button confirmation popup. Initialize stores the panel name, the message text and two
 * optional callbacks. Each button plays the click sound, runs its own callback if one was given,
 * and then asks PanelManager to remove the panel under that stored name.
 */
using UnityEngine;

public class Popup2 : MonoBehaviour
{
	

	public UILabel contentLabel;
	
	
	private System.Action m_confrimFunc = null;
	private System.Action m_cancelFunc = null;
	
	private string m_panelName = string.Empty;
	
	
	public void Initialize(string panelName, string content, System.Action confirmFunc, System.Action cancelFunc)
	{
		m_panelName = panelName;
		
		contentLabel.text = content;
		
		m_confrimFunc = confirmFunc;
		m_cancelFunc = cancelFunc;
	}

	
	
	//------------------------------------------------------------------------------------------
	
	public void OnButton_Confirm()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// The callback runs before the panel is removed, so if the callback throws, RemovePanel is
		// never reached and the panel stays open.
		if (m_confrimFunc != null)
			m_confrimFunc();
		
		PanelManager.RemovePanel(m_panelName);
		
	}
	
	//------------------------------------------------------------------------------------------
	
	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_cancelFunc != null)
			m_cancelFunc();
		
		PanelManager.RemovePanel(m_panelName);
		
	}
	
	
}
