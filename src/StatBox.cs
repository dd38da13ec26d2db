using UnityEngine;

/// <summary>
/// The character's four stats (power, mental, impact, control) as numbers and bars against a maximum.
/// </summary>
public class StatBox : MonoBehaviour
{
	public UILabel[] Label_Stats = new UILabel[4];
	public UISlider[] Slider_Stats = new UISlider[4];

	public void SetStat(int[] stats, int maxStat)
	{
		for (int i = 0; i < Label_Stats.Length; ++i)
		{
			Label_Stats[i].text = stats[i].ToString();
			Slider_Stats[i].value = Mathf.Min((float)stats[i] / maxStat, 1f);
		}
	}
}
