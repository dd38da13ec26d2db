// Stand-in for the NGUI kit's UIInput: the typed text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value { get; set; } = "";
}
