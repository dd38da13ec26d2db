/*
 * Fills a profile popup with the user's stats, level and grade, and with a count of how many
 * equipped costume pieces share each attribute. Content (stats) and Obj_SlotAttribute (attributes)
 * are always shown one at a time. InitPopup fills the slots first and then opens on the attribute
 * view, and the button handler flips between the two views through Toggle.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_MiniProfile : MonoBehaviour
{
    public StatBox Box_Stat;
    public LevelBox Box_Level;
    public UISprite Sprite_ButtonIcon;
    public GameObject Content;
    public GameObject Obj_SlotAttribute;
    public Slot_Attribute[] Slot_Attributes;

    #region public function

    public void InitPopup()
    {
        Box_Stat.SetStat(CommonDataCenter.GetUserStats(), 300);
        Box_Level.SetLevelBox(CommonDataCenter.m_userInfo.gameNick, CommonDataCenter.GetLevel(), CommonDataCenter.GetEXP(), NSUtils.GetGrade(CommonDataCenter.m_userInfo.golfTournament.prizeMoney));

        // The slots must be filled before ShowAttribute makes them visible.
        SetAttribute();

        ShowAttribute();
    }

    #endregion


    #region private function

    void SetAttribute()
    {
        Shared.CharacterInstanceDetail detail = CommonDataCenter.GetCharacterDetail();
        // Maps each attribute to how many equipped costume pieces have it. For example, pieces
        // with attributes 2, 2 and 5 give {2:2, 5:1}.
        Dictionary<int, int> dicAttributeNumberList = new Dictionary<int, int>();
        for (int i = 0; i < detail.costume_item_list.Count; ++i)
        {
            Shared.InventoryItem<Shared.Global_ClothesItemInfo, Shared.Global_ClothesItemInstance> inventory = CommonDataCenter.m_Inventory.GetClothesItem(detail.costume_item_list[i].item_seq);
            // Costume entries not found in the inventory, or found without info, are skipped and
            // not counted.
            if (inventory != null)
            {
                if (inventory.info != null)
                {
                    if (dicAttributeNumberList.ContainsKey(inventory.info.attribute))
                        dicAttributeNumberList[inventory.info.attribute]++;
                    else
                        dicAttributeNumberList[inventory.info.attribute] = 1;
                }
            }
        }

        int increaseNumber = 0;
        foreach (int attribute in dicAttributeNumberList.Keys)
        {
            // Attribute 0 never gets a slot. Any attributes left once every slot is used are
            // dropped, and slot order follows the dictionary's enumeration order.
            if (increaseNumber < Slot_Attributes.Length && attribute != 0)
            {
                Slot_Attributes[increaseNumber].gameObject.SetActive(true);
                Slot_Attributes[increaseNumber].SetSlot(attribute, dicAttributeNumberList[attribute]);
                increaseNumber++;
            }
        }

        // Hides the unused slots so that slots filled by an earlier call don't stay visible.
        for (int i = increaseNumber; i < Slot_Attributes.Length; ++i)
        {
            Slot_Attributes[i].gameObject.SetActive(false);
        }
    }

    #endregion


    #region event handle

    public void OnBtn_CharacterStat()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        Toggle();
    }

    #endregion

    #region public function

    public void Toggle()
    {
        // If the stats content is hidden it is shown; otherwise the popup switches to the
        // attribute view.
        if (Content.activeSelf == false)
            ShowStat();
        else
            ShowAttribute();
    }


    public void ShowStat()
    {
        Content.SetActive(true);
        Obj_SlotAttribute.SetActive(false);
        gameObject.SetActive(true);
    }

    public void ShowAttribute()
    {
        Obj_SlotAttribute.SetActive(true);
        Content.SetActive(false);
        gameObject.SetActive(true);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    #endregion
}
