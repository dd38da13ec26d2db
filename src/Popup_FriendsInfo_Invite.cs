/*
 * Drives the invite and recommend tab. On Start it shows the reward icons and amounts from the
 * friend-recommend table and requests the player's recommendation counts. Searching a nickname
 * fills the result labels and reveals the info and recommend buttons. The nickname text in
 * Label_SResultNickname then serves as the search state that both of those actions check.
 * Recommending sends that nickname together with the device identifier, and the reply refreshes
 * the counters. The invite button opens a share popup when its panel exists and otherwise calls
 * Social_Manager directly.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using JALMETEC_PACKET;

public class Popup_FriendsInfo_Invite : MonoBehaviour
{
    public UIInput Input_Nickname;
    public UILabel Label_SResultLevel;
    public UILabel Label_SResultNickname;
    public UILabel Label_NicknameReward;
    public UILabel Label_NicknameCount;
    public UISprite Sprite_NicknameRewardIcon;
    public UILabel Label_NicknameRewardPrice;
    public UILabel Label_FriendReward;
    public UILabel Label_FriendCount;
    public UISprite Sprite_FriendRewardIcon;
    public UILabel Label_FriendRewardPrice;
    public UIButton Button_Search;
    public UILabel Label_SearchNicknameInfo;
    public UIButton Button_Info;
    public UIButton Button_Suggest;

    /// <summary>
    /// Starting at MinValue lets the first RefreshGetInfo pass the throttle check.
    /// </summary>
    System.DateTime DateTime_LastReloaded = System.DateTime.MinValue;
    float MaxReloadTime = 10.0f;

    /// <summary>
    /// The limits 1 and 10 are fixed text in these formats and are not read from the recommend
    /// table. A count of 0 renders as "(0 / 1)".
    /// </summary>
    readonly string FORMAT_COUNT_INVITE_TO_FRIENDS = "({0} / 1)";
    readonly string FORMAT_COUNT_INVITE_FROM_FRIENDS = "({0} / 10)";

    /// <summary>
    /// Empties the search result labels. An empty nickname label is what the info and recommend
    /// actions treat as "no search yet".
    /// </summary>
    void ResetUI()
    {
        Label_SResultLevel.text = string.Empty;
        Label_SResultNickname.text = string.Empty;

        /* 추천인으로 인한 보상액 */
        Shared.Global_FriendRecommend_Info info1 = Shared.Global_FriendRecommendTable.GetInfo(Shared.eFriendRecommendCondition.I_RECOMMEND);
        // reward_index chooses the icon. The N0 format adds group separators with no decimals, so
        // 1500 shows as "1,500" under an English culture.
        Sprite_NicknameRewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconSmall(info1.reward_index);
        Label_NicknameRewardPrice.text = string.Format("{0:N0}", info1.give_qty);

        /* 추천인으로 인한 보상액 */
        Shared.Global_FriendRecommend_Info info2 = Shared.Global_FriendRecommendTable.GetInfo(Shared.eFriendRecommendCondition.FRIEND_RECOMMEND);
        Sprite_FriendRewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconSmall(info2.reward_index);
        Label_FriendRewardPrice.text = string.Format("{0:N0}", info2.give_qty);

        // The info and recommend buttons stay hidden until a search succeeds.
        Button_Search.isEnabled = true;
        Label_SearchNicknameInfo.gameObject.SetActive(true);

        Button_Info.gameObject.SetActive(false);
        Button_Suggest.gameObject.SetActive(false);
    }

    /// <summary>
    /// Start runs once per component lifetime. After that, counts refresh only through calls to
    /// RefreshGetInfo or a successful recommendation.
    /// </summary>
    void Start()
    {
        ResetUI();

        RefreshGetInfo();
    }

    /// <summary>
    /// Reply to SOCIAL/GetInfo, of which only the two reward counters are used here. An unparseable
    /// reply resets the throttle so the next refresh can retry at once. A transport error shows
    /// nothing.
    /// </summary>
    private System.Collections.IEnumerator SocialGetInfoResponseFunc(WWW www)
    {
        yield return www;

        if(www.error == null)
        {
            var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialGetInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket != null)
            {
                /* 메모캐시 에러 처리 */
                if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }

                /* 성공 */
                if (spacket.error_info.error_code == Shared.eErrorCode.SUCCESS)
                {
                    /* 친구수 표기 */
                    Label_NicknameCount.text = string.Format(FORMAT_COUNT_INVITE_TO_FRIENDS, spacket.to_reward_count.ToString());
                    // Both counters are overwritten from the server values. The recommendation
                    // reply updates them the same way.
                    Label_FriendCount.text = string.Format(FORMAT_COUNT_INVITE_FROM_FRIENDS, spacket.from_reward_count.ToString());

                    yield break;
                }
                else
                {
                    PacketManager.Instance.SendErrorReport(spacket.error_info);
                }
            }
            else
            {
                DateTime_LastReloaded = System.DateTime.MinValue;

                string Msg = Localization.Get("ERR_NETWORK_FAIL");
                PopupManager.ViewPopup1(Msg);
            }
        }
    }

    /* 초대정보 새로고침 */
    public void RefreshGetInfo()
    {
        // Throttled: the request is sent only if more than MaxReloadTime seconds have passed since
        // the last one sent.
        System.DateTime dateTimeNow = System.DateTime.Now;
        System.TimeSpan timespan = dateTimeNow - DateTime_LastReloaded;

        if (timespan.TotalSeconds > MaxReloadTime)
        {
            DateTime_LastReloaded = dateTimeNow;

            /* 추가로 서버에서 정보 받아오기 */
            CS_SocialGetInfo cpacket = new CS_SocialGetInfo();
            var jsonStr = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetInfo.aspx", jsonStr, SocialGetInfoResponseFunc);
        }
    }

    /* 소셜친구 초대 */
    public void OnButton_InviteFriends()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // If the Popup_InviteSocialFriends panel is found, its popup is shown. Otherwise sharing
        // goes straight to Social_Manager on the default platform.
        UIPanel panel = PanelManager.GetPanel("Popup_InviteSocialFriends");
        if (panel != null)
        {
            Popup_InviteSocialFriends popup_scrip = panel.GetComponent<Popup_InviteSocialFriends>();
            popup_scrip.ShowPopup();
        }
        else
        {
            SingletonComponent<Social_Manager>.Instance.InviteFriends(Social_Manager.SocialSharePlatform.DEFAULT);
        }
    }

    /* 닉네임 검색 버튼 */
    public void OnButton_Search()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Only null or empty input is refused locally. Whitespace-only text is sent to the server
        // as is.
        if (string.IsNullOrEmpty(Input_Nickname.value) == false)
        {
            SEND_FIND_USER_PACKET();
        }
        else
        {
            var Msg = Localization.Get("ERR_WRONG_PARAMS");
            PopupManager.ViewPopup1(Msg);
        }
    }

    /* SC_SocialFindUser 패킷 전송 */
    public void SEND_FIND_USER_PACKET()
    {
        // The current input text is read at send time.
        CS_SocialFindUser cpacket = new CS_SocialFindUser();
        cpacket.nickname = Input_Nickname.value;

        var jsonStr = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/FindUser.aspx", jsonStr, SEND_FIND_USER);

        // The search button is left enabled both here and in the reply, so repeated presses can
        // send several searches.
        Button_Search.isEnabled = true;
    }

    /* 소셜친구 찾기 결과 */
    private System.Collections.IEnumerator SEND_FIND_USER(WWW www)
    {
        yield return www;

        // Re-enabled before the result is checked, so this also happens after a transport error.
        Button_Search.isEnabled = true;

        if(www.error == null)
        {
            // Specific error codes show popups whose localization keys match the code names. Any
            // other non-success code is only reported.
            var spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialFindUser>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            /* 메모캐시 에러 처리 */
            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_UNKNOWN)
            {
                string Msg = Localization.Get("ERR_UNKNOWN");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_WRONG_PARAMS)
            {
                string Msg = Localization.Get("ERR_WRONG_PARAMS");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_DB_CONN_FAILED)
            {
                string Msg = Localization.Get("ERR_DB_CONN_FAILED");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND)
            {
                string Msg = Localization.Get("ERR_SOCIAL_TARG_USER_NOT_FOUND");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION)
            {
                string Msg = Localization.Get("ERR_DB_ACCESS_EXCEPTION");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.SUCCESS)
            {
                /* 성공 */
                Label_SResultLevel.text = string.Format(Localization.Get("MAIN_DESC_LEVEL"), spacket.gameLevel.ToString());
                // A filled nickname label marks the search as done. Failed searches do not clear
                // it, so info and recommend keep acting on the last successful result.
                Label_SResultNickname.text = spacket.nickname;

                Label_SearchNicknameInfo.gameObject.SetActive(false);
                Button_Info.gameObject.SetActive(true);
                Button_Suggest.gameObject.SetActive(true);

                yield break;
            }
            else
            {
                PacketManager.Instance.SendErrorReport(spacket.error_info);
            }
        }
    }

    /// <summary>
    /// Opens the profile scene for the searched nickname. The nickname and the return panel name
    /// are written to CommonDataCenter before the scene is pushed.
    /// </summary>
    public void OnButton_SearchInfo()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // An empty label means no search has succeeded since ResetUI.
        if (string.IsNullOrEmpty(Label_SResultNickname.text))
        {
            var Msg = Localization.Get("POPUP_DESC_FRIEND_NEED_SEARCH");
            PopupManager.ViewPopup1(Msg);
            return;
        }

        CommonDataCenter.beforePanelName = "Popup_FriendsInfo";
        CommonDataCenter.selectUserNickname = Label_SResultNickname.text;
        SceneChanger.instance.LoadLevelAndPushStack("Scene_ProfileInfo");
    }

    /* 닉네임 검색 결과 추천버튼 */
    public void OnButton_SearchSuggest()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // The nickname check is done inside SEND_SUGGEST_USER_PACKET, so this button needs no
        // check of its own.
        SEND_SUGGEST_USER_PACKET();
    }

    /* 추천기능 패킷*/
    public void SEND_SUGGEST_USER_PACKET()
    {
        // 닉네임을 검색하지 않았을 경우 종료
        if (string.IsNullOrEmpty(Label_SResultNickname.text))
        {
            var Msg = Localization.Get("POPUP_DESC_FRIEND_NEED_SEARCH");
            PopupManager.ViewPopup1(Msg);
            return;
        }

        // The recommendation targets the displayed result nickname, not the current input text,
        // which may have been edited since the search.
        CS_SocialRecommendUser cpacket = new CS_SocialRecommendUser();
        
        cpacket.nickname = Label_SResultNickname.text;
        // The device identifier lets the server reject repeat recommendations from one device; the
        // reply handler shows ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE for that case.
        cpacket.deviceID = AppManager.Instance.GetDeviceUniqueIdentifier(); // 기기번호

        var jsonStr = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/RecommendUser.aspx", jsonStr, SEND_SUGGEST_USER);

        // Disabled until the reply coroutine re-enables it, which prevents a second recommendation
        // while one is pending.
        Button_Suggest.isEnabled = false;
    }

    /* 추천결과 받음 */
    private System.Collections.IEnumerator SEND_SUGGEST_USER(WWW www)
    {
        yield return www;

        // Re-enabled first, so every completed request, including one with a transport error,
        // restores the button.
        Button_Suggest.isEnabled = true;
        if (www.error == null)
        {
            // Known error codes each show a popup keyed by the code name. Success and the two
            // already-recommended codes are checked after the other error codes.
            SC_SocialRecommendUser spacket = LitJson.JsonMapper.ToPacketObject<SC_SocialRecommendUser>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
            {
                PacketManager.Instance.ShowMemcachedErrorPopup();
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_UNKNOWN)
            {
                string Msg = Localization.Get("ERR_UNKNOWN");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_WRONG_PARAMS)
            {
                string Msg = Localization.Get("ERR_WRONG_PARAMS");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_DB_CONN_FAILED)
            {
                string Msg = Localization.Get("ERR_DB_CONN_FAILED");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION)
            {
                string Msg = Localization.Get("ERR_DB_ACCESS_EXCEPTION");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND)
            {
                string Msg = Localization.Get("ERR_SOCIAL_TARG_USER_NOT_FOUND");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_SELF_RELATION)
            {
                string Msg = Localization.Get("ERR_SOCIAL_SELF_RELATION");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            // 패킷 전송 성공
            if (spacket.error_info.error_code == Shared.eErrorCode.SUCCESS)
            {
                string Msg = Localization.Get("POPUP_DESC_FRIEND_RECOMMEND_SUCCESS");
                PopupManager.ViewPopup1(Msg);

                // 추천 로그
                FenretoLog.LOG_SOCIAL_RECOMMENDFRIEND logbody = new FenretoLog.LOG_SOCIAL_RECOMMENDFRIEND();
                // RecommendUserID is filled with the result nickname label text.
                logbody.RecommendUserID = Label_SResultNickname.text;
                FenretoLogManager.Instance.SendLog_SOCIAL_RECOMMENDFRIEND(logbody);

                // 친구수 표기
                Label_NicknameCount.text = string.Format(FORMAT_COUNT_INVITE_TO_FRIENDS, spacket.to_reward_count.ToString());
                Label_FriendCount.text = string.Format(FORMAT_COUNT_INVITE_FROM_FRIENDS, spacket.from_reward_count.ToString());

                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_USER)
            {
                string Msg = Localization.Get("ERR_SOCIAL_ALREADY_RECOMMENDED_USER");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            if (spacket.error_info.error_code == Shared.eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE)
            {
                string Msg = Localization.Get("ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE");
                PopupManager.ViewPopup1(Msg);
                yield break;
            }

            // Any remaining code shows a message looked up with the enum name as its localization
            // key and is also reported.
            PopupManager.ViewPopup1(Localization.Get(spacket.error_info.error_code.ToString()));
            PacketManager.Instance.SendErrorReport(spacket.error_info);
        }
    }
}
