// Stand-in for the NGUI kit's UIScrollView: its offset is the object's local position; moving it fills the wrap content inside again.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Vertical;

	/// <summary>Back to the top (or left) of the list.</summary>
	public void ResetPosition()
	{
		MoveRelative(-transform.localPosition);
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIWrapContent wrap = GetComponentInChildren<UIWrapContent>();
		if (wrap != null) wrap.WrapContent();
	}
}
