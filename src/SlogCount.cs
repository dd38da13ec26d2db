using System.Collections.Generic;

/// <summary>
/// A count kept for the BI logs of a game: the amounts got, one by one (their sum is logged).
/// </summary>
public class SlogCount : List<int>
{
	public void Init()
	{
		Clear();
	}
}
