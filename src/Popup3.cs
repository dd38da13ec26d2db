/*
 * A one-button message popup with a title. The body text is written to both a normal and a large
 * label, and only one of them is shown. Confirm runs the optional callback and then removes the
 * panel by its stored name.
 */
using UnityEngine;

public class Popup3 : MonoBehaviour
{
	

	public UILabel titleLabel;

	public UILabel largeContentLabel;
	public UILabel contentLabel;

	public UITable table;
	
	
	private System.Action m_confrimFunc = null;
	
	private string m_panelName = string.Empty;
	
	
	public void Initialize(string panelName, string title, string content, System.Action confirmFunc, bool isLarge = false)
	{
		m_panelName = panelName;
		
		titleLabel.text = title;

		contentLabel.text = content;
		largeContentLabel.text = content;
		// Exactly one label is active: isLarge true shows largeContentLabel, and false (the
		// default) shows contentLabel.
		contentLabel.gameObject.SetActive(!isLarge);
		largeContentLabel.gameObject.SetActive(isLarge);

		m_confrimFunc = confirmFunc;

		// The table is repositioned after the label swap, so the layout follows whichever label is
		// now active.
		table.Reposition();
	}

	
	
	//------------------------------------------------------------------------------------------
	
	public void OnButton_Confirm()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (m_confrimFunc != null)
			m_confrimFunc();
		
		PanelManager.RemovePanel(m_panelName);
		
	}

	
	
}
