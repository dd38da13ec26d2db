/// <summary>
/// Whether this client's version is current (NORMAL), has an update (UPDATE), must update (FORCE_UPDATE), or is the
/// version under store review (INREVIEW).
/// </summary>
public enum eClientUpdateState
{
	NORMAL,
	UPDATE,
	FORCE_UPDATE,
	INREVIEW,
}
