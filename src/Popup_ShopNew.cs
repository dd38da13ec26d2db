using UnityEngine;

/// <summary>
/// The package offer shown when the player enters the lobby; closing it ends the offer for this
/// entry.
/// </summary>
public class Popup_ShopNew : MonoBehaviour
{
	public static void ShowPopup()
	{
		PanelManager.ShowPanel("Popup_ShopNew", true);
	}

	public void OnBtn_Close()
	{
		CommonDataCenter.isPopupPackageMainEntered = false;
		gameObject.SetActive(false);
	}
}
