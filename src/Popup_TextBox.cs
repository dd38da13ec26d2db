using UnityEngine;

/// <summary>
/// A titled text box with an OK button, blue or yellow.
/// </summary>
public class Popup_TextBox : MonoBehaviour
{
	public UILabel Label_Title;
	public UILabel Label_Description;
	public UISprite Sprite_Background;

	private System.Action m_confrimFunc = null;

	private string m_panelName = string.Empty;

	public void Initialize(string panelName, string title, string content, System.Action confirmFunc, bool isBlueSet)
	{
		m_panelName = panelName;
		Label_Title.text = title;
		Label_Description.text = content;
		// Any value but true picks the yellow background.
		Sprite_Background.spriteName = isBlueSet ? "Popup_Blue" : "Popup_Yellow";
		m_confrimFunc = confirmFunc;
	}

	public void OnClick_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		// The callback runs before the panel is removed.
		if (m_confrimFunc != null)
			m_confrimFunc();

		// Removed by the name given to Initialize.
		PanelManager.RemovePanel(m_panelName);
	}
}
