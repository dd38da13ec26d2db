using UnityEngine;

/// <summary>
/// The grid laid over the green while putting: its points follow the course's height round the ball
/// and the cup, rebuilt when asked.
/// </summary>
public class PuttingGrid : MonoBehaviour
{
	public const int SIZE = 11;
	public float meshUpdatedTime;
	public Vector3[] points = new Vector3[SIZE * SIZE];
	bool m_needUpdate;

	public void NeedToUpdateMesh()
	{
		m_needUpdate = true;
	}

	void Update()
	{
		if (!m_needUpdate)
			return;
		m_needUpdate = false;
		meshUpdatedTime = Time.time;
		Vector3 center = Vector3.Lerp(GameManager.shot_start_pos, Ground.HOLECUP_POSITION, 0.5f);
		float cell = Mathf.Max(1f, NSUtils.GetDistance2D(GameManager.shot_start_pos, Ground.HOLECUP_POSITION)) / (SIZE - 1) * 1.5f;
		for (int i = 0; i < SIZE; ++i)
			for (int j = 0; j < SIZE; ++j)
				points[i * SIZE + j] = Ground.IntersectPoint(center.x + (i - SIZE / 2) * cell, center.z + (j - SIZE / 2) * cell);
	}
}
