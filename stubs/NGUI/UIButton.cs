// Stand-in for the NGUI kit's UIButton: an enabled flag, its sprite name and the click delegates, run by OnClick; UIButtonScale, the press scaling it is switched with, does nothing here.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite { get; set; } = "";
	public bool isEnabled { get; set; } = true;

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public Color defaultColor { get; set; } = Color.white;
	public Color disabledColor { get; set; } = Color.grey;
	public State state { get; private set; }

	public void SetState(State state, bool immediate) { this.state = state; }
}

public class UIButtonScale : MonoBehaviour
{
}
