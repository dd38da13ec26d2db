using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the in-game effects from their prefabs (a blank placeholder where the art is missing) and
/// removes them all at once.
/// </summary>
public static class EffectGenerator
{
	static readonly List<GameObject> s_effects = new List<GameObject>();

	public static GameObject GenerateEffectPrefab(eInGameEffect effect, Vector3 pos, Vector3 rot, GameObject parent)
	{
		return Generate("Effect/" + effect, pos, rot, parent);
	}

	/// <summary>The effect of a skill, at the swing.</summary>
	public static GameObject GenerateEffectByAnimation(int skill_idx, Vector3 pos, Vector3 rot, GameObject parent, bool isNice = false)
	{
		return Generate("Effect/Skill_" + skill_idx + (isNice ? "_Nice" : ""), pos, rot, parent);
	}

	static GameObject Generate(string path, Vector3 pos, Vector3 rot, GameObject parent)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject(path);
		if (go.GetComponent<ParticleEffectManager>() == null)
			go.AddComponent<ParticleEffectManager>();
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = pos;
		go.transform.eulerAngles = rot;
		s_effects.Add(go);
		return go;
	}

	public static void DestroyAllEffect()
	{
		foreach (GameObject go in s_effects)
			if (go)
				Object.Destroy(go);
		s_effects.Clear();
	}
}
