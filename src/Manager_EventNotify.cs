using System.Collections.Generic;

/// <summary>
/// Queues the notices of events (level ups, missions cleared) and shows them one after another.
/// </summary>
public class Manager_EventNotify : Singleton<Manager_EventNotify>
{
	Queue<eEventNoti_Type> m_notiQueue = new Queue<eEventNoti_Type>();

	/// <summary>Queues the notice of an event; a mission event with no missions cleared has none.</summary>
	public void Check_Event(eEventNoti_Type type, List<int> ids)
	{
		if (ids != null && ids.Count == 0)
			return;
		m_notiQueue.Enqueue(type);
	}

	/// <summary>Shows the scene's event panel when it has one; else the next queued notice, whose closing shows the one after.</summary>
	public void Show_Noti()
	{
		if (m_notiQueue.Count == 0)
			return;
		UIPanel panel = PanelManager.GetPanel("Panel_EventNoti");
		if (panel != null)
		{
			m_notiQueue.Clear();
			panel.gameObject.SetActive(true);
			return;
		}
		PopupManager.ViewPopup1(Localization.Get("EVENT_NOTI_" + m_notiQueue.Dequeue().ToString().ToUpper()), Show_Noti);
	}
}
