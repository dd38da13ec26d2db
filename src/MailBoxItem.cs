/*
 * Fills one row of the mailbox list from a MailInfo and handles that row's two buttons. set_item
 * picks the background sprites by mail type and the icon by mail type or, for reward mail, by the
 * item's type. It then builds the title from postStringKey and the optional postStringParam,
 * writes the body and the remaining-time label, and clamps long notice bodies behind an arrow
 * button. InitItem caches the default background and arrow layout that set_item and OnBtn_Arrow
 * restore, so it is expected to run before them. OnBtn_Arrow expands or collapses the row and asks
 * the parent panel to reposition its table, while OnBtn_OK hands the mail back to the parent.
 */
using UnityEngine;
using System;
using Shared;

public class MailBoxItem : MonoBehaviour
{
	int item_order = -1;
	
	public UISprite Sprite_Bg;
	public UISprite Sprite_Bg_time;
	public UISprite Sprite_Icon;
	public UIButton Button_Arrow;
	public UILabel Label_Title;
	public UILabel Label_Content;
	public UILabel Label_Time;
	public UILabel Label_Ok;
	public GameObject Btn_OK;
	
	private Panel_MailBox parent;
	
	private Shared.MailInfo mail_info;
	
	private float default_bg_y;
	/// <summary>
	/// Starts at 110 and is replaced by the sprite's real height once InitItem runs.
	/// </summary>
	private int default_bg_height = 110;
	/// <summary>
	/// Full height of a long notice body, recorded by set_item before the body is clamped;
	/// OnBtn_Arrow restores the label to this height when expanding.
	/// </summary>
	private int default_label_height;
	private float default_arrow_y;
	
	/// <summary>
	/// Collapsed body height; a notice whose resized body is taller than this gets the arrow
	/// button.
	/// </summary>
	private readonly int INT_LIMIT_DESC_HEIGHT = 28;
	
	/// <summary>
	/// True while the row is expanded; each arrow press flips it.
	/// </summary>
	private bool is_toggled_arrow;
	
	/// <summary>
	/// Set only for random box items 500 and 501, otherwise 0, and sent along with the take-mail
	/// request.
	/// </summary>
	private int randombox_idx = 0;
	
	/// <summary>
	/// bg_list and bg_time_list are indexed directly by mailType, so they only cover types 0 to 2.
	/// A mailType of 3 or more uses the last entry.
	/// </summary>
	readonly string[] bg_list =
	{
		"box_10",	//공지
		"box_23",	//보상
		"box_22",	//친구
	};
	
	readonly string[] bg_time_list =
	{
		"box_10_1",	//공지
		"box_25",	//보상
		"box_24",	//친구
	};
	
	/// <summary>
	/// The first three entries follow mail type order; the rest are chosen by fixed indexes for
	/// random boxes and currency-like items.
	/// </summary>
	readonly string[] icon_list =
	{
		"icon_notice",	//공지
		"icon_gift",	//보상
		"facebook_noimage",		//친구, mail
		"giftbox_02s",
		"giftbox_01s",
		"gold_big",
		"trophy_big",
		"pin_big",
		"jewelry_b_big",
	};
	
	/// <summary>
	/// Index 0 is used when a draw covers several grades; a single grade g uses index g + 1, so
	/// grade 0 gives "icon_c_costume".
	/// </summary>
	readonly string[] draw_list =
	{
		"icon_costume",		//	C, B
		"icon_c_costume",	//	C
		"icon_b_costume",	//	B
		"icon_a_costume",	//	A
		"icon_s_costume",	//	S
		"icon_ss_costume",	//	SS
	};
	
	/// <summary>
	/// Caches the layout that the collapsed state returns to.
	/// </summary>
	public void InitItem()
	{
		default_bg_y = Sprite_Bg.transform.localPosition.y;
		default_bg_height = Sprite_Bg.height;
		default_arrow_y = Button_Arrow.transform.localPosition.y;
	}
	
	public void set_item(MailInfo info, int order, Panel_MailBox parent2)
	{
		parent = parent2;
		
		mail_info = info;
		
		item_order = order;
		
		Sprite_Bg.spriteName = bg_list[Mathf.Min((int)info.mailType, bg_list.Length - 1)];
		Sprite_Bg_time.spriteName = bg_time_list[Mathf.Min((int)info.mailType, bg_time_list.Length - 1)];
		
		string title = string.Empty;
		string desc = string.Empty;
		float ratio = 1.0f;
		
		// Only these four mail types set a title, body or icon; any other type leaves title and
		// desc empty and the icon name as it was.
		switch ((eMailType)info.mailType)
		{
		case eMailType.NOTICE:		//공지
			title = Localization.Get("MAIL_BOX_NOTICE");
			
			// The notice body is looked up in the cached notice list by matching seqNoticeID to
			// the mail's seqMailID; with no match the body stays empty.
			NoticeInfo n_info = CommonDataCenter.m_NoticeList.Find(x => x.seqNoticeID == info.seqMailID);
			if (n_info != null)
			{
				desc = n_info.contents;
			}
			
			Label_Ok.text = Localization.Get("MAIL_BOX_OK");
			
			Sprite_Icon.spriteName = icon_list[(int)info.mailType];
			break;
			
		case eMailType.GIFTBOX:		//보상
			title = Localization.Get("MAIL_BOX_REWARD");
			
			// If the item is not in the table, desc stays empty and this branch sets no icon, so
			// the sprite keeps its previous name.
			ItemInfo item_info = Global_ItemTable.GetItemInfo(info.itemIndex);
			if (item_info != null)
			{
				desc = Localization.Get(item_info.item_name);
				
				switch ((eGlobal_ItemType)item_info.item_type_cd)
				{
				case eGlobal_ItemType.CASH:
					Sprite_Icon.spriteName = icon_list[6];
					// Currency-like icons are drawn at half their native size once the icon is
					// sized to its sprite.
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
							// Without a buff table entry the row falls back to the reward mail
							// type's own icon at full size.
							Sprite_Icon.spriteName = icon_list[(int)info.mailType];
							break;
						}
						
						Sprite_Icon.spriteName = buff_info.imgName;
						ratio = 0.5f;

					} break;
					
				case eGlobal_ItemType.CLOTHES:
					string spr_name = NSUtils.GetSpriteName_TypeIconBig(info.itemIndex);
					
					if (!string.IsNullOrEmpty(spr_name))
					{
						Sprite_Icon.spriteName = spr_name;
						ratio = 0.7f;
					}
					else
					{
						Sprite_Icon.spriteName = icon_list[(int)info.mailType];
					}
					break;
					
				case eGlobal_ItemType.CLOTHES_DRAW:
					Global_ClothesDrawItemInfo cd_info = Global_ClothesDrawItemTable.GetItemInfo(info.itemIndex);
					
					if (cd_info == null)
					{
						Sprite_Icon.spriteName = icon_list[(int)info.mailType];
						break;
					}
					
					// A draw with several grades shows the generic costume icon; one grade picks
					// its graded icon, e.g. list_grade [3] gives draw_list[4], "icon_s_costume".
					if (cd_info.list_grade.Count > 1)
						Sprite_Icon.spriteName = draw_list[0];
					else
						Sprite_Icon.spriteName = draw_list[cd_info.list_grade[0] + 1];
					
					ratio = 0.7f;
					break;
					
				case eGlobal_ItemType.CLUB_MATERIAL_DRAW:
					Sprite_Icon.spriteName = icon_list[(int)info.mailType];
					break;
					
				// 랜덤박스
				case eGlobal_ItemType.RANDOM_BOX:
					// Only item indexes 500 and 501 are treated as known random boxes; any other
					// index clears randombox_idx and uses the mail type icon.
					randombox_idx = info.itemIndex;
					if (info.itemIndex == 500)
					{
						Sprite_Icon.spriteName = icon_list[3];
					}
					else if (info.itemIndex == 501)
					{
						Sprite_Icon.spriteName = icon_list[4];
					}
					else
					{
						randombox_idx = 0;
						Sprite_Icon.spriteName = icon_list[(int)info.mailType];
						break;
					}
					break;
				default:
					Sprite_Icon.spriteName = icon_list[(int)info.mailType];
					break;
				}
			}
			
			// The quantity sentence is always appended after a space, even when the item lookup
			// failed and desc was empty.
			desc += " ";
			desc += string.Format(Localization.Get("MAIL_BOX_GET_REWARD_NOTICE"), info.itemQty);
			
			Label_Ok.text = Localization.Get("MAIL_BOX_GET_REWARD");
			break;
			
		case eMailType.SOCIAL:			//친구
			title = Localization.Get("MAIL_BOX_FRIEND");
			
			Label_Ok.text = Localization.Get("MAIL_BOX_GET_FRIEND");
			
			Sprite_Icon.spriteName = icon_list[(int)info.mailType];

			break;
			
		case eMailType.RANDOMBOX:
			title = Localization.Get("MAIL_BOX_FRIEND");
			
			Label_Ok.text = Localization.Get("MAIL_BOX_GET_REWARD");
			
			Sprite_Icon.spriteName = icon_list[(int)info.mailType];

			break;
		}
		
		// The icon is first sized to its sprite, then scaled by ratio, e.g. 0.7 for clothes icons.
		Sprite_Icon.MakePixelPerfect();
		Sprite_Icon.transform.localScale *= ratio;
		
		// Without a parameter the key is localized as is; with one, known keys format the
		// parameter into the title and unknown keys fall back to the plain localized key.
		if (string.IsNullOrEmpty(info.postStringParam))
		{
		   Label_Title.text = Localization.Get(info.postStringKey);
		}
		else
		{
			string title_param = info.postStringParam;
			if( info.postStringKey.StartsWith("ALL_NAME_MAIL_STAGE_REWARD_") )
			{
				// The parameter is a stage game index, from which the THEME digit selects the
				// theme and the LICENSE and STEP digits fill the title. int.Parse throws on a
				// non-numeric parameter, and a missing theme leaves the title label unchanged.
				int stageIdx = int.Parse(title_param);
				StageThemeInfo theme = Global_StageTable.Instance.GetThemeInfo( GlobalStageModeData.transfer_gameidx(stageIdx, GlobalStageModeData.StageGameDigit.THEME ));
				if(theme != null )
					Label_Title.text = string.Format( Localization.Get(info.postStringKey), Localization.Get(theme.name_key), GlobalStageModeData.get_gameidx_number(stageIdx, GlobalStageModeData.StageGameDigit.LICENSE), GlobalStageModeData.get_gameidx_number(stageIdx, GlobalStageModeData.StageGameDigit.STEP));
			}
			else if( info.postStringKey == "ALL_NAME_MAIL_REWARD_EVENT_LEVELUP")
			{
				if(string.IsNullOrEmpty(title_param))
				{
					title_param = "-";
				}
				Label_Title.text = string.Format( Localization.Get(info.postStringKey), title_param);
			}
			else if( info.postStringKey == "ALL_NAME_MAIL_LEVEL_UP_REWARD_SM")
			{
				if(string.IsNullOrEmpty(title_param))
				{
					title_param = "-";
				}
				Label_Title.text = string.Format( Localization.Get(info.postStringKey), title_param);
			}
			else if( info.postStringKey == "ALL_NAME_MAIL_GRADE_UP_REWARD_SM")
			{
				int grade_point = 0;
				int grade_cd = 0;
				int step_cd = 0;
				
				// The parameter packs grade and step, e.g. 23 gives step 3 and grade code 20; an
				// unparsable value leaves both at 0.
				if(!string.IsNullOrEmpty(title_param) && int.TryParse(title_param, out grade_point))
				{
					step_cd = grade_point % 10;
					grade_cd = grade_point - step_cd;
				}
				
				Label_Title.text = string.Format(Localization.Get(info.postStringKey), NSUtils.ToStringGradeCD(grade_cd), step_cd);
			}
			else if(info.postStringKey == "ALL_NAME_MAIL_CHALLENGE_REWARD_RM")
			{
				int level_challenge_idx = 0;
				int reward_challenge_cnt = 1;
				// The parameter is "levelIndex,count", e.g. "12,3"; with fewer than two parts the
				// index stays 0 and the count stays 1.
				string[] challenge_params = title_param.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
				if(challenge_params.Length >= 2)
				{
					int.TryParse(challenge_params[0], out level_challenge_idx);
					int.TryParse(challenge_params[1], out reward_challenge_cnt);
				}
				
				ChallengeLevelInfo challenge_info = Global_ChallengeTable.Instance.GetChallengeLevelInfo(level_challenge_idx);
				if(challenge_info != null)
				{
					Label_Title.text = string.Format( Localization.Get(info.postStringKey), challenge_info.name, NSUtils.GetChallengeLevelString(challenge_info.level));
					
					// A count other than 1 replaces the body with a split quantity, e.g. itemQty 9
					// and count 3 give total 3 and draw 6, shown as "3 + 6". Clothes draw items
					// keep the usual body.
					if(reward_challenge_cnt != 1)
					{
						ItemInfo iteminfo = Global_ItemTable.GetItemInfo(info.itemIndex);
						if(iteminfo != null && NSUtils.GetItemTypeFromIndex(info.itemIndex) != eGlobal_ItemType.CLOTHES_DRAW)
						{
							string item_name = Localization.Get(iteminfo.item_name);
							
							int total_cnt = info.itemQty / reward_challenge_cnt;
							int draw_cnt = info.itemQty - total_cnt;
							
							string str_cnt = string.Format("{0} + {1}", total_cnt, draw_cnt);
							desc = string.Format(Localization.Get("ALL_NAME_MAIL_CHALLENGE_REWARD_RM_CONTENT"), item_name, str_cnt);
						}
					}
				}
			}
			else if(info.postStringKey == "ALL_NAME_MAIL_STAGE_ALLCLEAR_REWARD_RM")
			{
				int iStageGameIdx = 0;
				// The title is set only when the parameter parses and both the theme and licence
				// lookups succeed; otherwise the label keeps its previous text.
				if(int.TryParse(title_param, out iStageGameIdx) == true)
				{
					int iStageTypeIdx = GlobalStageModeData.transfer_gameidx(iStageGameIdx, GlobalStageModeData.StageGameDigit.THEME);
					StageThemeInfo themeInfo =  Global_StageTable.Instance.GetThemeInfo(iStageTypeIdx);
					if(themeInfo != null)
					{
						StageLicenceInfo scheduleInfo = Global_StageTable.Instance.GetLicenceInfo(iStageGameIdx);
						if(scheduleInfo != null)
						{
							Label_Title.text = string.Format( Localization.Get(info.postStringKey), Localization.Get(themeInfo.name_key), scheduleInfo.difficulty);
						}
					}
				}
			}
			else
			{
				Label_Title.text = Localization.Get(info.postStringKey);
			}
		}
		
		// ResizeHeight is set before the text so the label height reflects the whole body, which
		// the notice length check below measures.
		Label_Content.overflowMethod = UILabel.Overflow.ResizeHeight;
		Label_Content.text = desc;

		// Notices show the OK button and hide the remaining-time parts; other mail shows how long
		// until it expires.
		if (info.mailType == (int)eMailType.NOTICE)
		{
			Btn_OK.gameObject.SetActive(true);
			Sprite_Bg_time.gameObject.SetActive(false);
			Label_Time.gameObject.SetActive(false);
		}
		else
		{
			//시간계산
			TimeSpan t = info.expireTime - Time_Handler.ServerTime;
			// Over 29 days uses the capped text (e.g. 45 days), 1 to 29 days shows days, and under
			// a day shows hours and minutes, e.g. 5 and 12.
			if(t.Days > 0)
			{
				if(t.Days > 29)
					Label_Time.text = string.Format(Localization.Get("MAIL_BOX_REMAINMAX"), t.Days);
				else
					Label_Time.text = string.Format(Localization.Get("MAIL_BOX_REMAINDAYS"), t.Days);
			}
			else 
			{
				Label_Time.text = string.Format(Localization.Get("MAIL_BOX_REMAINHOURS"), t.Hours, t.Minutes);
			}
		}

		// 공지 본문 제한 len 초과 시
		if (info.mailType == (int)eMailType.NOTICE &&
			Label_Content.height > INT_LIMIT_DESC_HEIGHT)
		{
			// The full height is saved before clamping, because clamping overwrites the label
			// height that OnBtn_Arrow later restores.
			default_label_height = Label_Content.height;
			Button_Arrow.gameObject.SetActive(true);
			Label_Content.overflowMethod = UILabel.Overflow.ClampContent;
			Label_Content.height = INT_LIMIT_DESC_HEIGHT;
			// The row always starts collapsed, with the arrow sprite, background and arrow put
			// back to their cached positions.
			Button_Arrow.normalSprite = "message_01";
			Sprite_Bg.transform.localPosition = new Vector3(Sprite_Bg.transform.localPosition.x, default_bg_y, Sprite_Bg.transform.localPosition.z);
			Sprite_Bg.height = default_bg_height;
			Button_Arrow.transform.localPosition = new Vector3(Button_Arrow.transform.localPosition.x, default_arrow_y, Button_Arrow.transform.localPosition.z);
		}
		else
		{
			Button_Arrow.gameObject.SetActive(false);
			Label_Content.overflowMethod = UILabel.Overflow.ResizeHeight;
			// A notice row that was expanded before goes back to its short layout; other mail rows
			// never expand and never had their layout cached by InitItem.
			if (info.mailType == (int)eMailType.NOTICE)
			{
				Sprite_Bg.transform.localPosition = new Vector3(Sprite_Bg.transform.localPosition.x, default_bg_y, Sprite_Bg.transform.localPosition.z);
				Sprite_Bg.height = default_bg_height;
				Button_Arrow.transform.localPosition = new Vector3(Button_Arrow.transform.localPosition.x, default_arrow_y, Button_Arrow.transform.localPosition.z);
			}
		}
	}
	
	/// <summary>
	/// Expanding adds the hidden body height to the row. For example, a full height of 88 gives 60
	/// extra pixels: the background moves down 30 (integer half) and grows by 60, and the arrow
	/// moves down 60. Collapsing restores the cached layout.
	/// </summary>
	public void OnBtn_Arrow()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		is_toggled_arrow = !is_toggled_arrow;
		
		if (is_toggled_arrow)
		{
			Button_Arrow.normalSprite = "message_02";
			Label_Content.height = default_label_height;
			
			int new_height = default_label_height - INT_LIMIT_DESC_HEIGHT;

			Sprite_Bg.transform.localPosition = new Vector3(Sprite_Bg.transform.localPosition.x, default_bg_y - new_height / 2, Sprite_Bg.transform.localPosition.z);
			Sprite_Bg.height = default_bg_height + new_height;
			Button_Arrow.transform.localPosition = new Vector3(Button_Arrow.transform.localPosition.x, default_arrow_y - new_height, Button_Arrow.transform.localPosition.z);
		}
		else
		{
			Button_Arrow.normalSprite = "message_01";
			Label_Content.height = INT_LIMIT_DESC_HEIGHT;
			Sprite_Bg.transform.localPosition = new Vector3(Sprite_Bg.transform.localPosition.x, default_bg_y, Sprite_Bg.transform.localPosition.z);
			Sprite_Bg.height = default_bg_height;
			Button_Arrow.transform.localPosition = new Vector3(Button_Arrow.transform.localPosition.x, default_arrow_y, Button_Arrow.transform.localPosition.z);
		}
		
		// The parent relayouts its table so the rows below follow the new height.
		parent.TableReposition();
	}
	
	public void OnBtn_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		
		// Notices are removed locally through the parent; every other type asks the parent to send
		// a take-mail packet with the random box index.
		if (mail_info.mailType == (int)eMailType.NOTICE)
			parent.REMOVE_NOTICE_MAIL(mail_info.seqMailID);
		else 
			parent.SEND_TAKEMAIL_PACKET(mail_info, randombox_idx);
	}
}
