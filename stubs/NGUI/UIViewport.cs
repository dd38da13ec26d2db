// Stand-in for the NGUI kit's UIViewport: the camera that draws a part of the screen (sourceCamera is the one whose view it follows); nothing is drawn.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
}
