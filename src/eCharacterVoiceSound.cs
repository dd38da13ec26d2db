/// <summary>
/// The character's voice lines; the names are the clip names.
/// </summary>
public enum eCharacterVoiceSound
{
	MAIN = 0,
}
