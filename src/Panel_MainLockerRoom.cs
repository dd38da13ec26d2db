/// <summary>
/// The locker room; the keys under which the new-item badges are kept (1 when something new is there).
/// </summary>
public class Panel_MainLockerRoom : UnityEngine.MonoBehaviour
{
	public const string KEY_NEW_EQUIP_BALL = "NEW_EQUIP_BALL";
	public const string KEY_NEW_EQUIP_BASE_CLUB = "NEW_EQUIP_BASE_CLUB";
	public const string KEY_NEW_EQUIP_CLUB_SKIN = "NEW_EQUIP_CLUB_SKIN";
	public const string KEY_NEW_COSTUME = "NEW_COSTUME";
}
