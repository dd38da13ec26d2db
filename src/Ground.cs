using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// The course of the hole: tee, cup and targets from the map table; heights, normals and lies from rays
/// cast down on the course's colliders. Where the map's art is missing the course is a flat placeholder:
/// rough, a fairway from the tee toward the green, a bunker, the green round the cup, and OB beyond.
/// </summary>
public class Ground : MonoBehaviour
{
	public const int GROUND_LAYER = 8;
	public const int GROUND_LAYER_MASK = 1 << GROUND_LAYER;
	public const float TEE_ZONE_RADIUS = 8f;
	public const float TARGET_INTERVAL = 50f;

	public static Vector3 TEE_POSITION;
	public static Vector3 HOLECUP_POSITION;
	public static List<Vector3> TargetList = new List<Vector3>();
	public static GameObject course;

	/// <summary>Places the hole of the map: the tee at the origin, the cup at the green's centre.</summary>
	public static void Init(GlobalMapInfo map)
	{
		TEE_POSITION = Vector3.zero;
		HOLECUP_POSITION = new Vector3(map.centerX, 0f, map.centerZ);
		GameObject root = GameObject.Find("InGameObjects");
		GameObject art = Resources.Load<GameObject>(map.modelName);
		course = art != null ? (GameObject)Instantiate(art) : BuildPlaceholder(map.radius);
		if (root != null)
			course.transform.parent = root.transform;

		TargetList.Clear();
		float length = NSUtils.GetDistance2D(TEE_POSITION, HOLECUP_POSITION);
		for (float d = TARGET_INTERVAL; d < length; d += TARGET_INTERVAL)
		{
			Vector3 p = Vector3.Lerp(TEE_POSITION, HOLECUP_POSITION, d / length);
			TargetList.Add(IntersectPoint(p.x, p.z));
		}
		TEE_POSITION = IntersectPoint(TEE_POSITION.x, TEE_POSITION.z);
		HOLECUP_POSITION = IntersectPoint(HOLECUP_POSITION.x, HOLECUP_POSITION.z);
	}

	static GameObject BuildPlaceholder(float greenRadius)
	{
		GameObject c = new GameObject("Course");
		Vector3 dir = (HOLECUP_POSITION - TEE_POSITION).normalized;
		float length = (HOLECUP_POSITION - TEE_POSITION).magnitude;
		Quaternion rot = Quaternion.LookRotation(dir);
		Vector3 side = Vector3.Cross(Vector3.up, dir);

		Surface(c, "OB").AddComponent<MeshCollider>();
		Slab(c, "Rough", TEE_POSITION + dir * (length * 0.5f), rot, new Vector3(140f, 0.001f, length + 120f), 0.6f, 0.3f);
		Slab(c, "Fairway", TEE_POSITION + dir * ((length - greenRadius) * 0.5f - 5f), rot, new Vector3(36f, 0.002f, length - greenRadius + 10f), 0.3f, 0.35f);
		Slab(c, "Bunker", TEE_POSITION + dir * (length * 0.6f) + side * 28f, rot, new Vector3(14f, 0.003f, 14f), 2f, 0f);
		Slab(c, "Green", HOLECUP_POSITION, rot, new Vector3(greenRadius * 2f, 0.004f, greenRadius * 2f), 0.12f, 0.25f);
		return c;
	}

	static GameObject Surface(GameObject parent, string tag)
	{
		GameObject g = new GameObject(tag);
		g.tag = tag;
		g.layer = GROUND_LAYER;
		g.transform.parent = parent.transform;
		return g;
	}

	static void Slab(GameObject parent, string tag, Vector3 center, Quaternion rot, Vector3 size, float friction, float bounciness)
	{
		GameObject g = Surface(parent, tag);
		g.transform.position = center - Vector3.up * size.y * 0.5f + Vector3.up * size.y;
		g.transform.rotation = rot;
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.material = new PhysicMaterial { dynamicFriction = friction, bounciness = bounciness };
	}

	/// <summary>The course's point under (x, z), and the surface there (the tag of the collider hit).</summary>
	public static Vector3 IntersectPoint(float x, float z, out string surface)
	{
		RaycastHit hit;
		if (Physics.Raycast(new Ray(new Vector3(x, 1000f, z), Vector3.down), out hit, 2000f, GROUND_LAYER_MASK))
		{
			surface = hit.collider.tag;
			return hit.point;
		}
		surface = "OB";
		return new Vector3(x, 0f, z);
	}

	public static Vector3 IntersectPoint(float x, float z)
	{
		string surface;
		return IntersectPoint(x, z, out surface);
	}

	public static Vector3 IntersectNormal(float x, float z)
	{
		RaycastHit hit;
		return Physics.Raycast(new Ray(new Vector3(x, 1000f, z), Vector3.down), out hit, 2000f, GROUND_LAYER_MASK) ? hit.normal : Vector3.up;
	}

	public static bool IsInGreen(Vector3 pos)
	{
		string surface;
		IntersectPoint(pos.x, pos.z, out surface);
		return surface == "Green";
	}

	public static bool IsInTeeShotZone(float x, float z)
	{
		return NSUtils.GetDistance2D(new Vector3(x, 0f, z), TEE_POSITION) <= TEE_ZONE_RADIUS;
	}

	/// <summary>Where to aim from pos: the cup when the club reaches it, else the target nearest the cup within reach.</summary>
	public static Vector3 GetBestViewPoint(Vector3 pos)
	{
		float max = GameManager.shot_max_distance;
		float toCup = NSUtils.GetDistance2D(pos, HOLECUP_POSITION);
		if (toCup <= max)
			return HOLECUP_POSITION;
		Vector3? best = null;
		for (int i = 0; i < TargetList.Count; ++i)
		{
			Vector3 t = TargetList[i];
			if (NSUtils.GetDistance2D(pos, t) <= max && NSUtils.GetDistance2D(t, HOLECUP_POSITION) < toCup && (best == null || NSUtils.GetDistance2D(t, HOLECUP_POSITION) < NSUtils.GetDistance2D(best.Value, HOLECUP_POSITION)))
				best = t;
		}
		if (best != null)
			return best.Value;
		return IntersectPoint(pos.x + (HOLECUP_POSITION.x - pos.x) * max / toCup, pos.z + (HOLECUP_POSITION.z - pos.z) * max / toCup);
	}

	public static void PlayAllObjectAnimation()
	{
		if (course != null)
			foreach (Animation a in course.GetComponentsInChildren<Animation>())
				a.Play();
	}

	public static void StopAllObjectAnimation()
	{
		if (course != null)
			foreach (Animation a in course.GetComponentsInChildren<Animation>())
				a.Stop();
	}
}
