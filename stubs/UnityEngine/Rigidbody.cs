// Stand-in for the Unity engine's Rigidbody: integrates velocity with gravity each fixed step, meets the colliders (bounce past the bounce threshold, rolling friction), and sleeps when it rests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		static readonly List<Rigidbody> s_all = new List<Rigidbody>();
		Vector3 m_velocity;
		bool m_sleeping;
		int m_restFrames;

		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 angularVelocity;
		/// <summary>Share of the speed into a surface kept on a bounce, and the deceleration (m/s²) of rolling on it.</summary>
		public float bounciness = 0.4f, rollingFriction = 1.2f;
		public float sleepVelocity = 0.08f;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; if (value != Vector3.zero) WakeUp(); } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public bool IsSleeping() { return m_sleeping; }
		public void Sleep() { m_sleeping = true; m_velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; m_restFrames = 0; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			velocity += mode == ForceMode.Force ? force * dt / mass : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
		}

		public Rigidbody() { s_all.Add(this); }

		/// <summary>One fixed step of every awake, non-kinematic body (called by the frame loop).</summary>
		internal static void StepAll()
		{
			s_all.RemoveAll(b => !b);
			foreach (Rigidbody b in s_all.ToList())
				if (!b.isKinematic && !b.m_sleeping && b.gameObject.activeInHierarchy) b.Step(Time.fixedDeltaTime);
		}

		void Step(float dt)
		{
			Collider own = GetComponent<Collider>();
			float radius = own is SphereCollider s ? s.radius * Mathf.Abs(transform.lossyScale.x) : 0f;
			if (useGravity) m_velocity += Physics.gravity * dt;
			m_velocity *= Mathf.Clamp01(1f - drag * dt);
			Vector3 move = m_velocity * dt;
			Vector3 p = transform.position;
			bool contact = false;
			if (own == null || !own.isTrigger)
			{
				Vector3 dir = move.sqrMagnitude > 1e-12f ? move.normalized : Physics.gravity.normalized;
				RaycastHit hit = Physics.Cast(new Ray(p, dir), move.magnitude + radius + 0.001f, Physics.DefaultRaycastLayers, own, true).FirstOrDefault();
				if (hit.collider != null)
				{
					contact = true;
					Vector3 vn = Vector3.Project(m_velocity, hit.normal), vt = m_velocity - vn;
					if (Vector3.Dot(vn, hit.normal) < 0f)
						vn = vn.magnitude > Physics.bounceThreshold ? -vn * bounciness : Vector3.zero;
					float speed = vt.magnitude, slow = rollingFriction * dt;
					vt = speed > slow ? vt * (1f - slow / speed) : Vector3.zero;
					m_velocity = vn + vt;
					float along = Mathf.Max(0f, hit.distance - radius);
					p = p + dir * along + hit.normal * 0.0005f;
					move = m_velocity * dt - Vector3.Project(m_velocity * dt, hit.normal) * (Vector3.Dot(m_velocity, hit.normal) < 0f ? 1f : 0f);
				}
			}
			transform.position = p + move;
			if (contact && m_velocity.magnitude < sleepVelocity) { if (++m_restFrames >= 3) Sleep(); }
			else m_restFrames = 0;
		}
	}
}
