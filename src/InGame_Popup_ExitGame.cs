using UnityEngine;

/// <summary>
/// Asks whether to leave the game being played.
/// </summary>
public class InGame_Popup_ExitGame : MonoBehaviour
{
	/// <summary>Stays in the game.</summary>
	public void OnBtn_Cancel()
	{
		gameObject.SetActive(false);
	}
}
