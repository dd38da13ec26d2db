using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers the events to tell the player of (a level reached, an achievement done) and shows them on
/// the event panel when asked.
/// </summary>
public class Manager_EventNotify : Singleton<Manager_EventNotify>
{
	public readonly List<KeyValuePair<eEventNoti_Type, List<int>>> pending = new List<KeyValuePair<eEventNoti_Type, List<int>>>();

	public void Check_Event(eEventNoti_Type type, List<int> indexes)
	{
		pending.Add(new KeyValuePair<eEventNoti_Type, List<int>>(type, indexes));
	}

	/// <summary>Shows the event panel when events wait.</summary>
	public void Show_Noti()
	{
		if (pending.Count == 0)
			return;
		UIPanel panel = PanelManager.GetPanel("Panel_EventNoti");
		if (panel != null)
			panel.gameObject.SetActive(true);
		pending.Clear();
	}
}
