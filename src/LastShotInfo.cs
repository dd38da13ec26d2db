/// <summary>
/// Where the last shot ended and how.
/// </summary>
public class LastShotInfo
{
	public float x;
	public float y;
	public float z;
	public int result;

	public void Set(float x, float y, float z, int result)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.result = result;
	}
}
