using UnityEngine;

/// <summary>
/// An item that a coming level unlocks in the shop: its image, name and level.
/// </summary>
public class Slot_ReleaseEquip : MonoBehaviour
{
	public GameObject Img_Parent;
	public UILabel Label_Name;
	public UILabel Label_Level;

	private GameObject Obj_Item = null;

	public void SetEquipSlot(int itemIndex)
	{
		Shared.ItemInfo info = Shared.Global_ItemTable.GetItemInfo(itemIndex);
		Label_Name.text = info != null ? Localization.Get(info.item_name) : string.Empty;
		Label_Level.text = string.Format("Lv.{0}", Shared.Global_BuyItemTable.GetBuyItemInfo(itemIndex).limit_level);
		if (Obj_Item != null)
			DestroyImmediate(Obj_Item);
		Obj_Item = CDNImageDrawer.instance.Global_MakeItemImageObject(itemIndex, CDNImageDrawer.eItemImageDrawerType.CLUB_BAG_SMALL, Img_Parent, 3, -1);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
