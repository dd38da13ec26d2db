using System.Collections.Generic;
using UnityEngine;
using Shared;

/// <summary>
/// The flying objects of the hole: the coins (each taken once) and the targets, placed from the table.
/// </summary>
public static class Flying_ItemManager
{
	static int s_mapId;
	static readonly List<Flying_Object> s_objects = new List<Flying_Object>();
	static readonly List<int> s_eaten = new List<int>();
	static readonly List<int> s_eatenThisShot = new List<int>();

	public static void Init(int mapId)
	{
		Clear();
		s_mapId = mapId;
	}

	/// <summary>Puts every coin and target of the map not taken yet over the course.</summary>
	public static void CreateRemainingCoins()
	{
		Dictionary<int, FlyingObj> objects = FlyingObjTable.GetObjectDic(s_mapId);
		if (objects == null)
			return;
		foreach (FlyingObj info in objects.Values)
		{
			if (s_eaten.Contains(info.index))
				continue;
			GameObject go = new GameObject("FlyingObject_" + info.index);
			go.transform.position = new Vector3(info.x, info.y, info.z);
			go.transform.localScale = new Vector3(info.Sx, info.Sy, info.Sz);
			go.transform.localEulerAngles = new Vector3(info.Rx, info.Ry, info.Rz);
			go.SetActive(info.isVisible);
			Flying_Object obj = go.AddComponent<Flying_Object>();
			obj.info = info;
			s_objects.Add(obj);
		}
	}

	public static void Eat(Flying_Object obj)
	{
		s_eatenThisShot.Add(obj.info.index);
		if (obj.info.isOnce)
		{
			s_eaten.Add(obj.info.index);
			obj.gameObject.SetActive(false);
		}
	}

	public static void EffectClear()
	{
		s_eatenThisShot.Clear();
	}

	/// <summary>The coins the last shot took; read once, when its result is sent.</summary>
	public static List<int> GetEatList()
	{
		List<int> list = new List<int>(s_eatenThisShot);
		s_eatenThisShot.Clear();
		return list;
	}

	/// <summary>Scores each target by how near the ball came to rest: 10 within 1, down to 7 within 4.</summary>
	public static void CheckTargetPoint_All()
	{
		foreach (Flying_Object obj in s_objects)
		{
			if (!obj || obj.info.object_type != eFlying_ObjectType.TARGET)
				continue;
			float d = NSUtils.GetDistance2D(Ball.GetBallPos(), obj.transform.position);
			int score = d <= 1f ? 10 : d <= 2f ? 9 : d <= 3f ? 8 : d <= 4f ? 7 : 0;
			if (score > 0)
				GameManager.instance.SetTargetScore(score, obj.info.index);
		}
	}

	public static void Clear()
	{
		foreach (Flying_Object obj in s_objects)
			if (obj)
				Object.Destroy(obj.gameObject);
		s_objects.Clear();
		s_eatenThisShot.Clear();
	}
}
