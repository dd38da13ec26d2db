// Stand-in for the Unity engine's Camera: no renderer; it keeps its settings and maps screen points to rays and back through a plain pinhole (or orthographic) projection.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float x = (p.x / Screen.width) * 2f - 1f, y = (p.y / Screen.height) * 2f - 1f;
			if (orthographic)
				return new Ray(transform.TransformPoint(new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f)), transform.forward);
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, transform.TransformDirection(new Vector3(x * h * aspect, y * h, 1f)));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float x, y;
			if (orthographic) { x = l.x / (orthographicSize * aspect); y = l.y / orthographicSize; }
			else { float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z; x = l.x / (h * aspect); y = l.y / h; }
			return new Vector3((x + 1f) * 0.5f * Screen.width, (y + 1f) * 0.5f * Screen.height, l.z);
		}
	}
}
