using UnityEngine;

/// <summary>
/// The cards of an opened card pack, turned one by one.
/// </summary>
public class Popup_CardPackResult : MonoBehaviour
{
	public int m_closedCardCount = 0;

	public bool isAllOpen()
	{
		return m_closedCardCount == 0;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public UILabel Label_ItemName;
	public UILabel Label_Grade;
	public Shared.ItemInstance m_cardInstance;

	/// <summary>Opens the popup on the card the pack gave, still closed, with the pack's grade.</summary>
	public void InitCardPack(Shared.ItemInstance instance, int grade)
	{
		m_cardInstance = instance;
		m_closedCardCount = 1;
		Shared.Global_ClothesItemInfo info = Shared.Global_ClothesItemTable.GetItemInfo(instance.item_index);
		Label_ItemName.text = info != null ? Localization.Get(info.item_name) : string.Empty;
		Label_Grade.text = ((Shared.eClothesGrade)grade).ToString();
		gameObject.SetActive(true);
	}
}
