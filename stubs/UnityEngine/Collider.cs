// Stand-in for the Unity engine's colliders: shapes that raycasts and rigidbodies meet (box, sphere, and a mesh that is a flat plane where the art is missing); a ray from inside a shape or behind the plane does not meet it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		static readonly List<Collider> s_all = new List<Collider>();
		bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get; set; }
		public PhysicMaterial material = new PhysicMaterial();

		protected Collider() { s_all.Add(this); }

		internal static IEnumerable<Collider> Live()
		{
			s_all.RemoveAll(c => !c);
			return s_all.Where(c => c.m_enabled && c.gameObject.activeInHierarchy);
		}

		/// <summary>Where the ray first meets the shape, in world distance, and the surface normal there.</summary>
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0f; normal = Vector3.up; return false; }

		/// <summary>The ray in the collider's own space (unscaled direction length kept for distances).</summary>
		internal Ray ToLocal(Ray ray, out float scale)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			scale = d.magnitude;
			return new Ray(o, d);
		}
	}

	/// <summary>How a surface meets a body: the share of the speed into it kept on a bounce, the friction of a landing on it (the speed along it lost is that share of the impact), and its rolling friction (a rolling body slows by friction × g).</summary>
	public class PhysicMaterial
	{
		public float bounciness = 0.4f;
		public float impactFriction = 1f;
		public float dynamicFriction = 0.3f;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.up;
			Ray r = ToLocal(ray, out float scale);
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector3 n = Vector3.zero;
			for (int a = 0; a < 3; a++)
			{
				float o = r.origin[a], d = r.direction[a];
				if (Mathf.Abs(d) < 1e-8f) { if (o < min[a] || o > max[a]) return false; continue; }
				float t1 = (min[a] - o) / d, t2 = (max[a] - o) / d;
				Vector3 axis = Vector3.zero; axis[a] = t1 < t2 ? -1f : 1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tmin) { tmin = t1; n = axis; }
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			// A ray that starts inside the box does not meet it, as in Unity.
			if (tmin < 0f) return false;
			distance = tmin / scale;
			normal = transform.TransformDirection(n).normalized;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0f; normal = Vector3.up;
			Ray r = ToLocal(ray, out float scale);
			Vector3 oc = r.origin - center;
			float b = Vector3.Dot(oc, r.direction), c = oc.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			if (disc < 0f) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f) return false;
			distance = t / scale;
			normal = transform.TransformDirection(r.GetPoint(t) - center).normalized;
			return true;
		}
	}

	/// <summary>The course's mesh: its art is missing, so it is the flat plane through its transform (local y = 0), facing its up.</summary>
	public class MeshCollider : Collider
	{
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			normal = transform.up;
			distance = 0f;
			// Only the plane's face is met: a ray from behind it, or along it, passes.
			float denom = Vector3.Dot(normal, ray.direction);
			if (denom > -1e-8f) return false;
			distance = Vector3.Dot(transform.position - ray.origin, normal) / denom;
			return distance >= 0f;
		}
	}
}
