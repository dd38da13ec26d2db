using UnityEngine;

/// <summary>
/// The costume enchant panel.
/// </summary>
public class ShopCostume_Enchant : MonoBehaviour
{
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
