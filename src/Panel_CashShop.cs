using UnityEngine;

/// <summary>
/// The cash shop panel; while it is open pop-ups take its colour.
/// </summary>
public class Panel_CashShop : MonoBehaviour
{
	public static bool isActive()
	{
		return FindObjectOfType<Panel_CashShop>() != null;
	}
}
