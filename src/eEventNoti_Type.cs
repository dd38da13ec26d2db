/// <summary>
/// The kinds of event the notice panel tells of.
/// </summary>
public enum eEventNoti_Type
{
	Levelup,
	Achieve_PVP,
	Achieve_Daily,
	Achieve_Weekly,
	Achieve_Progress,
}
