using UnityEngine;

/// <summary>
/// The info popup of one costume: its name and level.
/// </summary>
public class Popup_CostumeInfo : MonoBehaviour
{
	public UILabel Label_Name;
	public UILabel Label_Level;

	public void ShowPopup_Info(int itemIndex, int level)
	{
		Shared.ItemInfo info = Shared.Global_ItemTable.GetItemInfo(itemIndex);
		Label_Name.text = info != null ? Localization.Get(info.item_name) : string.Empty;
		Label_Level.text = string.Format("+{0}", level);
		gameObject.SetActive(true);
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
