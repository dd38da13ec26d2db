using UnityEngine;

namespace FaceMaker
{
	/// <summary>
	/// The character's face: it shows one expression at a time.
	/// </summary>
	public class FaceAnimator : MonoBehaviour
	{
		public bool isLobby;
		public Face currentFace = Face.NORMAL;

		public void mkFace(Face face)
		{
			currentFace = face;
		}
	}
}
