// Stand-in for the NGUI kit's NGUITools: the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }
}
