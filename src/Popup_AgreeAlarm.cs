using UnityEngine;

/// <summary>
/// A short message that shows for showingSec, fades out over fadeOutSec, then removes itself.
/// </summary>
public class Popup_AgreeAlarm : MonoBehaviour
{
	public UILabel contentLabel;

	private string m_panelName = string.Empty;
	private float m_fadeStart = 0f;
	private float m_fadeOutSec = 0f;

	public void Initialize(string panelName, string content, float showingSec, float fadeOutSec)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		contentLabel.alpha = 1f;
		m_fadeStart = Time.time + showingSec;
		m_fadeOutSec = fadeOutSec;
	}

	void Update()
	{
		if (Time.time < m_fadeStart)
			return;

		contentLabel.alpha = Mathf.Clamp01(1f - (Time.time - m_fadeStart) / m_fadeOutSec);
		if (contentLabel.alpha <= 0f)
			Hide();
	}

	public void Hide()
	{
		PanelManager.RemovePanel(m_panelName);
	}
}
