/// <summary>
/// The events whose notices Manager_EventNotify queues: a level up, and missions cleared by kind.
/// </summary>
public enum eEventNoti_Type
{
	Levelup,
	Achieve_PVP,
	Achieve_Daily,
	Achieve_Weekly,
	Achieve_Progress,
}
