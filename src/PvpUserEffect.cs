using UnityEngine;

/// <summary>
/// The marker of a player's ball in a match.
/// </summary>
public class PvpUserEffect : MonoBehaviour
{
	public void Initialize()
	{
		gameObject.SetActive(false);
	}
}
