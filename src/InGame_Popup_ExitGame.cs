using UnityEngine;

/// <summary>
/// Asks whether to leave the game being played.
/// </summary>
public class InGame_Popup_ExitGame : MonoBehaviour
{
	/// <summary>Leaves: the game is retired.</summary>
	public void OnBtn_OK()
	{
		gameObject.SetActive(false);
		GameManager.instance.SetState(InGameState.RETIRE);
	}

	/// <summary>Stays in the game.</summary>
	public void OnBtn_Cancel()
	{
		gameObject.SetActive(false);
	}
}
