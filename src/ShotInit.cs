/// <summary>
/// How the next shot starts: the wind and the skills left.
/// </summary>
public class ShotInit
{
	public Shared.eWindDir wind_dir;
	public float wind_speed;
	public int remain_skill_count;

	public void Reset()
	{
		wind_dir = Shared.eWindDir.FRONT;
		wind_speed = 0f;
		remain_skill_count = 0;
	}
}
