// Stand-in for the Unity engine's Matrix4x4: affine transforms made from translation, rotation and scale, applied to points.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		Vector3 m_t, m_s;
		Quaternion m_r;

		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, Vector3.one); } }

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4 { m_t = pos, m_r = q, m_s = s };
		}

		public Vector3 MultiplyPoint(Vector3 p) { return m_t + m_r * Vector3.Scale(m_s, p); }
	}
}
