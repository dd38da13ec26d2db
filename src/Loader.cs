using UnityEngine;

/// <summary>
/// Base of the scenes' loaders: what every scene sets up before its own panels.
/// </summary>
public class Loader : MonoBehaviour
{
	public GameObject pfCashShopPopup;

	protected virtual void Awake()
	{
		Time.timeScale = 1f;
	}

	/// <summary>Makes the scene's cash shop, hidden until the top menu opens it.</summary>
	protected void LoadCashShopPopup()
	{
		if (pfCashShopPopup == null)
			return;
		PanelManager.CreatePanel(pfCashShopPopup, "CashShopPopup", true, eCameraType.POPUP);
		PanelManager.ShowPanel("CashShopPopup", false);
	}
}
