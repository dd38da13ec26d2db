/// <summary>
/// What a game keeps across a scene change: the shot in progress and the hole's score.
/// </summary>
public class TransitSceneData
{
	public Shared.ShotProgress shot_info = new Shared.ShotProgress();
	public ProgressHoleScore progress_hole_score = new ProgressHoleScore();
}
