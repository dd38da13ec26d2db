using UnityEngine;

/// <summary>
/// The details of a stage reward.
/// </summary>
public class Popup_RewardDetail : MonoBehaviour
{
	public void OnBtn_Ok()
	{
		gameObject.SetActive(false);
	}

	public UISprite Sprite_Icon;
	public UILabel Label_Name;
	public UILabel Label_Qty;
	public GameObject Obj_Preview;

	/// <summary>Fills the popup with the item and its quantity; a preview is a reward still to win, else one just received.</summary>
	public void InitPopup(int itemIndex, int qty, bool isPreview)
	{
		Shared.ItemInfo info = Shared.Global_ItemTable.GetItemInfo(itemIndex);
		Label_Name.text = info != null ? Localization.Get(info.item_name) : string.Empty;
		Label_Qty.text = string.Format("X {0}", qty);
		Sprite_Icon.spriteName = NSUtils.GetSpriteName_TypeIconBig(itemIndex);
		Obj_Preview.SetActive(isPreview);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}
