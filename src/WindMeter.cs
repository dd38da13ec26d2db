using UnityEngine;

/// <summary>
/// The wind of the shot: its direction arrow and speed, and the meter's attention effect.
/// </summary>
public class WindMeter : MonoBehaviour
{
	public UILabel label_Speed;
	public GameObject effect;

	public void SetWind(byte dir, float speed)
	{
		if (label_Speed != null)
			label_Speed.text = string.Format("{0:0.0}m/s", speed);
		transform.localEulerAngles = new Vector3(0f, 0f, -45f * dir);
	}

	public void Effect_Set_On()
	{
		if (effect != null)
			effect.SetActive(true);
	}

	public void Effect_Set_Off()
	{
		if (effect != null)
			effect.SetActive(false);
	}
}
