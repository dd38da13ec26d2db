// Stand-in for the Unity engine's physics queries: gravity, the bounce threshold, and raycasts against the colliders' shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static float bounceThreshold = 2f;
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hit, distance, layerMask); }

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = Cast(ray, distance, layerMask, null, false).FirstOrDefault();
			return hit.collider != null;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return Cast(ray, distance, layerMask, null, false).ToArray(); }

		/// <summary>The hits along the ray, nearest first; 'skip' (a body's own collider) and, for a body, triggers are left out.</summary>
		internal static IEnumerable<RaycastHit> Cast(Ray ray, float distance, int layerMask, Collider skip, bool solidOnly)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Collider.Live())
			{
				if (c == skip || (solidOnly && c.isTrigger) || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				if (c.Intersect(ray, out float d, out Vector3 n) && d <= distance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
			}
			return hits.OrderBy(h => h.distance);
		}
	}

	public struct Ray
	{
		Vector3 m_direction;
		public Vector3 origin;
		public Vector3 direction { get { return m_direction; } }

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + m_direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}
}
