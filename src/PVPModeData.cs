/// <summary>
/// The match in play: the shot being played.
/// </summary>
public class PVPModeData
{
	public int m_ShotCount;
}
