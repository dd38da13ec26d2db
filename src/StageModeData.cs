/// <summary>
/// Where the stage game being played is.
/// </summary>
public class StageModeData
{
	public byte current_hole_idx;
}
