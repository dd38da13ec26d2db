using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cone of the hole's fly-over: it flies the path from the tee over the targets to the cup and
/// turns itself off at the end.
/// </summary>
public class HoleGuideCone : MonoBehaviour
{
	public float speed = 80f;
	List<Vector3> m_points = new List<Vector3>();
	int m_next;

	public void Init(List<Vector3> points)
	{
		m_points = new List<Vector3>(points);
		m_next = 1;
		gameObject.SetActive(m_points.Count > 1);
		if (m_points.Count > 0)
			transform.position = m_points[0];
	}

	void Update()
	{
		if (m_next >= m_points.Count)
		{
			Deactive();
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, m_points[m_next], speed * Time.deltaTime);
		if (transform.position == m_points[m_next])
			++m_next;
	}

	public void Deactive()
	{
		gameObject.SetActive(false);
	}
}
