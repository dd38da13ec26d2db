using UnityEngine;

/// <summary>
/// The turn-order draw of a match's first tee: the players' rows, then their order, then it reports the
/// end of its show.
/// </summary>
public class InGameUI_PVPOrderDraw : MonoBehaviour
{
	public const float PRODUCTION_TIME = 3f;
	public UILabel[] label_Order;
	public bool isEndProduction;
	int m_count;
	float m_time;

	public void PersonSetting(int count)
	{
		m_count = count;
		m_time = 0f;
		isEndProduction = false;
	}

	public void GradeInit(int[] order)
	{
		for (int i = 0; label_Order != null && i < label_Order.Length; ++i)
			label_Order[i].text = i < m_count ? order[i].ToString() : string.Empty;
	}

	void Update()
	{
		m_time += Time.deltaTime;
		if (m_time >= PRODUCTION_TIME)
			isEndProduction = true;
	}
}
