// Stand-in for the NGUI kit's UIScrollBar: its value from 0 to 1.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public float value { get; set; }
}
