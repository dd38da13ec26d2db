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

	/// <summary>Shows the next queued notice; closing it shows the one after.</summary>
	public void Show_Noti()
	{
		if (m_notiQueue.Count == 0)
			return;
		PopupManager.ViewPopup1(Localization.Get("EVENT_NOTI_" + m_notiQueue.Dequeue().ToString().ToUpper()), Show_Noti);
	}
}
