/// <summary>
/// The store platform the game runs on; NONE in the editor and on desktops.
/// </summary>
public enum ePlatform
{
	NONE = 0,
	APPLE,
	GOOGLE,
}
