using UnityEngine;

/// <summary>
/// A notice that shows for a while over the game, then removes itself.
/// </summary>
public class Popup_InGameNotify : MonoBehaviour
{
	public UILabel contentLabel;

	private string m_panelName = string.Empty;
	private float m_hideTime = 0f;
	/// <summary>How long each queued message shows; 0 for a notice given its text.</summary>
	private float m_queueShowingSec = 0f;

	public void Initialize(string panelName, string content, float showingSec)
	{
		m_panelName = panelName;
		contentLabel.text = content;
		m_hideTime = Time.time + showingSec;
	}

	/// <summary>
	/// Shows the messages waiting in CommonDataCenter.notifyQueue in turn, each for showingSec, then
	/// removes itself; a message already showing keeps its time.
	/// </summary>
	public void Initialize(string panelName, float showingSec)
	{
		if (m_queueShowingSec == 0f)
			Initialize(panelName, CommonDataCenter.notifyQueue.Dequeue(), showingSec);
		m_queueShowingSec = showingSec;
	}

	void Update()
	{
		if (Time.time < m_hideTime)
			return;
		if (m_queueShowingSec > 0f && CommonDataCenter.notifyQueue.Count > 0)
			Initialize(m_panelName, CommonDataCenter.notifyQueue.Dequeue(), m_queueShowingSec);
		else
			PanelManager.RemovePanel(m_panelName);
	}
}
