/*
 * Runs an in-game mailbox panel. It fetches the mail list from the game server, splits it into
 * per-category tab lists, adds locally built notice entries, and renders the selected tab into
 * either a notice table or a wrapping scroll list. Claiming one mail, or all mail in a tab, sends
 * a request whose response coroutine applies the rewards to shared CommonDataCenter state, removes
 * the claimed mails, logs the result and rebuilds the view through make_mail_list. mail_list,
 * mail_tap_items and cur_list are shared by every path, and cur_list is the same list object as
 * the selected tab's entry. Notice read state persists through DataManager as a comma-separated id
 * string.
 */
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using Shared;
using JALMETEC_PACKET;

/// <summary>
/// Must sit on an object that also carries TweenScale and TweenAlpha, because the open and close
/// animations fetch both components from gameObject without null checks.
/// </summary>
public class Panel_MailBox : MonoBehaviour
{
	public UILabel label_empty;
	public MailBoxItem MailBox_Item;
	public UITable Table_Notice;
	public UIWrapContent_MailBox WrapContent_MailBox;

	/// <summary>
	/// Tab currently shown. Its integer value indexes Tap_List, so the tab buttons must be ordered
	/// to match the eMailCategory values.
	/// </summary>
	private eMailCategory selected_tap = eMailCategory.PICK_TICKET;


	/// <summary>
	/// Indexed by (int)eMailCategory in OnBtn_Mail_Tap to swap the selected and unselected sprites.
	/// </summary>
	public UIButton[] Tap_List;
	/// <summary>
	/// Must hold four entries, because SetNewMailCategoryStatus indexes it for category values 0
	/// through 3.
	/// </summary>
	public UISprite[] Sprite_CategoryNewMail;

	public UIButton Btn_GetAll;
	public UILabel Text_GetAll;
	/// <summary>
	/// Label color used while the take-all button is disabled. The enabled state uses white with a
	/// shadow instead.
	/// </summary>
	private readonly Color32 Color_TextGetAll = new Color32(0x05, 0x05, 0x05, 0xFF);

	/// <summary>
	/// Set by OnBtn_Close so that FinishTweenScale deactivates the panel only after a closing
	/// animation, not after an opening one.
	/// </summary>
	private bool isExit = false;

	/// <summary>
	/// Full server mail list, plus notice entries that MakeNoticeMail inserts at the front. Claims
	/// and notice removals delete from it by seqMailID.
	/// </summary>
	private List<MailInfo> mail_list = new List<MailInfo>();
	/// <summary>
	/// Per-category lists built from mail_list. Null means they must be rebuilt: Reset_Tap sets it
	/// to null, and Devide_MailType and MakeNoticeMail fill it only while a key is missing.
	/// </summary>
	private Dictionary<eMailCategory, List<MailInfo>> mail_tap_items = null;
	/// <summary>
	/// Alias to mail_tap_items[selected_tap], not a copy, so removals from the tab list also show
	/// here. Null until MakeMoreMailObj or OnBtn_Mail_Tap assigns it.
	/// </summary>
	private List<MailInfo> cur_list = null;

	public GameObject Popup_RandomBox;
	/// <summary>
	/// Random box marker passed to SEND_TAKEMAIL_PACKET and read by TAKE_MAIL when the response
	/// arrives. Zero means no random box popup. Off_RandomBox resets it.
	/// </summary>
	private int is_get_RandomBox = 0;
	public GameObject[] RandomBox_Ef;

	public GameObject Popup_ReceiveAll;
	public MailReceiveAllItem MailAll_Item;
	public UIWrapContent_MailAll WrapContent_MailAll;
	private bool receive_isExit = false;
	/// <summary>
	/// Mail being claimed. It is stored before the request because TAKE_MAIL, SendGetPlayerInfo and
	/// ShowCardPackResult read it after the response.
	/// </summary>
	private MailInfo get_mail_info;

	/// <summary>
	/// DataManager key for the comma-separated list of notice ids the player has dismissed.
	/// </summary>
	private readonly string KEY_ALREADY_READ_NOTICE = "KEY_ALREADY_READ_NOTICE";

	/// <summary>
	/// Item sequence of the last single claim. ShowCardPackResult uses it to find the clothes item
	/// once the refreshed list arrives.
	/// </summary>
	private long item_seq = -1;

	// Use this for initialization
	void OnEnable ()
	{
		// Clears any pending close request so that the finish handler does not hide the panel at
		// the end of the opening animation.
		isExit = false;

		// Plays both tweens forward, then rewinds them to their start, so every time the panel
		// opens the animation runs from the beginning.
		gameObject.GetComponent<TweenScale>().PlayForward();
		gameObject.GetComponent<TweenAlpha>().PlayForward();
		gameObject.GetComponent<TweenScale>().enabled = true;
		gameObject.GetComponent<TweenAlpha>().enabled = true;

		gameObject.GetComponent<TweenScale>().ResetToBeginning();
		gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
	}

	void OnDisable ()
	{
		// Also cleared here so that a panel hidden by other means does not carry a pending close
		// into its next opening.
		isExit = false;
	}

	// Use this for initialization
	void Start ()
	{

	}

	public void TableReposition()
	{
		Table_Notice.Reposition();
	}

	#region [협정 - 메일 리스트]
	/// <summary>
	/// Requests the whole mail list. RECEIVE_MAILLIST handles the reply and forces a full rebuild
	/// of the tabs.
	/// </summary>
	private void SEND_MAILLIST_PACKET()
	{
		CS_MailList spacket = new CS_MailList();

		string json = LitJson.JsonMapper.ToPacketJson (spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + "MAIL/GetMailList.aspx", json, RECEIVE_MAILLIST, true);
	}

	private IEnumerator RECEIVE_MAILLIST(WWW www)
	{
		yield return www;

		// Transport errors are dropped without a popup. Only a response that fails to parse shows
		// the network failure popup and closes the mailbox.
		if (www.error == null)
		{
			SC_MailList spacket = LitJson.JsonMapper.ToPacketObject<SC_MailList> (www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (spacket != null)
			{
				// The memcached error is checked first and ends the coroutine, so it is neither
				// reported nor followed by a rebuild.
				if( spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}

				if( spacket.error_info.error_code == eErrorCode.SUCCESS )
				{
					Time_Handler.ServerTime = spacket.server_time;

					// Clears the old list object before replacing the reference with the server's
					// list, so anything still holding the old list sees it empty.
					mail_list.Clear();
					mail_list = spacket.mails;
					CommonDataCenter.mail_count = mail_list.Count;

					// If the panel was hidden before the reply arrived, the data is stored but the
					// view is not built. The next tab click or ShowMailBox call builds it.
					if( gameObject != null && gameObject.activeSelf )
						make_mail_list( true );
				}
				else PacketManager.Instance.SendErrorReport( spacket.error_info );
			}
			else PopupManager.ViewPopup1( Localization.Get("ERR_NETWORK_FAIL"), HideMailBox, PopupColorType.Blue );
		}
	}
	#endregion

	#region [HideMailBox]
	public void ShowMailBox()
	{
		// The request goes out before activation. Because the reply arrives in a later frame,
		// OnEnable has already run when RECEIVE_MAILLIST checks activeSelf.
		SEND_MAILLIST_PACKET();
		gameObject.SetActive(true);
	}

	public void HideMailBox()
	{
		gameObject.SetActive(false);
	}
	#endregion

	#region [공통함수]
	/// <summary>
	/// Rebuild pipeline. A forced call discards the tab lists and cur_list and regroups them from
	/// mail_list. A non-forced call keeps the existing lists and only refreshes markers, buttons
	/// and rows. The order matters: the tab lists must exist before the button and marker checks,
	/// and cur_list must be set in MakeMoreMailObj before CheckMailBoxEmpty and SetMailObj read it.
	/// </summary>
	private void make_mail_list(bool is_force = false)
	{
		if (is_force == true)
			Reset_Tap();

		Devide_MailType();
		SetNewMailCategoryStatus();
		SetTakeAllButton();
		MakeNoticeMail();
		MakeMoreMailObj();
		CheckMailBoxEmpty();
		SetMailObj();
		TableReposition();
	}

	/// <summary>
	/// Clears each category list before dropping the dictionary. Because cur_list may alias one of
	/// them, cur_list is also set to null so that MakeMoreMailObj reselects it.
	/// </summary>
	private void Reset_Tap()
	{
		if (mail_tap_items == null)
			return;

		// Walks category values 0 to 3. Categories missing from the dictionary are skipped by
		// TryGetValue.
		for (int i = 0; i < 4; ++i)
		{
			List<MailInfo> list;
			if( mail_tap_items.TryGetValue( (eMailCategory)i, out list ) )
				list.Clear();
		}
		mail_tap_items.Clear();
		mail_tap_items = null;
		cur_list = null;
	}

	/// <summary>
	/// Groups mail_list into the PICK_TICKET, TEE and GIFT lists. Mails of any other category are
	/// left out of every tab. The NOTICE list is added separately by MakeNoticeMail.
	/// </summary>
	private void Devide_MailType()
	{
		// Keeps existing lists on non-forced rebuilds, so the tab lists are only regrouped after
		// Reset_Tap.
		if (mail_tap_items != null)
			return;

		mail_tap_items = new Dictionary<eMailCategory, List<MailInfo>>();
		List<MailInfo> pick_tap_list = new List<MailInfo>();
		List<MailInfo> tee_tap_list = new List<MailInfo>();
		List<MailInfo> gift_tap_list = new List<MailInfo>();

		for( int i = 0; i < mail_list.Count; ++i )
		{
			MailInfo info = mail_list[i];
			switch( (eMailCategory)info.mailCategory )
			{
			case eMailCategory.PICK_TICKET:
				pick_tap_list.Add( info );
				break;
			case eMailCategory.TEE:
				tee_tap_list.Add( info );
				break;
			case eMailCategory.GIFT:
				gift_tap_list.Add( info );
				break;
			}
		}

		mail_tap_items.Add( eMailCategory.PICK_TICKET, pick_tap_list );
		mail_tap_items.Add( eMailCategory.TEE, tee_tap_list );
		mail_tap_items.Add( eMailCategory.GIFT, gift_tap_list );
	}

	/// <summary>
	/// Shows the new-mail marker for each of the four categories when its list is non-empty, and
	/// hides it when the list is empty or absent.
	/// </summary>
	private void SetNewMailCategoryStatus()
	{
		// This runs before MakeNoticeMail in make_mail_list, so right after a forced rebuild the
		// NOTICE key is absent and its marker stays hidden until a later rebuild.
		for( int i = 0; i < 4; ++i )
		{
			eMailCategory cur_category = (eMailCategory)i;

			UISprite target_sprite = Sprite_CategoryNewMail[i];

			List<MailInfo> cur_list = null;
			if( mail_tap_items.TryGetValue( cur_category, out cur_list ) )
			{
				if( cur_list.Count > 0 )
					target_sprite.gameObject.SetActive( true );
				else
					target_sprite.gameObject.SetActive( false );
			}
			else target_sprite.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Shows the take-all button only on the TEE and GIFT tabs and switches it between an enabled
	/// style and a disabled style. It reads mail_tap_items directly, so Devide_MailType must
	/// already have run.
	/// </summary>
	private void SetTakeAllButton()
	{
		switch( selected_tap )
		{
		case eMailCategory.PICK_TICKET:
			Btn_GetAll.gameObject.SetActive(false);
			break;
		case eMailCategory.TEE:
			{
				Btn_GetAll.gameObject.SetActive(true);
				// TEE is enabled whenever the tab has any mail, regardless of item type.
				if( mail_tap_items[eMailCategory.TEE].Count > 0 )
				{
					Btn_GetAll.isEnabled = true;
					Btn_GetAll.normalSprite = "bt_01";

					Text_GetAll.effectStyle = UILabel.Effect.Shadow;
					Text_GetAll.effectDistance = new Vector2(0, -0.5f);
					Text_GetAll.color = Color.white;
				}
				else
				{
					Btn_GetAll.isEnabled = false;
					Btn_GetAll.normalSprite = "bt_04";

					Text_GetAll.effectStyle = UILabel.Effect.None;
					Text_GetAll.color = Color_TextGetAll;
				}
				break;
			}
		case eMailCategory.GIFT:
			{
				Btn_GetAll.gameObject.SetActive(true);
				// GIFT is enabled only if at least one non-null gift mail carries an item type
				// from the listed set. Example: a tab holding only CLOTHES mails leaves
				// has_enable_item false, and the button disabled.
				bool has_enable_item = false;
				for( int i = 0; i < mail_tap_items[eMailCategory.GIFT].Count; ++i )
				{
					MailInfo mail_info = mail_tap_items[eMailCategory.GIFT][i];
					if( mail_info == null )
						continue;

					eGlobal_ItemType targetItemType = NSUtils.GetItemTypeFromIndex( mail_info.itemIndex );
					if( targetItemType == eGlobal_ItemType.BUFF || targetItemType == eGlobal_ItemType.CASH ||
						targetItemType == eGlobal_ItemType.GOLD || targetItemType == eGlobal_ItemType.PLAY_TOKEN || 
						targetItemType == eGlobal_ItemType.ENCHANT_STONE || targetItemType == eGlobal_ItemType.CLOTHE_PACK)
					{
						has_enable_item = true;
						break;
					}
				}

				if( mail_tap_items[eMailCategory.GIFT].Count > 0 && has_enable_item == true )
				{
					Btn_GetAll.isEnabled = true;
					Btn_GetAll.normalSprite = "bt_01";

					Text_GetAll.effectStyle = UILabel.Effect.Shadow;
					Text_GetAll.effectDistance = new Vector2(0, -0.5f);
					Text_GetAll.color = Color.white;
				}
				else
				{
					Btn_GetAll.isEnabled = false;
					Btn_GetAll.normalSprite = "bt_04";

					Text_GetAll.effectStyle = UILabel.Effect.None;
					Text_GetAll.color = Color_TextGetAll;
				}
				break;
			}
		case eMailCategory.NOTICE:
			Btn_GetAll.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Builds the NOTICE tab once per dictionary. It skips notices already dismissed and notices
	/// whose id already appears in mail_list. Each remaining notice becomes a MailInfo inserted at
	/// the front of mail_list and added to the notice list.
	/// </summary>
	private void MakeNoticeMail()
	{
		if (mail_tap_items == null)
			return;

		// Returns on non-forced rebuilds so that the notice entries are not inserted into
		// mail_list a second time.
		if (mail_tap_items.ContainsKey(eMailCategory.NOTICE) == true)
			return;

		List<long> already_read_list = new List<long>();
		string cur_read_list = DataManager.GetData_String(KEY_ALREADY_READ_NOTICE, null);
		if (string.IsNullOrEmpty(cur_read_list) == false)
		{
			// Ids that fail to parse, or that parse to long.MaxValue, are ignored. Example: the
			// stored string "12,x,15" yields [12, 15].
			long idx = long.MaxValue;
			string[] read_split = cur_read_list.Split(',');
			foreach (string read_txt in read_split)
			{
				bool isSuccess = long.TryParse(read_txt, out idx);
				if (isSuccess == true && idx != long.MaxValue)
					already_read_list.Add(idx);
			}
		}

		List<MailInfo> notice_mail_list = new List<MailInfo>();
		foreach( NoticeInfo info in CommonDataCenter.m_NoticeList )
		{
			bool already_read = false;
			for (int i = 0; i < already_read_list.Count; ++i)
			{
				long notice_seq = already_read_list[i];
				if (info.seqNoticeID == notice_seq)
				{
					already_read = true;
					break;
				}
			}

			// Checking mail_list also skips notices that were inserted by an earlier build and are
			// still in the list.
			if (mail_list.Exists(x=>x.seqMailID == info.seqNoticeID) || already_read == true)
				continue;

			MailInfo mailTmpInfo = new MailInfo();
			mailTmpInfo.seqMailID = info.seqNoticeID;
			mailTmpInfo.mailType = 0;
			mailTmpInfo.expireTime = info.publishEndTime;

			// Inserting at index 0 keeps notices ahead of server mail in mail_list. Within the tab
			// they keep CommonDataCenter.m_NoticeList order.
			mail_list.Insert(0, mailTmpInfo);
			notice_mail_list.Add(mailTmpInfo);
		}

		mail_tap_items.Add(eMailCategory.NOTICE, notice_mail_list);
	}

	/// <summary>
	/// Picks cur_list for the selected tab if unset. On the NOTICE tab it instantiates only the
	/// rows the table lacks. Example: 5 notices and 3 existing rows create 2 rows. Rows are never
	/// destroyed here; SetMailObj hides the extras.
	/// </summary>
	private void MakeMoreMailObj()
	{
		if (cur_list == null)
			cur_list = mail_tap_items[selected_tap];

		if( selected_tap == eMailCategory.NOTICE )
		{
			List<Transform> trans_list = Table_Notice.GetChildList();
			int need_count = cur_list.Count - trans_list.Count;
			for(int i=0;i<need_count;i++)
			{
				MailBoxItem item = Instantiate(MailBox_Item) as MailBoxItem;
				item.transform.parent = Table_Notice.transform;
				item.transform.localScale = Vector3.one;
				item.InitItem();
			}
		}
	}

	private void CheckMailBoxEmpty()
	{
		// Requires cur_list to be set, which MakeMoreMailObj guarantees earlier in make_mail_list.
		int cnt = cur_list.Count;
		label_empty.gameObject.SetActive(cnt == 0);
		label_empty.text = Localization.Get("MAIL_BOX_EMPTY");
	}

	/// <summary>
	/// Notice rows are reused by position: row i shows cur_list[i] while i is within the list and
	/// is hidden otherwise. Other tabs hand cur_list to the wrap content, which lays out its own
	/// rows.
	/// </summary>
	private void SetMailObj()
	{
		if( selected_tap == eMailCategory.NOTICE )
		{
			List<Transform> trans_list = Table_Notice.GetChildList();
			for(int i=0;i<trans_list.Count;i++)
			{
				MailBoxItem item = trans_list[i].GetComponent<MailBoxItem>();

				if(i<cur_list.Count)
				{
					item.gameObject.SetActive(true);
					item.set_item(cur_list[i], i, this);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			WrapContent_MailBox.SetParent( this );
			WrapContent_MailBox.UpdateInfosList(cur_list);
		}

		// Refreshes the shared count after any removal, and the count includes locally inserted
		// notice entries.
		CommonDataCenter.mail_count = mail_list.Count;
	}
	#endregion

	#region [탭 버튼 리스트]
	/// <summary>
	/// Clicking the tab that is already selected only resets its scroll or table layout. Otherwise
	/// it swaps the button sprites, toggles between the notice table and the wrap list, and
	/// rebuilds without forcing, reusing the tab lists. If none have been built yet, it fetches
	/// from the server instead.
	/// </summary>
	private void OnBtn_Mail_Tap(eMailCategory sel_type)
	{
		if( selected_tap == sel_type )
		{
			if (sel_type == eMailCategory.NOTICE)
				TableReposition();
			else
				WrapContent_MailBox.mScroll.ResetPosition();

			return;
		}

		// The old tab's sprite must be reset before selected_tap changes, because the index comes
		// from the field.
		Tap_List[(int)selected_tap].normalSprite = "bt_04";
		selected_tap = sel_type;
		Tap_List[(int)selected_tap].normalSprite = "bt_01";

		if (sel_type == eMailCategory.NOTICE)
		{
			WrapContent_MailBox.gameObject.SetActive(false);
			Table_Notice.gameObject.SetActive(true);
		}
		else
		{
			WrapContent_MailBox.gameObject.SetActive(true);
			Table_Notice.gameObject.SetActive(false);
		}

		if (mail_tap_items == null)
		{
			// The forced rebuild in RECEIVE_MAILLIST then picks cur_list from the newly selected
			// tab.
			SEND_MAILLIST_PACKET();
		}
		else
		{
			cur_list = mail_tap_items[selected_tap];
			make_mail_list();
		}
	}

	public void OnBtn_PickTap()
	{		
		OnBtn_Mail_Tap(eMailCategory.PICK_TICKET);
	}

	public void OnBtn_TeeTap()
	{
		OnBtn_Mail_Tap(eMailCategory.TEE);
	}

	public void OnBtn_GiftTap()
	{
		OnBtn_Mail_Tap(eMailCategory.GIFT);
	}

	public void OnBtn_NoticeTap()
	{
		OnBtn_Mail_Tap(eMailCategory.NOTICE);
	}
	#endregion

	#region [메일 선물하기]
	/// <summary>
	/// The mail and the random box marker are stored in fields because TAKE_MAIL, which runs when
	/// the response arrives, has no other way to reach them. A second claim sent before the first
	/// reply overwrites both fields.
	/// </summary>
	public void SEND_TAKEMAIL_PACKET(MailInfo info, int is_randombox = 0)
	{
		get_mail_info = info;
		is_get_RandomBox = is_randombox;

		CS_TakeMailOne spacket = new CS_TakeMailOne();
		spacket.seqMailID = info.seqMailID;

		string json = LitJson.JsonMapper.ToPacketJson (spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + "MAIL/TakeMailOne.aspx", json, TAKE_MAIL, true);
	}

	/// <summary>
	/// Handles a single-claim reply. On success it plays the optional random box effect, applies
	/// the reward, removes the mail from mail_list and its tab list, reports achievements and sends
	/// a log. On success or server error it then rebuilds without forcing.
	/// </summary>
	private IEnumerator TAKE_MAIL(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_TakeMailOne spacket = LitJson.JsonMapper.ToPacketObject<SC_TakeMailOne> (www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if (spacket != null)
			{
				if( spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
				{
					PacketManager.Instance.ShowMemcachedErrorPopup();
					yield break;
				}

				if( spacket.error_info.error_code == eErrorCode.SUCCESS )
				{
					if (is_get_RandomBox > 0)
					{
						Popup_RandomBox.gameObject.SetActive(true);
						// Only the marker values 500 and 501 pick an effect object. Any other
						// positive value shows the popup without an effect.
						if (is_get_RandomBox == 500)
						{
							RandomBox_Ef[0].gameObject.SetActive(true);
						}
						else if (is_get_RandomBox == 501)
						{
							RandomBox_Ef[1].gameObject.SetActive(true);
						}

						// The reward is applied only after this wait. Off_RandomBox then hides the
						// popup and both effects one second later, three seconds after the reply.
						yield return new WaitForSeconds(2.0f);
						StartCoroutine(Off_RandomBox());
					}

					List<MailItemInfo> item_list = new List<MailItemInfo>();
					MailItemInfo item = new MailItemInfo();
					item.itemIndex = spacket.mailItem.itemIndex;
					item.itemQty = spacket.mailItem.itemQty;
					// The popup entry always uses mail type 1, whatever the server's mail type
					// was.
					item.mailType = 1;

					#region [로그]
					var nm_log = new FenretoLog.LOG_MAIL_MAILBOX();
					#endregion

					// Only mails of type 1 grant an item here. For other types the mail is still
					// removed and logged, but nothing is added.
					if (spacket.mailItem.mailType == 1)
					{
						var itemType = NSUtils.GetItemTypeFromIndex(spacket.mailItem.itemIndex);
						switch (itemType)
						{
							case eGlobal_ItemType.GOLD:
								{
									item_list.Add(item);
									Show_ReceiveAll_Popup(item_list);
									// Gold, cash and tee balances are raised locally by the
									// claimed quantity rather than refetched. Example: 300 gold
									// plus a 200 gold mail sets 500.
									int plus_gold = spacket.mailItem.itemQty + CommonDataCenter.GetGOLD();
									CommonDataCenter.SetGOLD(plus_gold);
									nm_log.GetGold = spacket.mailItem.itemQty;
									break;
								}
							case eGlobal_ItemType.CASH:
								{
									item_list.Add(item);
									Show_ReceiveAll_Popup(item_list);
									int plus_cash = spacket.mailItem.itemQty + CommonDataCenter.GetCASH();
									CommonDataCenter.SetCASH((short)plus_cash);
									nm_log.GetCash = spacket.mailItem.itemQty;
									break;
								}
							case eGlobal_ItemType.PLAY_TOKEN:
								{
									item_list.Add(item);
									Show_ReceiveAll_Popup(item_list);
									int plus_ball = spacket.mailItem.itemQty + CommonDataCenter.GetTEEPEG();
									CommonDataCenter.SetTEEPEG((short)plus_ball);
									nm_log.GetTee = spacket.mailItem.itemQty;
									break;
								}
						case eGlobal_ItemType.ENCHANT_STONE:
							{
								item_list.Add(item);
								Show_ReceiveAll_Popup(item_list);
								// Merges the stones into the inventory instance with the same item
								// sequence, or creates one when none exists, then adds the claimed
								// quantity to its remaining count.
								var tmpInstance = CommonDataCenter.m_Inventory.GetEnchantStone( spacket.mailItem.itemSeq );
								if( tmpInstance == null )
								{
									tmpInstance = new ItemInstance();
									tmpInstance.item_index = spacket.mailItem.itemIndex;
									tmpInstance.item_seq = spacket.mailItem.itemSeq;
								}

								tmpInstance.remain_count += spacket.mailItem.itemQty;

								CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(tmpInstance, true);
								nm_log.GetStoneLv1 = spacket.mailItem.itemQty;
								break;
							}
						default:
								{
									// Any other item type is refetched from the server by
									// SendGetPlayerInfo instead of being added locally, and its
									// locker category may get a new marker.
									SendGetPlayerInfo(spacket.mailItem.itemIndex,spacket.mailItem.itemSeq);
									SetNewIcon(spacket.mailItem.itemIndex);
									break;
								}
						}
						
						CommonTopMenuGlobal.UpdateTopMenu();
					}

					// Looks up the claimed mail by seqMailID and removes it from its category's
					// tab list and then from mail_list. The tab list is found through the mail's
					// own category, so that key must exist in mail_tap_items.
					for (int i = 0; i < mail_list.Count; ++i)
					{
						MailInfo info_ = mail_list[i];
						if (info_.seqMailID != get_mail_info.seqMailID)
							continue;

						eMailCategory targetCategory = (eMailCategory)get_mail_info.mailCategory;
						List<MailInfo> tap_list = mail_tap_items[targetCategory];
						for (int j = 0; j < tap_list.Count; ++j)
						{
							MailInfo temp_Info = tap_list[j];
							if (temp_Info.seqMailID == get_mail_info.seqMailID)
							{
								tap_list.RemoveAt(j);
								break;
							}
						}

						mail_list.RemoveAt(i);
						break;
					}

					AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);

					#region [로그]
					nm_log.Level = CommonDataCenter.m_userInfo.GetLevel();
					nm_log.Grade = CommonDataCenter.m_userInfo.GetGrade();
					nm_log.MailType = spacket.mailItem.mailType;
					nm_log.GetItemIDX = string.Format("{0}-{1}", spacket.mailItem.itemIndex, spacket.mailItem.itemQty);
					nm_log.MyTee = CommonDataCenter.GetTEEPEG();
					nm_log.MyGold = CommonDataCenter.GetGOLD();
					nm_log.MyCash = CommonDataCenter.GetCASH();
					nm_log.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
					nm_log.TopClear = CommonDataCenter.m_slog_TopClear;
					nm_log.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
					nm_log.RStageResult = CommonDataCenter.m_slog_RStageResult;
					nm_log.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
					FenretoLogManager.Instance.SendLog_MAIL_MAILBOX(nm_log);
					#endregion
				}
				else
				{
					PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue);
					PacketManager.Instance.SendErrorReport( spacket.error_info );
				}

				// Runs after errors as well, so the view always reflects the current lists. The
				// non-forced rebuild keeps cur_list aliased to the edited tab list.
				TableReposition();
				make_mail_list( false );
			}
			else PopupManager.ViewPopup1( Localization.Get("ERR_NETWORK_FAIL"), HideMailBox, PopupColorType.Blue );
		}
	}
	#endregion

	#region [메일 모두 선물하기]
	/// <summary>
	/// Claims every mail in the selected tab. The server receives the category as its byte value.
	/// </summary>
	public void OnBtn_TakeAll()
	{
		CS_TakeMailAll spacket = new CS_TakeMailAll();
		spacket.category = (byte)selected_tap;

		string json = LitJson.JsonMapper.ToPacketJson (spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse (GameServerInfo.ServerAddress + "/MAIL/TakeMailAll.aspx", json, TAKEAll_MAIL, true);
	}

	/// <summary>
	/// Handles the take-all reply in three passes. The first merges instance rewards (seq above 0)
	/// into the inventory. The second sums quantities per item index to update currencies, fill the
	/// popup and build the log text. The third removes the claimed mails from cur_list and
	/// mail_list.
	/// </summary>
	private IEnumerator TAKEAll_MAIL(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_TakeMailAll spacket = LitJson.JsonMapper.ToPacketObject<SC_TakeMailAll> (www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			// Unlike the other handlers, this one reads error_info without first checking whether
			// the parse returned null.
			if( spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if( spacket.error_info.error_code == eErrorCode.SUCCESS )
			{
				#region [로그]
				var nm_log = new FenretoLog.LOG_MAIL_MAILBOX();
				#endregion
				List<MailItemInfo> item_list = new List<MailItemInfo>();
				StringBuilder str_log = new StringBuilder();
				Dictionary<int, MailRewardSummaryInfo> rewardDict = new Dictionary<int, MailRewardSummaryInfo>();
				List<MailRewardInfo> itemRewardList = new List<MailRewardInfo>();
				// Groups rewards by item index. Example: rewards (index 3, qty 100) and (index 3,
				// qty 50) produce one summary with sum_of_qty 150, shown as a single popup row.
				for (int i = 0; i < spacket.rewards.Count; ++i)
				{
					MailRewardInfo rewardInfo = spacket.rewards[i];
					if( rewardInfo.seq > 0 )
						itemRewardList.Add( rewardInfo );

					MailRewardSummaryInfo summaryInfo = null;
					if( rewardDict.TryGetValue( rewardInfo.index, out summaryInfo ) == false )
					{
						summaryInfo = new MailRewardSummaryInfo();
						summaryInfo.item_index = rewardInfo.index;
						rewardDict.Add( rewardInfo.index, summaryInfo );
					}
					summaryInfo.sum_of_qty += rewardInfo.qty;
				}

				// EnchantStone 설정
				for (int i = 0; i < itemRewardList.Count; ++i)
				{
					MailRewardInfo rewardInfo = itemRewardList[i];

					eGlobal_ItemType rewardItemType = NSUtils.GetItemTypeFromIndex(rewardInfo.index);
					if( rewardItemType == eGlobal_ItemType.ENCHANT_STONE )
					{
						var tmpInstance = CommonDataCenter.m_Inventory.GetEnchantStone(rewardInfo.seq);
						if (tmpInstance == null)
						{
							tmpInstance = new ItemInstance();
							tmpInstance.item_index = rewardInfo.index;
							tmpInstance.item_seq = rewardInfo.seq;
						}
						tmpInstance.remain_count += rewardInfo.qty;
						CommonDataCenter.m_Inventory.AddEnchantStoneFromInstance(tmpInstance, true);
					}
					else if( rewardItemType == eGlobal_ItemType.CLOTHE_PACK )
					{
						var inven = CommonDataCenter.m_Inventory.GetClothesPackItem(rewardInfo.seq);
						ItemInstance packInst = null;
						if (inven != null && inven.instance != null)
						{
							packInst = inven.instance;
						}
						else
						{
							packInst = new ItemInstance();
							packInst.item_index = rewardInfo.index;
							packInst.item_seq = rewardInfo.seq;
						}
						packInst.remain_count += rewardInfo.qty;
						CommonDataCenter.m_Inventory.AddClothesPackItemFromInstance(packInst, true);
					}
					else if (rewardItemType == eGlobal_ItemType.BUFF)
					{
						var inven = CommonDataCenter.m_Inventory.GetBuffItem(rewardInfo.index);
						ItemInstance buff_Inst = null;
						if (inven != null && inven.instance != null)
						{
							buff_Inst = inven.instance;
						}
						else
						{
							buff_Inst = new ItemInstance();
							buff_Inst.item_index = rewardInfo.index;
							buff_Inst.item_seq = rewardInfo.seq;
						}
						buff_Inst.remain_count += rewardInfo.qty;
						CommonDataCenter.m_Inventory.AddBuffItemFromInstance(buff_Inst, true);
					}
				}

				ICollection<MailRewardSummaryInfo> rewards = rewardDict.Values;
				foreach (MailRewardSummaryInfo reward_info in rewards)
				{
					// Each entry after the first gets a leading comma, and AppendLine adds a
					// newline after every entry. Example: "3-150" newline ",7-2" newline.
					if( str_log.Length != 0 )
						str_log.Append( "," );

					eGlobal_ItemType rewardItemType = NSUtils.GetItemTypeFromIndex(reward_info.item_index);

					MailItemInfo item = new MailItemInfo();
					item.itemIndex = reward_info.item_index;
					item.itemQty = reward_info.sum_of_qty;
					item.mailType = 1;

					// Only the currency types change balances in this pass. Buff, stone and
					// clothes pack items were already added to the inventory in the pass above.
					switch( rewardItemType )
					{
					case eGlobal_ItemType.PLAY_TOKEN:
						short cur_tee = CommonDataCenter.GetTEEPEG();
						CommonDataCenter.SetTEEPEG( (short)(cur_tee + reward_info.sum_of_qty ) );

						#region [로그]
						nm_log.GetTee = reward_info.sum_of_qty;
						#endregion
						break;
					case eGlobal_ItemType.GOLD:
						int cur_gold = CommonDataCenter.GetGOLD();
						CommonDataCenter.SetGOLD( cur_gold + reward_info.sum_of_qty );

						#region [로그]
						nm_log.GetGold = reward_info.sum_of_qty;
						#endregion
						break;
					case eGlobal_ItemType.CASH:
						short cur_cash = CommonDataCenter.GetCASH();
						CommonDataCenter.SetCASH( (short)( cur_cash + reward_info.sum_of_qty ) );

						#region [로그]
						nm_log.GetCash = reward_info.sum_of_qty;
						#endregion
						break;
					case eGlobal_ItemType.BUFF:
						var buff_info = Global_BuffItemTable.GetBuffItemInfo ( reward_info.item_index );
						if (buff_info == null)
							break;
						break;
					case eGlobal_ItemType.ENCHANT_STONE:
						nm_log.GetStoneLv1 = reward_info.sum_of_qty;
						break;
					case eGlobal_ItemType.CLOTHE_PACK:
						break;
					}

					item_list.Add( item );
					str_log.AppendLine( string.Format( "{0}-{1}", reward_info.item_index, reward_info.sum_of_qty ) );
				}
				CommonTopMenuGlobal.UpdateTopMenu();
				Show_ReceiveAll_Popup(item_list);

				// Indexes are pushed in ascending order and popped in descending order, so each
				// RemoveAt leaves the remaining indexes valid. Example: targets 1 and 4 are
				// removed as 4, then 1.
				Stack<int> del_target = new Stack<int>();
				for( int i = 0; i < cur_list.Count; ++i )
				{
					MailInfo info = cur_list[i];
					eGlobal_ItemType targetItemType = NSUtils.GetItemTypeFromIndex( info.itemIndex );
					// A mail is removed only if its item type is one the take-all accepts and the
					// server's reward list contains its seqMailID. Other mails stay in the tab.
					if( Check_TakeAll_Remove( targetItemType ) == false )
						continue;

					int reward_idx = spacket.rewards.FindIndex( x=>x.seqMailID == info.seqMailID );
					if( reward_idx >= 0 )
					{
						int mail_idx = mail_list.FindIndex( x=> x.seqMailID == info.seqMailID );
						if( mail_idx >= 0 )
						{
							mail_list.RemoveAt(mail_idx);
						}
						del_target.Push(i);
					}
				}

				int del_target_count = del_target.Count;
				for( int i = 0; i < del_target_count; ++i )
				{
					int del_idx = del_target.Pop();
					cur_list.RemoveAt(del_idx);
				}

				AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);

				#region [로그]
				nm_log.Level = CommonDataCenter.m_userInfo.GetLevel();
				nm_log.Grade = CommonDataCenter.m_userInfo.GetGrade();
				nm_log.MailType = 1;
				nm_log.GetItemIDX = str_log.ToString();
				nm_log.MyTee = CommonDataCenter.GetTEEPEG();
				nm_log.MyGold = CommonDataCenter.GetGOLD();
				nm_log.MyCash = CommonDataCenter.GetCASH();
				nm_log.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
				nm_log.TopClear = CommonDataCenter.m_slog_TopClear;
				nm_log.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
				nm_log.RStageResult = CommonDataCenter.m_slog_RStageResult;
				nm_log.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
				FenretoLogManager.Instance.SendLog_MAIL_MAILBOX(nm_log);
				#endregion
			}
			else
			{
				PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Blue);
				PacketManager.Instance.SendErrorReport( spacket.error_info );
			}
			TableReposition();
			make_mail_list( false );
		}
	}

	/// <summary>
	/// Item types that a take-all reply may clear from the tab. This is a wider set than the one
	/// SetTakeAllButton uses to enable the GIFT button.
	/// </summary>
	private bool Check_TakeAll_Remove( eGlobal_ItemType type )
	{
		return type == eGlobal_ItemType.GOLD ||
				type == eGlobal_ItemType.CASH ||
				type == eGlobal_ItemType.PLAY_TOKEN ||
				type == eGlobal_ItemType.BUFF ||
				type == eGlobal_ItemType.ENCHANT_STONE ||
				type == eGlobal_ItemType.CLOTHE_PACK ||
				type == eGlobal_ItemType.BUFF;
	}
	#endregion

	#region [아이템]
	/// <summary>
	/// Saves the item sequence for ShowCardPackResult and then asks the server for the refreshed
	/// item list of the claimed type. It then classifies get_mail_info.itemIndex: card packs from 0
	/// to 149 send a lottery log, other card packs refresh clothes packs and show a notice popup,
	/// and all other items open the reward detail popup.
	/// </summary>
	private void SendGetPlayerInfo(int item_index, long item_seq = 0, int totalPlayCnt= 0)
	{
		this.item_seq = item_seq;

		eGlobal_ItemType type = NSUtils.GetItemTypeFromIndex(item_index);
		switch (type)
		{
		case eGlobal_ItemType.CLOTHES_DRAW:
			CommonDataCenter.SendPKGetUserClothesDrawItemList();
			break;
		case eGlobal_ItemType.CLOTHE_PACK:
			CommonDataCenter.SendPKGetUserClothesPackItemList();
			break;
		case eGlobal_ItemType.BEAUTY:
			CommonDataCenter.SendPKGetUserBeautyItemList();
			break;
		case eGlobal_ItemType.CLOTHES:
			// Only clothes from mails with item index 0 to 149 pass ShowCardPackResult as the
			// callback to run when the list arrives.
			if (0 <= get_mail_info.itemIndex && get_mail_info.itemIndex < 150)
			{
				CommonDataCenter.SendPKGetUserClothesItemList(ShowCardPackResult);
			}
			else
			{
				CommonDataCenter.SendPKGetUserClothesItemList(null);
			}
			break;			
		case eGlobal_ItemType.BUFF:
			CommonDataCenter.SendPKGetUserBuffItemList();
			break;
		case eGlobal_ItemType.BALL:
			CommonDataCenter.SendPKGetUserBallItemList();
			break;
		// Club bags trigger no refetch.
		case eGlobal_ItemType.CLUB_BAG:
			break;
		case eGlobal_ItemType.BASE_CLUB:
			CommonDataCenter.SendPKGetUserBaseClubItemList();
			break;
		case eGlobal_ItemType.CLUB_SKIN:
			CommonDataCenter.SendPKGetUserClubSkinItemList();
			break;
		}

		IndexSystem.eIndexType eType = IndexSystem.GetType(get_mail_info.itemIndex);
		switch (eType)
		{
			case IndexSystem.eIndexType.ITEM_CARD_PACK:
				{
					//cardpack옷일 경우.
					if (0 <= get_mail_info.itemIndex && get_mail_info.itemIndex < 150)
					{
	                    #region 로스 로그 보내기
	                    var nm_log = new FenretoLog.LOG_ITEM_ITEMLOTTERY();
	                    #endregion
						
						int CurrGold = CommonDataCenter.GetGOLD();
						short CurrCash = CommonDataCenter.GetCASH();
						
						nm_log.Level = CommonDataCenter.m_userInfo.GetLevel();
						nm_log.Grade = CommonDataCenter.m_userInfo.GetGrade();
						nm_log.GetItemIDX = item_index.ToString();
						nm_log.UseItem = get_mail_info.itemIndex;
						nm_log.UseGold = 0;
						nm_log.UseCash = 0;
						nm_log.MyGold = CommonDataCenter.GetGOLD();
						nm_log.MyCash = CommonDataCenter.GetCASH();
						nm_log.TotalPlayCnt = totalPlayCnt;
						nm_log.TopClear = CommonDataCenter.m_slog_TopClear;
						nm_log.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
						nm_log.RStageResult = CommonDataCenter.m_slog_RStageResult;
						// This overwrites TotalPlayCnt set a few lines above with the shared play
						// count.
						nm_log.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
						FenretoLogManager.Instance.SendLog_ITEM_ITEMLOTTERY(nm_log);
						
						break;
						
					}
					else
					{
						CommonDataCenter.SendPKGetUserClothesPackItemList();

						var str = Localization.Get( "MAIL_BOX_GET_CARDPACK" );

						PopupManager.ViewPopup1( str, null, PopupColorType.Blue );
						break;
					}
				}

			default:
				{
					ShowItemPopup(item_index);
					break;
				}
		}
	}

	/// <summary>
	/// For clothes, base club, ball and club skin items, it shows the new-locker marker on the main
	/// and stage panels when they are loaded and sets the matching persisted flag. DataManager.Save
	/// runs for every item type.
	/// </summary>
	private void SetNewIcon(int item_index)
	{
		//new마크 설정
		eGlobal_ItemType type = NSUtils.GetItemTypeFromIndex(item_index);
		switch (type)
		{
			case eGlobal_ItemType.CLOTHES:
			case eGlobal_ItemType.BASE_CLUB:
			case eGlobal_ItemType.BALL:
			case eGlobal_ItemType.CLUB_SKIN:
			{
				UIPanel temp_panel;
				temp_panel = PanelManager.GetPanel( "Main_Main" );
				if (temp_panel != null)
				{
					Panel_MainGlobal main = temp_panel.GetComponent<Panel_MainGlobal>();
					if (main != null)
					{
						main.ShowNewLockerIcon(true, type);
					}
				}

				temp_panel = PanelManager.GetPanel("Panel_StageGlobal_Main");
				if (temp_panel != null)
				{
					StageGlobal_Main main = temp_panel.GetComponent<StageGlobal_Main>();
					if (main != null)
					{
						main.ShowNewLockerIcon(true, type);
					}
				}

				if (type == eGlobal_ItemType.BALL)
				{
					DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BALL, 1);
				}
				else if (type == eGlobal_ItemType.BASE_CLUB)
				{
					DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_BASE_CLUB , 1);
				}
				else if (type == eGlobal_ItemType.CLUB_SKIN)
				{
					DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_EQUIP_CLUB_SKIN, 1);
				}
				else if (type == eGlobal_ItemType.CLOTHES)
				{
					DataManager.PutData_Byte(Panel_MainLockerRoom.KEY_NEW_COSTUME, 1);
				}

				break;
			}
			default:
			break;
		}
		DataManager.Save();
	}

	/// <summary>
	/// Places the reward detail popup ten depth levels above this panel so that it draws on top,
	/// then opens it for the item.
	/// </summary>
	private void ShowItemPopup(int item_index)
	{
		UIPanel detail_popup = PanelManager.GetPanel("Popup_RewardDetail");
		if (detail_popup != null)
		{
			UIPanel panel = gameObject.GetComponent<UIPanel>();
			if (panel != null)
			{
				detail_popup.depth = panel.depth + 10;
			}

			Popup_RewardDetail popup = detail_popup.GetComponent<Popup_RewardDetail>();
			if (popup != null)
			{
				popup.InitPopup(item_index, 1, false);
				popup.Show();
			}
		}
	}

	/// <summary>
	/// Called after the clothes list refresh. It returns quietly if no clothes item has the saved
	/// item_seq. Otherwise it shows the card pack result with a grade taken from the mail's item
	/// index, and sends a chat notice when the item's grade_cd is 2 or higher.
	/// </summary>
	private void ShowCardPackResult()
	{
		var itemInfo = CommonDataCenter.m_Inventory.GetClothesItem(item_seq);
		if(itemInfo == null)
			return;

		UIPanel card_pop = PanelManager.GetPanel("Popup_CardPackResult");
		if (card_pop != null)
		{
			Popup_CardPackResult popup = card_pop.GetComponent<Popup_CardPackResult>();
			if (popup != null)
			{
				int index = get_mail_info.itemIndex;
				int grade = NSUtils.GetCardPackGrade(index);
				popup.InitCardPack(itemInfo.instance, grade);
			}
		}

		if (itemInfo.info.grade_cd >= 2)
		{
			ChatConnector.Instance.SendCS_UserNotify_Item(eNotifyType.ITEM_GAIN_REWARD, (eClothesGrade)itemInfo.info.grade_cd, itemInfo.info.item_name, 0, string.Empty, 0, 0, 9999);
		}
	}
	#endregion

	#region [일괄 수락]
	/// <summary>
	/// Rewinds the popup tweens like OnEnable does, loads the rows and resets the scroll before
	/// activation, so the popup opens at the top with fresh contents.
	/// </summary>
	void Show_ReceiveAll_Popup(List<MailItemInfo> item_list)
	{
		receive_isExit = false;

		Popup_ReceiveAll.GetComponent<TweenScale>().PlayForward();
		Popup_ReceiveAll.GetComponent<TweenAlpha>().PlayForward();
		Popup_ReceiveAll.GetComponent<TweenScale>().enabled = true;
		Popup_ReceiveAll.GetComponent<TweenAlpha>().enabled = true;

		Popup_ReceiveAll.GetComponent<TweenScale>().ResetToBeginning();
		Popup_ReceiveAll.GetComponent<TweenAlpha>().ResetToBeginning();

		WrapContent_MailAll.UpdateInfosList(item_list);
		WrapContent_MailAll.mScroll.ResetPosition();
		Popup_ReceiveAll.gameObject.SetActive(true);
	}

	IEnumerator Off_RandomBox()
	{
		yield return new WaitForSeconds(1f);
		is_get_RandomBox = 0;
		Popup_RandomBox.gameObject.SetActive(false);
		RandomBox_Ef[0].gameObject.SetActive(false);
		RandomBox_Ef[1].gameObject.SetActive(false);
	}

	/// <summary>
	/// Dismisses a notice. It appends the id to the stored read list ("" becomes "7", "7" becomes
	/// "7,9") and saves it, removes the notice from CommonDataCenter.m_NoticeList, and removes the
	/// entry from the NOTICE tab and mail_list. It then redraws without a full rebuild. An id not
	/// present in mail_list only triggers the redraw.
	/// </summary>
	public void REMOVE_NOTICE_MAIL(long mail_idx)
	{
		for( int i = 0; i < mail_list.Count; ++i )
		{
			MailInfo info = mail_list[i];
			if( info.seqMailID == mail_idx )
			{
				for( int j = 0; j < CommonDataCenter.m_NoticeList.Count; ++j )
				{
					NoticeInfo temp_info = CommonDataCenter.m_NoticeList[j];
					if( temp_info.seqNoticeID == info.seqMailID )
					{
						string go_read_list = DataManager.GetData_String(KEY_ALREADY_READ_NOTICE, null);

						string push_str = string.Empty;
						if (string.IsNullOrEmpty(go_read_list) == true)
							push_str = temp_info.seqNoticeID.ToString();
						else
							push_str = string.Format("{0},{1}", go_read_list, temp_info.seqNoticeID.ToString());

						DataManager.PutData_String(KEY_ALREADY_READ_NOTICE, push_str);
						DataManager.Save();

						CommonDataCenter.m_NoticeList.RemoveAt(j);
						break;
					}
				}

				List<MailInfo> notice_tap;
				if( mail_tap_items != null && mail_tap_items.TryGetValue( eMailCategory.NOTICE, out notice_tap ) )
					notice_tap.Remove( info );

				mail_list.RemoveAt(i);
				break;
			}
		}

		// Redraws rows from the existing cur_list. The empty label and tab markers are not updated
		// until the next make_mail_list call.
		SetMailObj();
		TableReposition();
	}

	/// <summary>
	/// Starts the closing animation. When CommonDataCenter.IsNeedToShowMailbox is set, it first
	/// shows the event notification once and clears the flag.
	/// </summary>
	public void OnBtn_Close()
	{
		SoundManager.PlayEffectSound( eEffectSound.BASIC_BUTTON );

		if (CommonDataCenter.IsNeedToShowMailbox == true)
		{
			Manager_EventNotify.Instance.Show_Noti();
			CommonDataCenter.IsNeedToShowMailbox = false;
		}
		isExit = true;
		gameObject.GetComponent<TweenScale>().PlayReverse();
		gameObject.GetComponent<TweenAlpha>().PlayReverse();
	}

	public void OnBtn_ReceiveAllClose()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		receive_isExit = true;
		Popup_ReceiveAll.GetComponent<TweenScale>().PlayReverse();
		Popup_ReceiveAll.GetComponent<TweenAlpha>().PlayReverse();
	}

	/// <summary>
	/// Deactivates the panel only when a close is pending, so the same handler is harmless at the
	/// end of the opening animation.
	/// </summary>
	public void FinishTweenScale()
	{
		if (isExit)
		{
			gameObject.SetActive(false);
			isExit = false;
		}
	}

	/// <summary>
	/// Same pending-flag check as FinishTweenScale, applied to the receive-all popup.
	/// </summary>
	public void Receive_FinishTweenScale()
	{
		if (receive_isExit)
		{
			Popup_ReceiveAll.SetActive(false);
			receive_isExit = false;
		}
	}
	#endregion

	#region [메일 추가]
	/// <summary>
	/// Asks the server to add a test mail with a fixed item index and quantity. Random.Range with
	/// integer bounds gives a mailType of 0, 1 or 2.
	/// </summary>
	public void SEND_MAILADD_PACKET()
	{
		CS_Test_Mail_Add spacket = new CS_Test_Mail_Add();
		
		spacket.mailType = (short)UnityEngine.Random.Range(0, 3);
		spacket.itemIndex = 11;
		spacket.itemQty = 10;

		string json = LitJson.JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		PacketManager.Instance.SendMsgAndWaitResponse( GameServerInfo.ServerAddress + "MAIL/AddMailOne.aspx", json, SEND_MAIL, true );
	}

	private IEnumerator SEND_MAIL(WWW www)
	{
		yield return www;

		if (www.error == null)
		{
			SC_Test_Mail_Add spacket = LitJson.JsonMapper.ToPacketObject<SC_Test_Mail_Add>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			if( spacket.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR )
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if( spacket.error_info.error_code == eErrorCode.SUCCESS )
			{
				// On success it refetches the whole list, which forces a full rebuild including
				// the new mail.
				SEND_MAILLIST_PACKET();
				yield break;
			}
			else PacketManager.Instance.SendErrorReport( spacket.error_info );
		}
	}
	#endregion
}
