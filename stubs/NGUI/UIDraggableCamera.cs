// Stand-in for the NGUI kit's UIDraggableCamera and UIDragCamera: a camera dragged over a strip, and the widget that drags it.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}
