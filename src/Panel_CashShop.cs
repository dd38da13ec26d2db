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

	/// <summary>The tab the shop shows: cash, gold or tee pegs.</summary>
	public Shared.eGlobal_ItemType m_CurrentTab = Shared.eGlobal_ItemType.CASH;

	/// <summary>Opens the shop at the tab of the item type.</summary>
	public void Activate(Shared.eGlobal_ItemType type)
	{
		m_CurrentTab = type;
		gameObject.SetActive(true);
	}
}
