/*
 * Shows one entry of a receive-all mail result: a background by mail type, an icon picked from the
 * item's type, and the item name with its quantity. Icon choice follows the same item-type rules
 * as the mailbox row, except that clothes and random box items fall to the default branch and show
 * the mail type icon. bg_list is indexed directly by mailType, so it is expected to be 0 to 2.
 */
using UnityEngine;
using Shared;

public class MailReceiveAllItem : MonoBehaviour
{
	public UISprite Sprite_Bg;
	public UISprite Sprite_Icon;
	public UILabel Label_Item;
	
	MailItemInfo mail_info;
	
	readonly string[] bg_list =
	{
		"box_10",	//공지
		"box_23",	//보상
		"box_22",	//친구
	};
	
	readonly string[] icon_list =
	{
		"icon_notice",	//공지
		"icon_gift",	//보상
		"facebook_noimage",		//친구, mail
		"giftbox_01s",
		"giftbox_02s",
		"gold_big",
		"trophy_big",
		"pin_big",
		"jewelry_b_big",
	};
	
	readonly string[] draw_list =
	{
		"icon_costume",		//	C, B
		"icon_c_costume",	//	C
		"icon_b_costume",	//	B
		"icon_a_costume",	//	A
		"icon_s_costume",	//	S
		"icon_ss_costume",	//	SS
	};
	
	public void set_item(MailItemInfo info)
	{
		mail_info = info;
		
		Sprite_Bg.spriteName = bg_list[(int)info.mailType];
		
		string desc = string.Empty;
		
		float ratio = 1.0f;
		
		// When the item is missing from the table, the name is empty, no icon is set and the label
		// shows only " X " and the quantity.
		ItemInfo item_info = Global_ItemTable.GetItemInfo(info.itemIndex);
		
		if (item_info != null)
		{
			desc = Localization.Get(item_info.item_name);
			
			switch ((eGlobal_ItemType)item_info.item_type_cd)
			{
			case eGlobal_ItemType.CASH:
				Sprite_Icon.spriteName = icon_list[6];
				ratio = 0.5f;
				break;
			case eGlobal_ItemType.GOLD:
				Sprite_Icon.spriteName = icon_list[5];
				ratio = 0.5f;
				break;
			case eGlobal_ItemType.PLAY_TOKEN:
				Sprite_Icon.spriteName = icon_list[7];
				ratio = 0.5f;
				break;
			case eGlobal_ItemType.ENCHANT_STONE:
				Sprite_Icon.spriteName = icon_list[8];
				ratio = 0.5f;
				break;
				
			// buff setting
			case eGlobal_ItemType.BUFF:
				{
					BuffItemInfo buff_info = Global_BuffItemTable.GetBuffItemInfo(info.itemIndex);
					if (buff_info == null)
					{
						Sprite_Icon.spriteName = icon_list[(int)info.mailType];
						break;
					}
					
					Sprite_Icon.spriteName = buff_info.imgName;
					ratio = 0.5f;

				} break;
			case eGlobal_ItemType.CLOTHES_DRAW:				
				Global_ClothesDrawItemInfo cd_info = Global_ClothesDrawItemTable.GetItemInfo(info.itemIndex);
				
				if (cd_info == null)
				{
					Sprite_Icon.spriteName = icon_list[(int)info.mailType];
					break;
				}
				
				// Several grades use the generic costume icon; one grade g uses draw_list[g + 1].
				if (cd_info.list_grade.Count > 1)
					Sprite_Icon.spriteName = draw_list[0];
				else
					Sprite_Icon.spriteName = draw_list[cd_info.list_grade[0] + 1];
				
				ratio = 0.7f;
				break;
				
			case eGlobal_ItemType.CLUB_MATERIAL_DRAW:
				Sprite_Icon.spriteName = icon_list[(int)info.mailType];
				break;
				
			default:
				Sprite_Icon.spriteName = icon_list[(int)info.mailType];
				break;
			}
		}
		
		// The icon is sized to its sprite before ratio shrinks it, e.g. to half for gold or cash.
		Sprite_Icon.MakePixelPerfect();
		Sprite_Icon.transform.localScale *= ratio;
		
		//****** quantity text
		Label_Item.text = string.Format(desc + " X {0}", info.itemQty);
	}
}
