// Stand-in for the Unity engine's Rigidbody: integrates velocity with gravity each fixed step, meets the colliders (bounce past the bounce threshold, friction of the surface), and sleeps when it rests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		static readonly List<Rigidbody> s_all = new List<Rigidbody>();
		Vector3 m_velocity;
		bool m_sleeping;
		int m_restFrames;
		bool m_airborne;

		public bool useGravity = true;
		public bool isKinematic;
		public float drag;
		public Vector3 angularVelocity;
		public float sleepVelocity = 0.05f;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; if (value != Vector3.zero) WakeUp(); } }
		public bool IsSleeping() { return m_sleeping; }
		public void Sleep() { m_sleeping = true; m_velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { m_sleeping = false; m_restFrames = 0; }

		public Rigidbody() { s_all.Add(this); }

		/// <summary>One fixed step of every awake, non-kinematic body (called by the frame loop).</summary>
		internal static void StepAll()
		{
			s_all.RemoveAll(b => !b);
			foreach (Rigidbody b in s_all)
				if (!b.isKinematic && !b.m_sleeping && b.gameObject.activeInHierarchy) b.Step(Time.fixedDeltaTime);
		}

		void Step(float dt)
		{
			Collider own = GetComponent<Collider>();
			bool solid = own == null || !own.isTrigger;
			float radius = own is SphereCollider s ? s.radius * Mathf.Abs(transform.lossyScale.x) : 0f;
			if (useGravity) m_velocity += Physics.gravity * dt;
			m_velocity *= Mathf.Clamp01(1f - drag * dt);
			Vector3 p = transform.position, move = m_velocity * dt;
			if (solid && move.sqrMagnitude > 1e-14f)
			{
				// The sweep: the first surface met along this step's move; the body stops on it and bounces or slides.
				RaycastHit hit = Physics.Cast(new Ray(p, move), move.magnitude + radius, Physics.DefaultRaycastLayers, own, true).FirstOrDefault();
				if (hit.collider != null && Vector3.Dot(m_velocity, hit.normal) < 0f)
				{
					m_velocity = Impact(m_velocity, hit);
					p = hit.point + hit.normal * radius;
					move = Vector3.zero;
				}
			}
			p += move;
			bool contact = false;
			if (solid)
			{
				// The contact: a surface just under the body holds it and slows its rolling by friction × g; a body that comes down from the air in a step that ends just above it, short of the sweep, lands on it as in the sweep.
				Vector3 down = Physics.gravity.sqrMagnitude > 0f ? Physics.gravity.normalized : Vector3.down;
				RaycastHit ground = Physics.Cast(new Ray(p - down * 0.01f, down), radius + 0.02f, Physics.DefaultRaycastLayers, own, true).FirstOrDefault();
				if (ground.collider != null)
				{
					contact = true;
					p = ground.point + ground.normal * radius;
					if (Vector3.Dot(m_velocity, ground.normal) < 0f) m_velocity = m_airborne ? Impact(m_velocity, ground) : m_velocity - Vector3.Project(m_velocity, ground.normal);
					float speed = m_velocity.magnitude, slow = ground.collider.material.dynamicFriction * Physics.gravity.magnitude * dt;
					m_velocity = speed > slow ? m_velocity * (1f - slow / speed) : Vector3.zero;
				}
			}
			transform.position = p;
			m_airborne = !contact;
			if (contact && m_velocity.magnitude < sleepVelocity) { if (++m_restFrames >= 3) Sleep(); }
			else m_restFrames = 0;
		}

		/// <summary>A surface met: the speed into it bounces back by its bounciness past the bounce threshold (else it is stopped), and the speed along it loses the landing's friction.</summary>
		static Vector3 Impact(Vector3 velocity, RaycastHit hit)
		{
			Vector3 vn = Vector3.Project(velocity, hit.normal), vt = velocity - vn;
			PhysicMaterial m = hit.collider.material;
			float impact = vn.magnitude;
			if (impact <= Physics.bounceThreshold) return vt;
			float loss = m.impactFriction * (1f + m.bounciness) * impact, speed = vt.magnitude;
			return -vn * m.bounciness + (speed > loss ? vt * (1f - loss / speed) : Vector3.zero);
		}
	}
}
