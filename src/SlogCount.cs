using System.Collections.Generic;

/// <summary>
/// A count kept for the BI logs of a game, one entry per event; Sum() gives the total.
/// </summary>
public class SlogCount : List<int>
{
	public void Init()
	{
		Clear();
	}
}
