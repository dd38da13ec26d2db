/*
 * Shows the club skins as a carousel, with the selected skin in the centre and up to three blurred
 * cards on each side, and sends the obtain, buy and equip requests for that skin. Awake copies the
 * skin table into List_AllClubSkinInfo and fills the side-card layout tables, and it must run
 * before ShowPopup or any navigation. The left/right buttons, card clicks and tutorial entry all
 * set targetSkinIndex and call RefreshPopup. RefreshPopup reuses the cards in Dict_ClubSkinCard
 * and sets the labels and the OK button from the centre card's flags. OnButton_OK picks a server
 * request, and each response updates CommonDataCenter and calls RefreshPopup again; after an
 * obtain or buy, DelayEquipablePopup offers to equip the skin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Shared;
using LitJson;

public class Panel_ClubSkinChange : MonoBehaviour
{
    /// <summary>
    /// The tutorial-done flag key contains the player's game nickname, so each nickname on the
    /// device keeps its own flag. The key is rebuilt on every read, so CommonDataCenter.m_userInfo
    /// must be set before ShowPopup runs.
    /// </summary>
    private static string KEY_CLUB_SKIN_TUTORIAL
    {
        get { return string.Format("KEY_COMPLETE_CLUB_SKIN_TUTORIAL_{0}", CommonDataCenter.m_userInfo.gameNick); }
    }

    public UILabel Label_SkinDescription;
    public UILabel Label_InUse;
    public UILabel Label_HoldCount;
    public UIButton Button_Cancel;
    public UISprite Sprite_OKTrophy;
    public UILabel Label_OKButton;
    public UIButton Button_OK;
    public UIButton Button_MoreInfo;
   
    public GameObject Prefab_ClubSkinCard;
	/// <summary>
	/// Called with targetSkinIndex after the server confirms an equip. When it is null, nothing
	/// outside the panel is told.
	/// </summary>
	public Action<int> Action_OnChangedClubSkin = null;

	public GameObject GameObject_NoUseSkinCardParent;
	public GameObject GameObject_SkinCardParent;

    public UILabel Label_ReqStarCount;
    public UILabel Label_AcqStarCount;
    public UILabel Label_AcqGearScore;
    public UISprite Sprite_AcqCheckbox;
    public UISprite Sprite_UseCheckbox;

	/// <summary>
	/// Holds every table entry, in the order the table dictionary lists its keys. Entry 0 and the
	/// last entry are the wrap targets for navigation and side cards, and Count is the total shown
	/// in the hold-count label. Both need at least one entry.
	/// </summary>
	private List<Global_ClubSkinItemInfo> List_AllClubSkinInfo = null;

    /// <summary>
    /// Holds cards created on first use, keyed by skin item_index. Cards are reused across
    /// refreshes and are never removed here, so at most one card exists per skin.
    /// </summary>
    public Dictionary<int, ClubSkinCard> Dict_ClubSkinCard = new Dictionary<int, ClubSkinCard>();

	/// <summary>
	/// Holds the item_index of the centred skin, or -1 until ShowPopup sets it. A value that
	/// matches no entry in List_AllClubSkinInfo makes RefreshPopup return after placing the side
	/// cards, without touching labels or buttons.
	/// </summary>
	private int targetSkinIndex = -1;

    /// <summary>
    /// Slot i is the i-th card away from the centre on that side, with slot 0 the nearest. Awake
    /// adds exactly COUNT_SIDE_CARD entries to each of these lists, and the refresh loops index
    /// them up to that count.
    /// </summary>
    private List<Vector3> List_LeftCardPosition = new List<Vector3>();
    private List<Vector3> List_RightCardPosition = new List<Vector3>();

    private List<Vector3> List_LeftCardScale = new List<Vector3>();
    private List<Vector3> List_RightCardScale = new List<Vector3>();

	/// <summary>
	/// Sets the number of cards on each side. RefreshPopup also uses it to lift the centre card's
	/// panel depth above every side card.
	/// </summary>
	private readonly int COUNT_SIDE_CARD = 3;
    private readonly string KEY_TRANSPARENT_CLUB_SKIN_CHANGE = "KEY_TRANSPARENT_CLUB_SKIN_CHANGE";
    /// <summary>
    /// When a price and currency icon are shown, the OK label moves 10 units right to make room for
    /// the icon. The equip position puts it back in the centre.
    /// </summary>
    private readonly Vector3 POS_OK_LABEL_BUY_CLUB_SKIN = new Vector3(10.0f, 0.0f, 0.0f);
    private readonly Vector3 POS_OK_LABEL_EQUIP_CLUB_SKIN = new Vector3(0.0f, 0.0f, 0.0f);

    private readonly Color COLOR_SKIN_DESC_LIGHT = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    /// <summary>
    /// The dark colours keep the same RGB at alpha 125/255 (about 0.49), which dims a requirement
    /// the player has not met.
    /// </summary>
    private readonly Color COLOR_SKIN_DESC_DARK = new Color(1.0f, 1.0f, 1.0f, 125.0f / 255.0f);
    private readonly Color COLOR_IN_USE_LIGHT = new Color(255.0f / 255.0f, 243.0f / 255.0f, 0.0f, 1.0f);
    private readonly Color COLOR_IN_USE_DARK = new Color(255.0f / 255.0f, 243.0f / 255.0f, 0.0f, 125.0f / 255.0f);

    private readonly string SPRITE_NAME_CHECKBOX_ON = "ob_72";
    private readonly string SPRITE_NAME_CHECKBOX_OFF = "ob_73";

	/// <summary>
	/// The skin list must be filled before RefreshSkinCount, because that method divides the owned
	/// count by List_AllClubSkinInfo.Count.
	/// </summary>
	void Awake()
	{

        if (List_AllClubSkinInfo == null)
        {
            List_AllClubSkinInfo = new List<Global_ClubSkinItemInfo>();
        }
        else
        {
            List_AllClubSkinInfo.Clear();
        }
        // Copying the keys first lets the loop index them by position. Clearing an existing list
        // stops entries from being added twice if this code runs again.
        Dictionary<int, Global_ClubSkinItemInfo> dic = Global_ClubSkinItemTable.GetAllInfos();
        List<int> keyList = new List<int>(dic.Keys);
        for (int i = 0; i < keyList.Count; ++i)
        {
            int key = keyList[i];
            Global_ClubSkinItemInfo info = dic[key];
            List_AllClubSkinInfo.Add(info);
        }
        RefreshSkinCount();

        // Each left slot steps further out in x (-100.5, -181.5, -255) and shrinks its scale by
        // 0.1. The right slots mirror these x values, and all slots share y 76.5 with the centre
        // card.
        List_LeftCardPosition.Add(new Vector3(-100.5f, 76.5f, 0.0f));
        List_LeftCardScale.Add(new Vector3(0.85f, 0.85f, 0.0f));

        List_LeftCardPosition.Add(new Vector3(-181.5f, 76.5f, 0.0f));
        List_LeftCardScale.Add(new Vector3(0.75f, 0.75f, 0.0f));

        List_LeftCardPosition.Add(new Vector3(-255.0f, 76.5f, 0.0f));
        List_LeftCardScale.Add(new Vector3(0.65f, 0.65f, 0.0f));


        List_RightCardPosition.Add(new Vector3(100.5f, 76.5f, 0.0f));
        List_RightCardScale.Add(new Vector3(0.85f, 0.85f, 0.0f));

        List_RightCardPosition.Add(new Vector3(181.5f, 76.5f, 0.0f));
        List_RightCardScale.Add(new Vector3(0.75f, 0.75f, 0.0f));

        List_RightCardPosition.Add(new Vector3(255.0f, 76.5f, 0.0f));
        List_RightCardScale.Add(new Vector3(0.65f, 0.65f, 0.0f));
	}

    /// <summary>
    /// Passes the number of owned club skin sequences and the table size to the localized format.
    /// For example, 3 owned skins and 12 table entries pass 3 and 12.
    /// </summary>
    private void RefreshSkinCount()
    {
        int cur = CommonDataCenter.m_Inventory.GetPlayerClubSkins().Count;

        Label_HoldCount.text = string.Format(Localization.Get("LOCKER_DESC_POPUP_HOLD_CLUB_SKIN"),
            cur, List_AllClubSkinInfo.Count);
    }

    /// <summary>
    /// Returns null when no prefab is assigned. When the table has no info for index, the card is
    /// still created and named, but it gets no data and no click handler.
    /// </summary>
    GameObject CreateNewClubSkinCard_Base(int index)
    {
        GameObject newCard = null;
        if (Prefab_ClubSkinCard != null)
        {
            newCard = GameObject.Instantiate(Prefab_ClubSkinCard) as GameObject;

            ClubSkinCard refCard = newCard.GetComponent<ClubSkinCard>();

            Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(index);
            if (info != null)
            {
                refCard.SetInfo(info,true);

                // NGUI finds OnButton_ClubSkinCard by its string name, so renaming that method
                // silently cuts the click link. parameters[0] passes this card as that method's
                // only argument.
                EventDelegate ed = new EventDelegate(this, "OnButton_ClubSkinCard");
                ed.parameters[0] = new EventDelegate.Parameter(refCard, "ClubSkinCard");
     
                refCard.SetOnButtonAction(ed);
            }


            newCard.name = string.Format("ClubSkinCard_{0}", index);
        }

        return newCard;
    }

    /// <summary>
    /// The new card is parked hidden under the unused holder with a reset transform, and callers
    /// then move it into a slot. Dictionary.Add throws on a duplicate key, so every caller calls
    /// this only after TryGetValue has failed.
    /// </summary>
    ClubSkinCard CreateNewClubSkinCard(int index)
    {
        ClubSkinCard retCard = null;
        GameObject newCard = this.CreateNewClubSkinCard_Base(index);
        if (newCard != null)
        {
            newCard.transform.parent = this.GameObject_NoUseSkinCardParent.transform;
            newCard.transform.localPosition = Vector3.zero;
            newCard.transform.localScale = Vector3.one;

            retCard = newCard.GetComponent<ClubSkinCard>();

            // Registering the card here is what lets InitAllCachedClubCard park it again on the
            // next refresh.
            Dict_ClubSkinCard.Add(index, retCard);

            newCard.SetActive(false);
        }


        return retCard;
    }

	/// <summary>
	/// Every refresh starts by hiding all cached cards, so only the skins picked for this layout
	/// become visible. RefreshState brings each cached card up to date with inventory changes, such
	/// as a skin just bought.
	/// </summary>
	void InitAllCachedClubCard()
	{
        // Key만 나중에 변경하지 않으면 문제없다!
        List<int> keyList = new List<int>(Dict_ClubSkinCard.Keys);
		for (int i = 0; i < keyList.Count; ++i)
		{
            int key = keyList[i];
            ClubSkinCard refSkinCard = Dict_ClubSkinCard[key];

            refSkinCard.RefreshState();

            refSkinCard.gameObject.transform.parent = this.GameObject_NoUseSkinCardParent.transform;
			refSkinCard.gameObject.SetActive(false);
		}
	}

    /// <summary>
    /// Walks back from the target one index at a time, jumping to the last list entry's item_index
    /// when GetInfo returns null. For example, with indexes 1 to 5 and target 2, the walk gives 1,
    /// then 0 fails and becomes 5, then 4.
    /// </summary>
    void RefreshLeftClubCard(int mainCardDepth)
    {
        int currIndex = this.targetSkinIndex;

        List<int> List_LeftSkinIndex = new List<int>();
        for (int i = 0; i < COUNT_SIDE_CARD; ++i)
        {
            currIndex = currIndex - 1;

            Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(currIndex);
            if (info == null)
            {
                // After the jump, the next step counts down from the last entry, so the wrap
                // continues normally.
                currIndex = List_AllClubSkinInfo[List_AllClubSkinInfo.Count - 1].item_index;
            }

            List_LeftSkinIndex.Add(currIndex);
        }

        // Places cards from the far slot to the near one. If a small table picks the same skin
        // twice, the later, nearer placement wins, because both picks are the same cached card.
        for (int i = List_LeftSkinIndex.Count - 1; i >= 0; --i)
        {
            int index = List_LeftSkinIndex[i];

            ClubSkinCard targetSkinCard = null;
            if (!Dict_ClubSkinCard.TryGetValue(index, out targetSkinCard))
            {
                targetSkinCard = CreateNewClubSkinCard(index);
            }

            targetSkinCard.SetBlur(true);
            // Panel depth falls with distance from the centre: a centre depth of 19 gives 18, 17
            // and 16. The right side uses the same depths.
            targetSkinCard.SetPanelDepth( mainCardDepth - i - 1);

            targetSkinCard.gameObject.transform.parent = this.GameObject_SkinCardParent.transform;
            targetSkinCard.gameObject.transform.localPosition = List_LeftCardPosition[i];
            targetSkinCard.gameObject.transform.localScale = List_LeftCardScale[i];
            targetSkinCard.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Mirrors RefreshLeftClubCard, walking forward from the target. For example, with indexes 1 to
    /// 5 and target 4, the walk gives 5, then 6 fails and becomes 1, then 2.
    /// </summary>
    void RefreshRightClubCard(int mainCardDepth)
    {
        int currIndex = this.targetSkinIndex;

        List<int> List_RightSkinIndex = new List<int>();
        for (int i = 0; i < COUNT_SIDE_CARD; ++i)
        {
            currIndex = currIndex + 1;

            Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(currIndex);
            if (info == null)
            {
                // Wraps to the first entry, the same rule OnButton_Right uses, so the card shown
                // on the right is the one that button moves to.
                currIndex =List_AllClubSkinInfo[0].item_index;
            }

            List_RightSkinIndex.Add(currIndex);
        }

        for (int i = List_RightSkinIndex.Count - 1; i >= 0; --i)
        {
            int index = List_RightSkinIndex[i];

            ClubSkinCard targetSkinCard = null;
            if (!Dict_ClubSkinCard.TryGetValue(index, out targetSkinCard))
            {
                targetSkinCard = CreateNewClubSkinCard(index);
            }

            targetSkinCard.SetBlur(true);
            // A side card uses the same depth at the same distance on either side.
            targetSkinCard.SetPanelDepth( mainCardDepth - i - 1);

            targetSkinCard.gameObject.transform.parent = this.GameObject_SkinCardParent.transform;
            targetSkinCard.gameObject.transform.localPosition = List_RightCardPosition[i];
            targetSkinCard.gameObject.transform.localScale = List_RightCardScale[i];
            targetSkinCard.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Scans the owned skin sequences in order and returns the first instance whose item_index
    /// matches, or null when the player does not own that skin. It returns an instance rather than
    /// a bool because equip requests need its item_seq.
    /// </summary>
    Shared.Global_ClubSkinItemInstance GetClubSkinItemInstance(int itemIndex)
    {
        Shared.Global_ClubSkinItemInstance retInstance = null;

        List<long> list = CommonDataCenter.m_Inventory.GetPlayerClubSkins();
        for (int i = 0; i < list.Count; ++i)
        {
            long seq = list[i];

            Global_ClubSkinItemInstance instance = CommonDataCenter.m_Inventory.GetClubSkin(seq).instance;

            if (instance != null)
            {
                if (itemIndex == instance.item_index)
                {
                    retInstance = instance;
                    break;
                }
            }
        }

        return retInstance;
    }

	/// <summary>
	/// Rebuilds the whole view for targetSkinIndex: it parks all cards, places the side cards,
	/// centres the target card, then sets the condition texts, checkboxes, OK button, more-info
	/// button and hold count.
	/// </summary>
	void RefreshPopup()
	{
		InitAllCachedClubCard();

		UIPanel refUIPanel = this.gameObject.GetComponent<UIPanel>();
        // The centre depth sits 9 above the panel's own depth. For example, a panel depth of 10
        // gives 19, and the side cards then use 18 down to 16, all above the panel.
        int mainCardDepth = refUIPanel.depth + COUNT_SIDE_CARD * 3;

        this.RefreshLeftClubCard(mainCardDepth);
        this.RefreshRightClubCard(mainCardDepth);

        int findIndex = -1;
        ClubSkinCard targetSkinCard = null;
        // The centre card is placed after both sides. If a small table also used it as a side
        // card, it still ends in the centre, unblurred.
        for (int i = 0; i < List_AllClubSkinInfo.Count; ++i)
        {
            Global_ClubSkinItemInfo itemInfo = List_AllClubSkinInfo[i];

            if (targetSkinIndex == itemInfo.item_index)
            {
                findIndex = i;

                if (!Dict_ClubSkinCard.TryGetValue(itemInfo.item_index, out targetSkinCard))
                {
                    targetSkinCard = CreateNewClubSkinCard(itemInfo.item_index);
                }

                targetSkinCard.SetBlur(false);
                targetSkinCard.SetPanelDepth(mainCardDepth);

                // Refreshes the state again right before the flags below read it, so the button
                // reflects the current inventory.
                targetSkinCard.RefreshState();

                targetSkinCard.gameObject.transform.parent = this.GameObject_SkinCardParent.transform;
                targetSkinCard.gameObject.transform.localPosition = new Vector3(0.5f, 76.5f, 0.0f);
                targetSkinCard.gameObject.transform.localScale = Vector3.one;
                targetSkinCard.gameObject.SetActive(true);
                
                break;
            }
		}

        // When the target is not in the list, findIndex stays -1 and the method returns. Without
        // this return, the code below would read a null info and a null card.
        if (findIndex == -1)
        {
            return;
        }


        //## 상세 정보 및 버튼 상태 컨트롤
        Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(this.targetSkinIndex);

        //## 스킨 취득 조건
        Label_SkinDescription.text = string.Format(Localization.Get("LOCKER_DESC_CLUB_SKIN_OBTAIN_FORMAT"), Localization.Get(info.condition_for_obtain));

        // The formatted gear-score text is placed inside the second localized format, so both keys
        // must keep a {0} placeholder.
        string gear_enough_str = string.Format(Localization.Get("LOCKER_DESC_CLUB_SKIN_ENOUGH_GEAR_SCORE"), info.equip_gear_score);
        Label_InUse.text = string.Format(Localization.Get("LOCKER_DESC_CLUB_SKIN_ENOUGH_FORMAT"), gear_enough_str);

        Label_ReqStarCount.text = string.Format("{0:N0}", info.need_star_count);
        Label_AcqGearScore.text = string.Format("{0:N0}", CommonDataCenter.m_Inventory.GetGearScore());
        Label_AcqStarCount.text = string.Format("{0:N0}", CommonDataCenter.m_GlobalStageModeData.aquired_star);

        // When GetPath is 1, both checkboxes are on and only the label colours show whether stars
        // and gear score are enough. Otherwise each checkbox shows its own condition and both
        // labels stay bright.
        if (targetSkinCard.GetPath == 1)
        {
            Sprite_AcqCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;
            Sprite_UseCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;

            if (targetSkinCard.IsEnoughStageStar)
            {
                Label_SkinDescription.color = COLOR_SKIN_DESC_LIGHT;
            }
            else
            {
                Label_SkinDescription.color = COLOR_SKIN_DESC_DARK;
            }

            if (targetSkinCard.IsEnoughGearScore)
            {
                Label_InUse.color = COLOR_IN_USE_LIGHT;
            }
            else
            {
                Label_InUse.color = COLOR_IN_USE_DARK;
            }
        }
        else
        {
            if (targetSkinCard.IsEnoughStageStar)
            {
                Sprite_AcqCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;
            }
            else
            {
                Sprite_AcqCheckbox.spriteName = SPRITE_NAME_CHECKBOX_OFF;
            }

            if (targetSkinCard.IsEnoughGearScore)
            {
                Sprite_UseCheckbox.spriteName = SPRITE_NAME_CHECKBOX_ON;
            }
            else
            {
                Sprite_UseCheckbox.spriteName = SPRITE_NAME_CHECKBOX_OFF;
            }

            Label_SkinDescription.color = COLOR_SKIN_DESC_LIGHT;
            Label_InUse.color = COLOR_IN_USE_LIGHT;
        }

        //## 버튼 표시
        Sprite_OKTrophy.gameObject.SetActive(false);
        // Resets the price icon and label position before choosing a branch, so only the
        // unaffordable-obtain path below shows the icon or shifts the label.
        Label_OKButton.gameObject.transform.localPosition = POS_OK_LABEL_EQUIP_CLUB_SKIN;

        
        // The checks run in priority order. The skin currently worn gives a disabled "equipped"
        // button. Next comes an owned skin, then one that can be obtained, then one that can be
        // bought.
        if (this.targetSkinIndex == CommonDataCenter.GetCharacterDetail().club_skin_instance.item_index)
        {
            Label_OKButton.text = Localization.Get("LOCKER_TITLE_BUTTON_EQUIPPED_CLUB_SKIN");
            this.Button_OK.normalSprite = "bt_01";
            this.Button_OK.isEnabled = false;
        }
        else if (targetSkinCard.IsPossessedClubSkin)
        {
            Label_OKButton.text = Localization.Get("LOCKER_TITLE_BUTTON_EQUIP_CLUB_SKIN");
            // An owned skin that cannot be equipped keeps the button enabled but with sprite
            // bt_14. OnButton_OK then offers the move to club enchant instead of sending an equip
            // request.
            if (targetSkinCard.IsEquippableClubSkin)
            {
                this.Button_OK.normalSprite = "bt_01";
            }
            else
            {
                this.Button_OK.normalSprite = "bt_14";
            }

            this.Button_OK.isEnabled = true;
        }
        else
        {

            Label_OKButton.text = Localization.Get("LOCKER_TITLE_BUTTON_OBTAIN_CLUB_SKIN");

            if (targetSkinCard.IsPossibleObtainClubSkin)
            {
                this.Button_OK.normalSprite = "bt_01";
                this.Button_OK.isEnabled = true;
            }
            else
            {
                Sprite_OKTrophy.gameObject.SetActive(true);
                Label_OKButton.gameObject.transform.localPosition = POS_OK_LABEL_BUY_CLUB_SKIN;

                // A buyable skin shows its price in place of the label text. When it cannot be
                // bought, the button stays visible but disabled, with the icon still showing.
                if (targetSkinCard.IsAvailableBuyClubSkin)
                {
                    // A cash price wins over a gold price when both are positive, and "???" is
                    // shown when neither is. The same cash-first order does not decide which
                    // currency BuyTargetClubSkinItem checks, since that comes from the buy table.
                    if (targetSkinCard.BuyCashAmount > 0)
                    {
                        Sprite_OKTrophy.spriteName = "trohpy";
                        Label_OKButton.text = string.Format("{0:N0}", targetSkinCard.BuyCashAmount);
                    }
                    else if (targetSkinCard.BuyGameMoneyAmount > 0)
                    {
                        Sprite_OKTrophy.spriteName = "gold";
                        Label_OKButton.text = string.Format("{0:N0}", targetSkinCard.BuyGameMoneyAmount);
                    }
                    else
                    {
                        Label_OKButton.text = string.Format("???");
                    }

                    this.Button_OK.normalSprite = "bt_01";
                    this.Button_OK.isEnabled = true;
                }
                else
                {
                    this.Button_OK.normalSprite = "bt_01";
                    this.Button_OK.isEnabled = false;
                }
            }
        }

        

        // The more-info button is enabled exactly when the skill table has an entry for this skin.
        // OnButton_ClubSkinCard reads that state before opening the detail popup.
        Global_ClubSkinItemSkillInfo skillInfo = Global_ClubSkinItemSkillTable.GetInfo(info.item_index);
        if (skillInfo == null)
        {
            Button_MoreInfo.isEnabled = false;
        }
        else
        {
            Button_MoreInfo.isEnabled = true;
        }

        RefreshSkinCount();
	}


	/// <summary>
	/// Activates the panel before the tutorial ask and refresh, so their popups show over a visible
	/// panel. The target is set after the ask opens; ShowTutorial replaces it if the player
	/// accepts.
	/// </summary>
	public void ShowPopup(int targetIndex)
	{
		this.gameObject.SetActive(true);

        // Missing data reads as 0, so the ask appears until SaveTutorial or Tutorial_OnExit stores
        // 1.
        if (DataManager.GetData_Int(KEY_CLUB_SKIN_TUTORIAL, 0) == 0)
        {
            PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_CLUB_SKIN"), ShowTutorial, SaveTutorial);
        }

		this.targetSkinIndex = targetIndex;

		RefreshPopup();
	}

	public void HidePopup()
	{
        // StopCoroutine with a string stops only coroutines started with the same string. Both
        // StartCoroutine calls use "DelayEquipablePopup", so hiding the panel cancels a pending
        // equip offer.
        this.StopCoroutine("DelayEquipablePopup");
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Opens the same ask as ShowPopup, but with no decline callback, so declining here does not
    /// store the tutorial flag.
    /// </summary>
    public void OnButton_Tutorial()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        PopupManager.ViewAskTutorial(Localization.Get("POPUP_ASKTUTORIAL_CLUB_SKIN"), ShowTutorial, null);
    }

    /// <summary>
    /// Moves to the first skin in the list, then starts the intro tutorial and redraws around that
    /// skin.
    /// </summary>
    void ShowTutorial()
    {
        this.targetSkinIndex = List_AllClubSkinInfo[0].item_index;
        Tutorial_Manager.Instance.Start_Tutorial(eTutorialState_Global.CLUB_SKIN_CHANGE_INTRO);
        RefreshPopup();
    }

    /// <summary>
    /// Stores 1 under the per-nickname key and saves it to storage. Tutorial_OnExit does the same.
    /// </summary>
    void SaveTutorial()
    {
        DataManager.PutData_Int(Panel_ClubSkinChange.KEY_CLUB_SKIN_TUTORIAL, 1);
        DataManager.Save();
    }

	/// <summary>
	/// Moves one skin left with the same wrap rule as RefreshLeftClubCard. With indexes 1 to 5,
	/// moving left from 1 gives 5.
	/// </summary>
	public void OnButton_Left()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		int targetIndex = this.targetSkinIndex - 1;

		Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(targetIndex);
		if (info == null)
		{
			targetIndex = List_AllClubSkinInfo[List_AllClubSkinInfo.Count - 1].item_index;
		}

		this.targetSkinIndex = targetIndex;

		RefreshPopup();
	}

	/// <summary>
	/// Moves one skin right and wraps to the first entry. With indexes 1 to 5, moving right from 5
	/// gives 1.
	/// </summary>
	public void OnButton_Right()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		int targetIndex = this.targetSkinIndex + 1;

		Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(targetIndex);
		if (info == null)
		{
            targetIndex = List_AllClubSkinInfo[0].item_index;
		}

		this.targetSkinIndex = targetIndex;


		RefreshPopup();

	}

	public void OnButton_Close()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		HidePopup();
	}

	/// <summary>
	/// When the skin is not owned, this sends an obtain request if allowed, otherwise goes to the
	/// buy flow if buying is allowed, otherwise does nothing. When it is owned, this sends an equip
	/// request, or asks about moving to club enchant if the skin cannot be equipped. The skin
	/// already worn never gets here, because RefreshPopup disabled the button for it.
	/// </summary>
	public void OnButton_OK()
	{
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        Shared.Global_ClubSkinItemInstance itemInstance = GetClubSkinItemInstance(this.targetSkinIndex);        

		if (itemInstance == null)
		{
			// The dictionary indexer throws KeyNotFoundException for a missing key. It relies on
			// RefreshPopup having already created the card for targetSkinIndex.
			ClubSkinCard refSkinCard = Dict_ClubSkinCard[this.targetSkinIndex];
			if (refSkinCard != null)
			{
				if (refSkinCard.IsPossibleObtainClubSkin)
				{
                    this.SendPKS_ObtainClubSkinItem(this.targetSkinIndex);
				}
				else if (refSkinCard.IsAvailableBuyClubSkin)
				{
                    this.BuyTargetClubSkinItem();
				}
				else
				{}
			}
			else
			{ }
		}
		else
		{
			ClubSkinCard refSkinCard = Dict_ClubSkinCard[this.targetSkinIndex];
			if (refSkinCard != null)
			{
				if (refSkinCard.IsEquippableClubSkin)
				{
                    this.SendPKS_PutOnClubSkinItem(itemInstance.item_seq);
				}
				else
				{
                    //## 장착 불가능,,,,EX) Lv 90 미만
                    PopupManager.ViewPopup2(Localization.Get("LOCKER_DESC_MOVE_CLUB_ENCHANT"), MoveClubEnchant, null, PopupColorType.Yellow);
				}
			}
			else
			{
				// With a null cached entry, the equip request is sent without checking whether the
				// skin can be equipped.
				this.SendPKS_PutOnClubSkinItem(itemInstance.item_seq);
			}

		}
	}



    /// <summary>
    /// Looks up the buy entry for the target skin and checks the price against the gold or cash
    /// balance, based on the entry's asset type. Any other asset type counts as not enough, and no
    /// popup is shown for it. For example, with buy_price 500 and 499 gold, the gold shortage popup
    /// is shown.
    /// </summary>
    void BuyTargetClubSkinItem()
	{
		BuyItemInfo itemInfo = Global_BuyItemTable.GetInfoByItemIndex(this.targetSkinIndex);
		if (itemInfo == null)
		{
			PopupManager.ViewPopup1(Localization.Get("ERR_UNKNOWN"), null, PopupColorType.Yellow, false);
		}
		else
		{
			bool isEnoughPrice = false;
			eGlobal_ItemType buyAssetType = (eGlobal_ItemType)(itemInfo.buy_asset_type);
			switch (buyAssetType)
			{
				case eGlobal_ItemType.GOLD:
					if (CommonDataCenter.GetGOLD() >= itemInfo.buy_price)
					{
						isEnoughPrice = true;
					}
					break;
				case eGlobal_ItemType.CASH:
					if (CommonDataCenter.GetCASH() >= itemInfo.buy_price)
					{
						isEnoughPrice = true;
					}
					break;
				default:
					break;
			}

			// When the player can pay, a buy confirmation opens. It is the dedicated buy popup
			// with the star and gear flags when that panel exists, or a generic yes/no popup
			// otherwise, and both confirm through SendPKS_BuyTargetClubSkinItem.
			if (isEnoughPrice)
			{
				//## 구입 전 표시...
				
				ClubSkinCard targetCard = this.Dict_ClubSkinCard[targetSkinIndex];
				if (null == targetCard)
				{
					return;
				}

                UIPanel refPanel = PanelManager.GetPanel("Popup_BuyClubSkin");
                if (refPanel != null)
                {
                    Popup_BuyClubSkin buyPopup = refPanel.GetComponent<Popup_BuyClubSkin>();
                    buyPopup.ShowPopup(targetCard.IsEnoughStageStar, targetCard.IsEnoughGearScore, SendPKS_BuyTargetClubSkinItem, null);
                }
                else
                {
                    string message = string.Format("{0}", Localization.Get("POPUP_DESC_WARNING_CLUB_SKIN_BUY"));
                    PopupManager.ViewPopup2(message, SendPKS_BuyTargetClubSkinItem, null, PopupColorType.Yellow);
                }
			}
			else
			{
                if (buyAssetType == eGlobal_ItemType.GOLD)
				{
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_13"), null, PopupColorType.Yellow, false);
				}
                else if (buyAssetType == eGlobal_ItemType.CASH)
				{
                    PopupManager.ViewPopup1(Localization.Get("POPUP1_86"), null, PopupColorType.Yellow, false);
				}
				else
				{}
			}
		}
	}


	//## Buy Skin
	void SendPKS_BuyTargetClubSkinItem()
	{
		// Shows the input-blocking overlay under a key that all three requests share. The matching
		// HideTransparent runs first thing in each response coroutine.
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		// Looks up the entry again for the same targetSkinIndex. BuyTargetClubSkinItem only opens
		// a confirm path after this lookup has returned non-null.
		BuyItemInfo itemInfo = Global_BuyItemTable.GetInfoByItemIndex(this.targetSkinIndex);

		JALMETEC_PACKET.CS_BuyClubSkinItem spacket = new JALMETEC_PACKET.CS_BuyClubSkinItem();
		spacket.product_index = itemInfo.product_index;

		// Requests are serialized with PacketManager's asy and compressCD settings, and responses
		// are parsed with the same settings.
		string strPacket = JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
		
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "ITEM/BuyClubSkinItem.aspx",
			strPacket, BuyClubSkinItemResponseFunc);
	}

	IEnumerator BuyClubSkinItemResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);
		if (www.error == null)
		{
			JALMETEC_PACKET.SC_BuyClubSkinItem spacket = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_BuyClubSkinItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCESS)
			{
				if (spacket.instance == null)
				{
				}

				//## Update Client Data
				CommonDataCenter.m_Inventory.AddClubSkinFromInstance(spacket.instance, false);
				// The instance is added to the inventory before RefreshPopup, so the refreshed
				// card and button treat the skin as owned.
				this.RefreshPopup();

				ClubSkinCard mainCard = null;
				if (this.Dict_ClubSkinCard.TryGetValue(spacket.instance.item_index, out mainCard))
				{
                    SoundManager.PlayEffectSound(eEffectSound.BUY_CLUB_MATERIAL_STAR1);
					mainCard.ActiveClubSkinGetEffect(true);
				}

				//## Next Action
                this.StartCoroutine("DelayEquipablePopup", spacket.instance.item_index);

				//## AchievementPanel
				AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);

                // The log builds each spent amount as the stored balance minus the balance the
                // server returned. For example, 1000 stored and 700 returned gives 300. That is
                // why the log is built before SetCASH and SetGOLD overwrite the stored balances.
                FenretoLog.LOG_ITEM_ITEMBUY nm_log_item_buy = new FenretoLog.LOG_ITEM_ITEMBUY();

                nm_log_item_buy.Level = CommonDataCenter.m_userInfo.GetLevel();
                nm_log_item_buy.Grade = NSUtils.GetGrade(CommonDataCenter.m_userInfo.golfTournament.prizeMoney)[0];
                nm_log_item_buy.TopClear = CommonDataCenter.m_slog_TopClear;
                nm_log_item_buy.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
                nm_log_item_buy.RStageResult = CommonDataCenter.m_slog_RStageResult;
                nm_log_item_buy.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;

                nm_log_item_buy.ShopType = 1;
                nm_log_item_buy.GetItemIDX = spacket.instance.item_index.ToString();
                nm_log_item_buy.UseGold = CommonDataCenter.GetCASH() - spacket.cash;
                nm_log_item_buy.UseCash = CommonDataCenter.GetGOLD() - spacket.game_money;
                nm_log_item_buy.MyGold = spacket.cash;
                nm_log_item_buy.MyCash = spacket.game_money;

                FenretoLogManager.Instance.SendLog_ITEM_ITEMBUY(nm_log_item_buy);

				//## Update Top Menu 
				CommonDataCenter.SetCASH(spacket.cash);
				CommonDataCenter.SetGOLD(spacket.game_money);
				
				CommonTopMenuGlobal.UpdateTopMenu();
			}
			else
			{
                PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
                PacketManager.Instance.SendErrorReport(spacket.error_info);
			}
		}
	}



    //## Obtain Skin
    void SendPKS_ObtainClubSkinItem(int item_index)
    {
        LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

        JALMETEC_PACKET.CS_ObtainClubSkinItem spacket = new JALMETEC_PACKET.CS_ObtainClubSkinItem();
        spacket.item_index = item_index;

        string strPacket = JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress+"/ITEM/ObtainClubSkinItem.aspx",
            strPacket, ObtainClubSkinItemResponseFunc);
    }

	/// <summary>
	/// Follows the same sequence as the buy response: overlay off, memcached check, then inventory
	/// update and refresh. On success it also updates the stage star display when that stage object
	/// exists.
	/// </summary>
	IEnumerator ObtainClubSkinItemResponseFunc(WWW www)
	{
		yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);
		if (www.error == null)
		{
			JALMETEC_PACKET.SC_ObtainClubSkinItem spacket = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_ObtainClubSkinItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
			// A body that parses to null ends the coroutine before error_info is read.
			if (spacket == null)
			{
				yield break;
			}


			if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
			{
				PacketManager.Instance.ShowMemcachedErrorPopup();
				yield break;
			}

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCESS)
            {
				if (spacket.club_skin_item == null)
				{
				}

                //## Update Client Data
                CommonDataCenter.m_Inventory.AddClubSkinFromInstance(spacket.club_skin_item, false);
				this.RefreshPopup();

				// The obtain may change the star display, so the stage main screen refreshes it
				// when its instance exists.
				if (StageGlobal_Main.instance != null)
				{
					StageGlobal_Main.instance.Set_Star();
				} 

				ClubSkinCard mainCard = null;
				if (this.Dict_ClubSkinCard.TryGetValue(spacket.club_skin_item.item_index, out mainCard))
				{
                    SoundManager.PlayEffectSound(eEffectSound.BUY_CLUB_MATERIAL_STAR1);
					mainCard.ActiveClubSkinGetEffect(true);
				}

                //## Next Action
                if (this.gameObject.activeSelf)
                {
                    // Unity cannot start a coroutine on an inactive GameObject, so the equip offer
                    // is skipped if the panel was hidden while the request was pending.
                    this.StartCoroutine("DelayEquipablePopup", spacket.club_skin_item.item_index);
                }

                //## AchievementPanel
                AppManager.Instance.ReportClearedAchievements(spacket.cleared_missions);
            }
            else
            {
                PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
                PacketManager.Instance.SendErrorReport(spacket.error_info);
            }
        }
    }


    /// <summary>
    /// Inside the locker room scene, this only hides the panel. Elsewhere it sets equip-manage mode
    /// before the scene loads, so the locker room opens in that mode.
    /// </summary>
    private void MoveClubEnchant()
    {
        if (Application.loadedLevelName == "Scene_LockerRoom")
        {
            HidePopup();
            return;
        }

        Panel_MainLockerRoom.SetEquipManageMode();
        SceneChanger.instance.LoadLevel("Scene_LockerRoom");
    }

    /// <summary>
    /// Waits 1.5 seconds after the response, during which the get effect is already playing, then
    /// offers to equip the skin or to move to club enchant.
    /// </summary>
    IEnumerator DelayEquipablePopup(int skin_index)
    {
        yield return new WaitForSeconds(1.5f);
        // Finds the card by the skin index from the response. The equip callback, however, looks
        // up the instance from targetSkinIndex at the moment of the click.
        ClubSkinCard currentSkinCard = Dict_ClubSkinCard[skin_index];

        if (currentSkinCard.IsEquippableClubSkin)
        {
            PopupManager.ViewPopup2(Localization.Get("LOCKER_DESC_POPUP_CLUB_SKIN_OBTAINED_QUESTION"), PutOnClubSkin_CurrentCard, null, PopupColorType.Yellow);
        }
        else
        {
            string messageStr = string.Format("{0}\n{1}", Localization.Get("LOCKER_DESC_POPUP_CLUB_SKIN_OBTAINED"), Localization.Get("LOCKER_DESC_MOVE_CLUB_ENCHANT"));
            //## 업그레이드 해야합니다.. 그리고 이동시킬껀지...
            PopupManager.ViewPopup2(messageStr, MoveClubEnchant, null, PopupColorType.Yellow);
        }
    }

    /// <summary>
    /// Sends nothing when the player does not own the current target skin.
    /// </summary>
    void PutOnClubSkin_CurrentCard()
    {
        Shared.Global_ClubSkinItemInstance itemInstance = GetClubSkinItemInstance(this.targetSkinIndex);
        if (itemInstance != null)
        {
            SendPKS_PutOnClubSkinItem(itemInstance.item_seq);
        }
    }

	//## Equip Skin
	void SendPKS_PutOnClubSkinItem(long item_seq)
	{
		// The equip request carries the owned instance's item_seq, not the skin's table
		// item_index.
		LoadingPanelManager.ShowTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);

		JALMETEC_PACKET.CS_PutOnClubSkinItem spacket = new JALMETEC_PACKET.CS_PutOnClubSkinItem();
		spacket.itemSeq = item_seq;

		string strPacket = JsonMapper.ToPacketJson(spacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress+"/ITEM/PutOnClubSkinItem.aspx",
			strPacket, PutOnClubSkinItemResponseFunc);
	}

    /// <summary>
    /// On success, this shows the changed-skin popup, saves the new character equipment, calls the
    /// listener, logs the equip and redraws. On failure it only sends an error report, with no
    /// popup.
    /// </summary>
    IEnumerator PutOnClubSkinItemResponseFunc(WWW www)
    {
        yield return www;

		LoadingPanelManager.HideTransparent(KEY_TRANSPARENT_CLUB_SKIN_CHANGE);
        if (www.error == null)
        {
            JALMETEC_PACKET.SC_PutOnClubSkinItem spacket = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_PutOnClubSkinItem>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SUCCESS)
            {
                PopupManager.ViewPopup1(Localization.Get("LOCKER_DESC_POPUP_CLUB_SKIN_CHANGED"), null, PopupColorType.Yellow, false);

                // Saving the character detail before RefreshPopup lets the refresh match
                // club_skin_instance to the target and show the equipped state.
                CommonDataCenter.SetCharacterDetailInstance(spacket.char_equip_instance);
                if (Action_OnChangedClubSkin != null)
                {
                    Action_OnChangedClubSkin(this.targetSkinIndex);
                }
				
                //## 로그 데이터 <Gear Item Equip>
                FenretoLog.LOG_ITEM_EQUIP logbody = new FenretoLog.LOG_ITEM_EQUIP();
                logbody.EquipCd = 14;
                logbody.ItemIDX = this.targetSkinIndex;

                FenretoLogManager.Instance.SendLog_ITEM_EQUIP(logbody);

                //## 클리어 후 표시
                this.RefreshPopup();

            }
            else
            {
                PacketManager.Instance.SendErrorReport(spacket.error_info);
            }
        }
    }


	//## 총점 
	public void OnButton_GearScoreHelp()
	{
        // Opens the shared help panel at the club category, entry 3, and does nothing if the panel
        // or its component is missing.
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel refPanel = PanelManager.GetPanel("Panel_TotalHelp");
        if (refPanel != null)
        {
            Panel_TotalHelp refHelpPanel = refPanel.GetComponent<Panel_TotalHelp>();
            if (refHelpPanel != null)
            {
                refHelpPanel.Activate(PopupColorType.Yellow);
                refHelpPanel.SetCategory(eTotalHelpCategory.CLUB, 3);
            }
        }
	}

	//## Event From ClubSkinCard
	public void OnButton_ClubSkinCard(ClubSkinCard targetCard)
	{
        // Clicking the centred card opens the detail popup, but only when the more-info button is
        // enabled. Clicking a side card makes it the new target and redraws the view.
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (targetSkinIndex == targetCard.GetClubSkinIndex())
		{
			if (this.Button_MoreInfo.isEnabled)
			{
				this.OnButton_ShowDetail();
			}
			//## 상세 정보 표시
		}
		else
		{	
			//## 타겟 변경
			targetSkinIndex = targetCard.GetClubSkinIndex();
			RefreshPopup();
		}
	}


    /// <summary>
    /// Stores the tutorial-done flag under the same per-nickname key as SaveTutorial and saves it
    /// to storage.
    /// </summary>
    public void Tutorial_OnExit()
    {
        DataManager.PutData_Int(KEY_CLUB_SKIN_TUTORIAL, 1);
        DataManager.Save();
    }

	/// <summary>
	/// Passed to the detail popup as its upgrade-finished callback. It redraws the view whatever
	/// the error code is; the branches after that take no action.
	/// </summary>
	public void OnCompleted_ClubSkinUpgrade(Shared.Global_ClubSkinItemInstance skinInst, eErrorCode errorCode)
	{
		this.RefreshPopup();
        if (errorCode == eErrorCode.ERR_SUCCESS)
		{
		}
		else if (errorCode == eErrorCode.ERR_CLUB_SKIN_ITEM_SKILL_LV_UP_FAIL)
		{
		}
		else
		{}
	}

    /// <summary>
    /// Looks up the owned instance first, so an owned skin opens the detail popup with upgrade
    /// support and a completion callback. Otherwise the popup shows static skill info from the
    /// table. It does nothing if the popup panel is missing.
    /// </summary>
    public void OnButton_ShowDetail()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        UIPanel refPanel = PanelManager.GetPanel("Popup_ClubSkinSkillInfo");
        if (refPanel != null)
        {
            Popup_ClubSkinSkillInfo detailPopup = refPanel.gameObject.GetComponent<Popup_ClubSkinSkillInfo>();

            Global_ClubSkinItemInstance itemInstance = GetClubSkinItemInstance(targetSkinIndex);

            // The static-info path passes the table lookup as it is. It is reached from a card
            // click only when RefreshPopup found a skill entry.
            if (itemInstance == null)
			{
                //## Skill Static Infomation..
                Global_ClubSkinItemSkillInfo skillInfo = Global_ClubSkinItemSkillTable.GetInfo(targetSkinIndex);
                detailPopup.ShowPopup(skillInfo);
			}
			else
			{
                detailPopup.ShowPopup(itemInstance, OnCompleted_ClubSkinUpgrade);
			}
		}
    }
}
