using UnityEngine;

/// <summary>
/// The players' ball markers, shown when the camera is far from the ball.
/// </summary>
public class PvpUserEffectManager : MonoBehaviour
{
	public PvpUserEffect[] Obj_UserEffect = new PvpUserEffect[4];

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
