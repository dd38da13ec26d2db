using UnityEngine;

/// <summary>
/// The hole-by-hole scoreboard shown between holes.
/// </summary>
public class Panel_Scoreboard : MonoBehaviour
{
	/// <summary>Goes on past the scoreboard.</summary>
	public void OnClick_Next()
	{
		gameObject.SetActive(false);
	}
}
