/*
 * Shows the accepted-friends list. Each time the tab is enabled, it requests social info from the
 * server (throttled to once per MaxReloadTime seconds), stores the accepted-friend list from the
 * reply, and displays a sorted copy. The sort button cycles through level, grade and last
 * connection, re-sorting the stored list locally each time. Deleting a friend keeps the target in
 * FInfo_Saved until the server replies, then removes it from the stored list and redisplays that
 * list in stored order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using JALMETEC_PACKET;

public class Popup_FriendsInfo_FriendsList : MonoBehaviour
{
    /// <summary>
    /// FIRST and LAST are aliases for LEVEL and LAST_CONNECT. OnButton_Sort steps through the
    /// values by adding 1 and wraps after LAST_CONNECT, so the three real members must stay
    /// contiguous in this order.
    /// </summary>
    enum eFriendsSort { LEVEL, GRADE, LAST_CONNECT, FIRST = LEVEL, LAST = LAST_CONNECT };

    public UILabel Label_Acceptance;
    public UIWrapContent_FriendDetail WC_FriendList;
    public UIButton Button_Sort;
    public UILabel Label_SortType;

    System.DateTime DateTime_LastReloaded = System.DateTime.MinValue;
    float MaxReloadTime = 10.0f;

    eFriendsSort Sort_Friends = eFriendsSort.LEVEL;
    /// <summary>
    /// Entry from the most recent SocialDeleteFriend call, awaiting the server reply. Only one
    /// pending delete is tracked, and a reload clears it.
    /// </summary>
    Shared.FriendInfoAccepted FInfo_Saved = null;

    /// <summary>
    /// Holds server order. Sorting always works on a copy, so this list is never reordered.
    /// </summary>
    List<Shared.FriendInfoAccepted> List_AcceptFriends = new List<Shared.FriendInfoAccepted>();
    
    /// <summary>
    /// Swaps two entries in place. Swapping an index with itself leaves the list unchanged.
    /// </summary>
    void Swap(ref List<Shared.FriendInfoAccepted> list, int indexA, int indexB)
    {
        Shared.FriendInfoAccepted tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
    }

    /// <summary>
    /// Selection sort on a copy, O(n²), with the order following the Sort_Friends field. Level and
    /// last login sort descending; grade sorts ascending. Example with levels 3, 7, 5: pass 0 picks
    /// 7 and gives 7, 3, 5; pass 1 picks 5 and gives 7, 5, 3. The strict comparisons keep the
    /// earliest of equal keys as the pick.
    /// </summary>
    List<Shared.FriendInfoAccepted> SortFriendsList(List<Shared.FriendInfoAccepted> unsortedList, eFriendsSort sortType)
    {
        List<Shared.FriendInfoAccepted> sortList = new List<Shared.FriendInfoAccepted>(unsortedList);

        /* 선택정렬 */
        int tmpIndex = 0;
        for (int i = 0; i < sortList.Count; ++i)
        {
            tmpIndex = i;
            for (int j = i + 1; j < sortList.Count; ++j)
            {
                Shared.FriendInfoAccepted jvalue = sortList[j];
                Shared.FriendInfoAccepted idVal = sortList[tmpIndex];

                switch (Sort_Friends)
                {
                    case eFriendsSort.LEVEL:
                        if (jvalue.gameLevel > idVal.gameLevel)
                        {
                            tmpIndex = j;
                        }
                        break;
                    case eFriendsSort.GRADE:
                        if (jvalue.rankGrade < idVal.rankGrade)
                        {
                            tmpIndex = j;
                        }
                        break;
                    case eFriendsSort.LAST_CONNECT:
                        if (jvalue.lastLoginTime > idVal.lastLoginTime)
                        {
                            tmpIndex = j;
                        }
                        break;
                }
            }

            Swap(ref sortList, i, tmpIndex);
        }

        return sortList;
    }

    /// <summary>
    /// Updates the count label and the sort button caption, then displays a freshly sorted copy of
    /// the stored list.
    /// </summary>
    void RefreshFriendsList()
    {
        Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FRIENDS_LIST_COUNT"), List_AcceptFriends.Count.ToString());

        switch (Sort_Friends)
        {
            case eFriendsSort.LEVEL:
                Label_SortType.text = Localization.Get("FRIEND_TITLE_BUTTON_SORT_LEVEL"); 
                break;
            case eFriendsSort.GRADE:
                Label_SortType.text = Localization.Get("FRIEND_TITLE_BUTTON_SORT_GRADE"); break;
            case eFriendsSort.LAST_CONNECT: 
                Label_SortType.text = Localization.Get("FRIEND_TITLE_BUTTON_SORT_LAST_CONNECT"); 
                break;
        }

        var tmpList = SortFriendsList(List_AcceptFriends, Sort_Friends);
        WC_FriendList.UpdateSeqsList(tmpList);
    }

    /// <summary>
    /// Coroutine for SOCIAL/GetInfo. On success, the stored list becomes the packet's accepted
    /// list. Memcached errors get a popup, other failure codes are only reported, and an
    /// unparseable reply shows the network-failure popup.
    /// </summary>
    private System.Collections.IEnumerator SocialGetInfoResponseFunc(WWW www)
    {
        yield return www;

        if(www.error == null)
        {
            var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialGetInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket != null)
            {
                if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }

                if (spacket.error_info.error_code == Shared.eErrorCode.SUCCESS)
                {
                    List_AcceptFriends = spacket.m_acceptedFriendList;
                    RefreshFriendsList();
                    yield break;
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(spacket.error_info);
                }
            }
            else
            {
                PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"));
            }
        }
    }

    /// <summary>
    /// Throttled like the other tabs. The list and the pending delete target are cleared before the
    /// request, so a reply to an older delete cannot remove anything from the new list.
    /// </summary>
    void ReloadList()
    {
        System.DateTime dateTimeNow = System.DateTime.Now;
        System.TimeSpan timespan = dateTimeNow - DateTime_LastReloaded;

        if (timespan.TotalSeconds > MaxReloadTime)
        {
            FInfo_Saved = null;
            List_AcceptFriends.Clear();

            DateTime_LastReloaded = dateTimeNow;

            Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FRIENDS_LIST_COUNT"), 0);
            CS_SocialGetInfo cpacket = new CS_SocialGetInfo();

            var jsonStr = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetInfo.aspx", jsonStr, SocialGetInfoResponseFunc);
        }
    }

    /// <summary>
    /// Every activation tries a reload, but it is skipped within 10 seconds of the last one.
    /// </summary>
    void OnEnable()
    {
        ReloadList();
    }

    /// <summary>
    /// Reply to SOCIAL/DeleteFriend, parsed as SC_SocialRequestFriend. Pending-accept and
    /// self-relation errors get their own popups; any other non-success code is only reported.
    /// </summary>
    private System.Collections.IEnumerator SocialDeleteFriendResponseFunc(WWW www)
    {
        yield return www;

        if(www.error == null)
        {
            var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialRequestFriend>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_PENDING_ACCEPT)
            {
                string Msg = Localization.Get("ERR_SOCIAL_PENDING_ACCEPT");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_SELF_RELATION)
            {
                string Msg = Localization.Get("ERR_SOCIAL_SELF_RELATION");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.SUCCESS)
            {
                // Removes the first entry equal to the one saved when the delete was sent.
                List_AcceptFriends.Remove(FInfo_Saved);
                FInfo_Saved = null;

                // The stored list is passed unsorted, so the current sort order is not reapplied
                // until the next RefreshFriendsList.
                Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FRIENDS_LIST_COUNT"), List_AcceptFriends.Count.ToString());

                // refresh
                WC_FriendList.UpdateSeqsList(List_AcceptFriends);

                string msg = Localization.Get("POPUP_DESC_FRIEND_DELETE_SUCCESS");
                PopupManager.ViewPopup1(msg);

                yield break;
            }
            else
            {
                PacketManager.Instance.SendErrorReport(spacket.error_info);
            }
        }
    }

    /* 친구 끊기 */
    public void SocialDeleteFriend(Shared.FriendInfoAccepted info)
    {
        // The server identifies the friend by nickname only. The entry is kept for the reply
        // handler, and a second call before the reply overwrites it.
        FInfo_Saved = info;

        CS_SocialDeleteFriend cpacket = new CS_SocialDeleteFriend();
        cpacket.nickname = info.nickName;
        var jsonStr = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/DeleteFriend.aspx", jsonStr, SocialDeleteFriendResponseFunc);
    }

    /* Sort 버튼 누름 */
    public void OnButton_Sort()
    {
        // The cycle is LEVEL → GRADE → LAST_CONNECT → LEVEL. Re-sorting is local and sends no
        // request.
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        /* 정렬 방법을 다음거로 변경 */
        if (Sort_Friends == eFriendsSort.LAST_CONNECT)
            Sort_Friends = eFriendsSort.LEVEL;
        else
            Sort_Friends += 1;

        /* 친구목록을 정렬 후 리스트 갱신 */
        RefreshFriendsList();
    }
}
