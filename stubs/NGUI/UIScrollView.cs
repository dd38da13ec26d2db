// Stand-in for the NGUI kit's UIScrollView: the scrolled area of a list; nothing scrolls.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
