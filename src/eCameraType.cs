/// <summary>
/// The camera a panel is drawn by: the scene's UI, or the pop-ups above it.
/// </summary>
public enum eCameraType
{
	UI = 0,
	POPUP,
}
