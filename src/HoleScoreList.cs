using Shared;

/// <summary>
/// The strokes of the holes played so far (hole numbers from 1).
/// </summary>
public class HoleScoreList
{
	public int[] shot_score_array = new int[constants.MAX_HOLE_SINGLE_GAME];

	public bool IsValidHole(int hole)
	{
		return hole >= 1 && hole <= shot_score_array.Length && shot_score_array[hole - 1] > 0;
	}

	public void SetScore(int hole, int strokes)
	{
		if (hole >= 1 && hole <= shot_score_array.Length)
			shot_score_array[hole - 1] = strokes;
	}
}
