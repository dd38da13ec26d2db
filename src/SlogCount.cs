/// <summary>
/// A count kept for the BI logs of a game.
/// </summary>
public class SlogCount
{
	public int Sum;

	public void Init()
	{
		Sum = 0;
	}
}
