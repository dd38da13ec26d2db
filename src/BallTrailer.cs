using UnityEngine;

/// <summary>
/// The trail behind a player's ball, with the player's marker effect.
/// </summary>
public class BallTrailer : MonoBehaviour
{
	public PvpUserEffect pvpUserEffect;
}
