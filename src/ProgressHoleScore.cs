/// <summary>
/// The score of the hole being played.
/// </summary>
public class ProgressHoleScore
{
	public int hole;
	public int shot_number;

	public void Reset(int hole)
	{
		this.hole = hole;
		shot_number = 0;
	}
}
