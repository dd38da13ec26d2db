using UnityEngine;

/// <summary>
/// The theme choice of the stage map.
/// </summary>
public class Panel_ThemePopup : MonoBehaviour
{
	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
