using UnityEngine;

/// <summary>
/// The club body upgrade pop-up.
/// </summary>
public class Popup_BaseClubUpgrade : MonoBehaviour
{
	public void HidePopup()
	{
		gameObject.SetActive(false);
	}
}
