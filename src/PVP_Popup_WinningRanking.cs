/*
 * Drives a ranking popup whose tab index is also cast to Shared.RankType for requests. Tabs 2 and
 * 3 show a friends list, and the other tabs show a general list plus the player's own row. A tab
 * click first updates button sprites and panel visibility through SetButton, then requests the
 * current season's ranking through PacketManager. The response resizes the matching wrap content's
 * children to the number of entries and hands it the list. currentIndex and currentSeasonNum are
 * the state shared by click, request and response, and tab 3 also shows a login prompt until the
 * player is signed in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PVP_Popup_WinningRanking : MonoBehaviour
{
    public PVP_WinningRankingItem	pfRankingListItem;

    /// <summary>
    /// Visible only for tabs other than 2 and 3, and filled from the response's myRank.
    /// </summary>
    public PVP_WinningRankingItem	myRanking;
    public UIWrapContent_WinningRank	wrapContentOther;
    public UIWrapContent_WinningRank	wrapContentFriends;
    public UILabel					label_titleName;
    /// <summary>
    /// Indexed by tab number: SetButton gives the button at currentIndex the active sprite and
    /// every other button the inactive one.
    /// </summary>
    public UIButton[]          		btnRankingKinds;
    
    public GameObject				facebookLogin_Object;
    public GameObject				itemBackground_Object;

    /// <summary>
    /// Tab index, also cast to Shared.RankType when requesting, so tab order must match the enum
    /// values the click handlers pass.
    /// </summary>
    int currentIndex = 0;
    /// <summary>
    /// Stays 0 until GetRanking supplies a season. While it is 0 the send is skipped, so a tab
    /// click only changes the display.
    /// </summary>
    int currentSeasonNum = 0;

    /// <summary>
    /// Starts empty, so the first enable always localizes the title; after that the title is
    /// refreshed only when Localization.language changes.
    /// </summary>
    string currentLanguage = string.Empty;
    private readonly string activeSpriteName   = "bt_01";
    private readonly string deactiveSpriteName = "bt_04";

    class RankingComparer : IComparer<Shared.Global_RankData>
    {
	    /// <summary>
	    /// Orders by rankValue descending, and equal values compare as 0; for example, 120 sorts
	    /// before 80.
	    /// </summary>
	    public int Compare(Shared.Global_RankData f1, Shared.Global_RankData f2)
	    {
            if (f1.rankValue == f2.rankValue)
            {
                return 0;
            }
            return f1.rankValue > f2.rankValue ? -1 : 1;
        }
    }

    void OnDisable()
    {
    }

    void Start()
    {
    }

    void Awake()
    {
        // Both lists start hidden, then SetButton(0) selects tab 0, which shows the general list
        // again.
        wrapContentOther.gameObject.SetActive(false);
		wrapContentFriends.gameObject.SetActive(false);
        SetButton(0);
    }

    void OnEnable()
    {
        gameObject.SendMessage("TweenShow");

        if(Localization.language.CompareTo(currentLanguage) != 0 )
        {
            currentLanguage = Localization.language;
            label_titleName.text = Localization.Get("PVP_RANKING_TITLE");

        }

        // Every enable resets to tab 0 without requesting data; fresh data needs a GetRanking
        // call.
        SetButton(0);
    }

    void Update()
    {
    }

    public void GetRanking(int seasonNum)
    {
        currentSeasonNum = seasonNum;
        SendGetFriendlyMatchRank((Shared.RankType)currentIndex, currentSeasonNum);
    }

    public void SendGetFriendlyMatchRank(Shared.RankType type, int seasonNum)
    {
        // Season 0 counts as no season, so nothing is sent.
        if(seasonNum == 0) return;

        JALMETEC_PACKET.CS_GetFriendlyMatchRank packet = new JALMETEC_PACKET.CS_GetFriendlyMatchRank();

        packet.seasonNum = seasonNum;

        packet.rankType = type;
        if (type == Shared.RankType.FACEBOOK)
        {
            // For this type the player's own game nickname is placed in friendsNicknames.
            packet.friendsNicknames = CommonDataCenter.m_userInfo.gameNick;
        }

        string sendPacketString = LitJson.JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "FRIENDLY/GetFriendlyMatchRank.aspx", sendPacketString, new PacketManager.ResponseFunc(GetFriendlyMatchRankResponseFunc));
    }

    private IEnumerator GetFriendlyMatchRankResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            JALMETEC_PACKET.SC_GetFriendlyMatchRank resultPacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_GetFriendlyMatchRank>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            // A missing packet or error info ends silently. A memcached error shows its own popup
            // and other error codes are reported. In every one of these cases the lists stay
            // unchanged.
            if (resultPacket == null || resultPacket.error_info == null)
                yield break;

            if (resultPacket.error_info.error_code != Shared.eErrorCode.SUCCESS )
            {
                if (resultPacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(resultPacket.error_info);
                }
                yield break;
            }

            //랭킹 설정
            SetRankingData(resultPacket.myRank, resultPacket.ranks);
        }
    }

    /// <summary>
    /// Matches the active wrap content's child count to ranks.Count: surplus children are destroyed
    /// from the end and removed from its list, and missing ones are instantiated from the prefab.
    /// UpdateList then binds the data. For example, 12 children and 8 ranks destroys children 11
    /// down to 8, while 5 children and 8 ranks adds 3.
    /// </summary>
    private void SetRankingData(Shared.Global_FriendlyMatchRankData myRank, List<Shared.Global_FriendlyMatchRankData> ranks)
    {
        int count = ranks.Count;

        if ((currentIndex == 2) || currentIndex == 3)
        {
            if (wrapContentFriends.GetChildren().Count > count)
            {
                for (int j = wrapContentFriends.GetChildren().Count - 1; j >= count; j--)
                {
                    // DestroyImmediate removes the objects in this frame, before their list
                    // entries are cut and UpdateList runs.
                    DestroyImmediate(wrapContentFriends.GetChildren()[j].gameObject);
                }
                wrapContentFriends.GetChildren().RemoveRange(count, wrapContentFriends.GetChildren().Count - count);
            }

            for (int j = wrapContentFriends.GetChildren().Count; j < count; j++)
            {
                PVP_WinningRankingItem	itemObject = (PVP_WinningRankingItem)Instantiate(pfRankingListItem);
                itemObject.transform.parent			= wrapContentFriends.transform;
                // Setting the parent keeps world placement, so local position and scale are reset
                // to keep the parent's transform from distorting the new item.
                itemObject.transform.localPosition	= Vector3.zero;
                itemObject.transform.localScale		= Vector3.one;
            }
            
            wrapContentFriends.UpdateList(ranks);
        }
        else
        {
            // Only the general tabs fill the player's own row.
            myRanking.SetData(myRank.rank, myRank.countryCode, myRank.nickName, 
                              myRank.curWin, myRank.totalPlayNum, myRank.score);

            if (wrapContentOther.GetChildren().Count > count)
            {
                for (int j = wrapContentOther.GetChildren().Count - 1; j >= count; j--)
                {
                    DestroyImmediate(wrapContentOther.GetChildren()[j].gameObject);
                }
                wrapContentOther.GetChildren().RemoveRange(count, wrapContentOther.GetChildren().Count - count);
            }

            for (int j = wrapContentOther.GetChildren().Count; j < count; j++)
            {
                PVP_WinningRankingItem	itemObject = (PVP_WinningRankingItem)Instantiate(pfRankingListItem);
                itemObject.transform.parent		 = wrapContentOther.transform;
                itemObject.transform.localPosition = Vector3.zero;
                itemObject.transform.localScale = Vector3.one;
            }

            wrapContentOther.UpdateList(ranks);
        }
    }


    // 랜킹 탭 버튼 이벤트
    public void SetButton(int index)
    {
        // The general list is set active first, then the branch below settles which list, own row,
        // background and login prompt are visible for the chosen tab.
        currentIndex	=  index;

        for(int i=0; i < btnRankingKinds.Length; i++)
        {
            if( currentIndex == i )
            {
                btnRankingKinds[i].normalSprite = activeSpriteName;
            }
            else
            {
                btnRankingKinds[i].normalSprite = deactiveSpriteName;
            }
        }

        wrapContentOther.gameObject.SetActive(true);
        if ((currentIndex == 2) || (currentIndex == 3))
        {
            wrapContentFriends.gameObject.SetActive(true);
            wrapContentOther.gameObject.SetActive(false);
            myRanking.gameObject.SetActive(false);
            itemBackground_Object.SetActive(false);
            if (currentIndex == 3)
            {
                // The login prompt shows only while AppManager reports no Facebook sign-in.
                if (AppManager.Instance.IsSignedFacebook)
                {
                    facebookLogin_Object.SetActive(false);
                }
                else
                {
                    facebookLogin_Object.SetActive(true);
                }
            }
        }
        else
        {
            wrapContentFriends.gameObject.SetActive(false);
            wrapContentOther.gameObject.SetActive(true);
            myRanking.gameObject.SetActive(true);
            itemBackground_Object.SetActive(true);
            facebookLogin_Object.SetActive(false);
        }
    }

    void KindTabClick(int index)
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

         // 탭 이전버튼은 서버에 호출 안함.
        if(currentIndex != index)
        {
            // SetButton runs first so that GetRanking sends the new tab index.
            SetButton(index);
            GetRanking(currentSeasonNum);
        }
    }

    public void OnClick_Entirety()
    {
        KindTabClick( (int)Shared.RankType.TOTAL );
    }

    public void OnClick_Area()
    {
        KindTabClick( (int)Shared.RankType.LOCAL );
    }

    public void OnClick_Friend()
    {
        KindTabClick( (int)Shared.RankType.FRIEND );
    }

    public void OnClick_Facebook()
    {
        KindTabClick((int)Shared.RankType.FACEBOOK);
    }


    public void OnClick_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        gameObject.SendMessage("TweenHide");
    }

    //페이스북 연결 UI
    void OnSuccessed_ConnectFB()
    {
        // A guest who connects a channel is marked as registered.
        if (PacketManager.Instance.isGuest)
        {
            AppManager.Instance.SetUserRegistered();
        }

        // If the connection changed the account channel, the popup's confirm action returns to the
        // login scene instead of refreshing the tab.
        if (CommonDataCenter.isChangedChannel)
        {
            CommonDataCenter.isChangedChannel = false;
            PopupManager.ViewPopup1(Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL") + "\n" + Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"),
                    SceneChanger.instance.GoToLoginScene);
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP_SUCCESS_CONNECT_CHANNEL"));
            facebookLogin_Object.gameObject.SetActive(false);
            OnClick_Facebook();
        }
    }

    void OnFailed_ConnectFB(string message)
    {
        PopupManager.ViewPopup1(Localization.Get("POPUP_FAIL_CONNECT_CHANNEL"));
    }

    public void OnClick_ConnectFacebook()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);
        // The connection result arrives through the two callbacks above.
        AppManager.Instance.ConnectToChannel(NMChannel.Facebook, OnSuccessed_ConnectFB, OnFailed_ConnectFB);
    } 
}
