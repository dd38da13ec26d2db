// Stand-in for the NGUI kit's UIButton: an enabled flag, its sprite name and the click delegates, run by OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite { get; set; } = "";
	public bool isEnabled { get; set; } = true;

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}
