using UnityEngine;

/// <summary>
/// The list of costumes in the shop.
/// </summary>
public class Popup_CostumeList : MonoBehaviour
{
	public void OnClick_Close()
	{
		gameObject.SetActive(false);
	}
}
