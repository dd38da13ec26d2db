using UnityEngine;

/// <summary>
/// Base of the in-game panels that slide out from the screen's edge and back (the menu, the minimap):
/// the shown and hidden positions, and the move between them.
/// </summary>
public class Animation_InGamePopup : MonoBehaviour
{
	public Vector3 in_position;
	public Vector3 out_position;
	public bool is_going_out;

	/// <summary>Puts the panel at its hidden place ('isIn') or its shown one, at once.</summary>
	public void Set_Position(bool isIn)
	{
		is_going_out = !isIn;
		transform.localPosition = isIn ? in_position : out_position;
	}

	/// <summary>Slides the panel out, or back in when it is out.</summary>
	public void OnBtn_Move(GameObject sender)
	{
		is_going_out = !is_going_out;
		TweenPosition tween = GetComponent<TweenPosition>();
		Vector3 target = is_going_out ? out_position : in_position;
		if (tween == null)
		{
			transform.localPosition = target;
			return;
		}
		tween.from = transform.localPosition;
		tween.to = target;
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
