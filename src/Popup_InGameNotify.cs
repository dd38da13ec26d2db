using UnityEngine;

/// <summary>
/// A notice that shows for a while over the game, then removes itself.
/// </summary>
public class Popup_InGameNotify : MonoBehaviour
{
	public UILabel contentLabel;

	private string m_panelName = string.Empty;
	private float m_hideTime = 0f;

	public void Initialize(string panelName, string content, float showingSec)
	{
		contentLabel.text = content;
		Initialize(panelName, showingSec);
	}

	/// <summary>Shows the notice again for showingSec, keeping its text.</summary>
	public void Initialize(string panelName, float showingSec)
	{
		m_panelName = panelName;
		m_hideTime = Time.time + showingSec;
	}

	void Update()
	{
		if (Time.time >= m_hideTime)
			PanelManager.RemovePanel(m_panelName);
	}
}
