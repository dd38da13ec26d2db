using UnityEngine;

/// <summary>
/// The equipment popup of the game: the club set and the ball in use.
/// </summary>
public class InGame_Popup_Equip : MonoBehaviour
{
	public UILabel label_Club;

	public void OnBtn_Open()
	{
		gameObject.SetActive(true);
		if (label_Club != null && GameManager.selected_club != null)
			label_Club.text = GameManager.selected_club.detail_type.ToString();
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
