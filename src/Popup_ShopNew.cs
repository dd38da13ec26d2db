using UnityEngine;

/// <summary>
/// The shop's offer popup.
/// </summary>
public class Popup_ShopNew : MonoBehaviour
{
	public static void ShowPopup()
	{
		PanelManager.ShowPanel("Popup_ShopNew", true);
	}
}
