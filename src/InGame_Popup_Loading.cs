using UnityEngine;

/// <summary>
/// The small popup shown while the hole's intro plays.
/// </summary>
public class InGame_Popup_Loading : MonoBehaviour
{
	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
