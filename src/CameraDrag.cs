using UnityEngine;

/// <summary>
/// The drag area over the course: a drag aims the shot (sideways turns the aim, up and down moves the
/// landing area), or moves the landing area that a touch on it picked up.
/// </summary>
public class CameraDrag : MonoBehaviour
{
	public static Vector2 delta;
	public static bool isDraggingMultiPoint;

	void OnPress(bool pressed)
	{
		GameManager gm = GameManager.instance;
		if (gm == null || gm.GetState() != InGameState.SHOT_STEP_1)
			return;
		gm.m_drag_pressed = pressed;
		GameManager.shotPredictor.SelectLandingArea(pressed);
		if (!pressed)
			delta = Vector2.zero;
	}

	void OnDrag(Vector2 d)
	{
		GameManager gm = GameManager.instance;
		if (gm == null || gm.GetState() != InGameState.SHOT_STEP_1)
			return;
		delta = d;
		if (GameManager.shotPredictor.isSelectlandingArea)
			GameManager.shotPredictor.MoveSelectedLandingArea(d);
		else
			GameManager.shotPredictor.MoveLandingAreaWithJoystick(d);
	}
}
