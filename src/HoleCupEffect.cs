using UnityEngine;

/// <summary>
/// The marker over the cup, shown while the player aims.
/// </summary>
public class HoleCupEffect : MonoBehaviour
{
	public void Activate()
	{
		transform.position = Ground.HOLECUP_POSITION;
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
