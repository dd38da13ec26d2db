using UnityEngine;

namespace FaceMaker
{
	/// <summary>
	/// A character with a face that can change expression.
	/// </summary>
	public class Character : MonoBehaviour
	{
		public FaceAnimator face;

		public void mkFace(Face expression)
		{
			if (face != null)
				face.mkFace(expression);
		}
	}
}
