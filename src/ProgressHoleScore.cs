/// <summary>
/// The hole being played: its number in the game and the shot the player is at.
/// </summary>
public class ProgressHoleScore
{
	public int hole_idx;
	public byte shot_number = 1;

	public void Reset()
	{
		Reset(hole_idx);
	}

	public void Reset(int hole)
	{
		hole_idx = hole;
		shot_number = 1;
	}

	public ProgressHoleScore Clone()
	{
		return (ProgressHoleScore)MemberwiseClone();
	}
}
