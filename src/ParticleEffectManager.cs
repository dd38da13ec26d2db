using UnityEngine;

/// <summary>
/// An effect object: plays its particle systems when it is shown, and hides when deactivated.
/// </summary>
public class ParticleEffectManager : MonoBehaviour
{
	void OnEnable()
	{
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
			p.Play();
	}

	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
			p.Stop();
		gameObject.SetActive(false);
	}
}
