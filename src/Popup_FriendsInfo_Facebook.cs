/*
 * Runs the Facebook-friends tab. When the player is signed into Facebook, it asks NMFacebook for
 * the friend list and sends those player IDs as one comma-separated string to the game server. It
 * then pairs each returned friend record with a Facebook profile thumbnail and hands the result to
 * the wrap content list. When the player is not signed in, it shows a login panel instead, and the
 * button caption depends on whether a Facebook-authentication event exists. Refreshes are
 * throttled by DateTime_LastReloaded. The isConnectingFacebook flag links the login button to the
 * two login callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using JALMETEC_PACKET;

public class Popup_FriendsInfo_Facebook : MonoBehaviour
{
    public GameObject GameObject_LoginRequired;
    public GameObject GameObject_FBFriendList;
    public UILabel Label_FacebookLogin;
    public UILabel Label_Acceptance;
    public UILabel Label_SortButton;
    public UIButton Button_Sort;
    public UIWrapContent_FriendDetail WC_FriendDetail;

    /// <summary>
    /// Starting at MinValue makes the first refresh pass the throttle check, because the gap to the
    /// current time is far larger than MaxReloadTime.
    /// </summary>
    System.DateTime DateTime_LastReloaded = System.DateTime.MinValue;
    /// <summary>
    /// Minimum number of seconds between accepted refreshes. The check uses a strict greater-than,
    /// so exactly 10 seconds is still refused.
    /// </summary>
    float MaxReloadTime = 10.0f;

    /// <summary>
    /// Profiles from the latest Facebook friend request. The response handler reads thumbnails from
    /// this list by index. Each refresh clears it and sets it to null.
    /// </summary>
    List<NMFacebookProfile> List_FacebookProfile;
    bool isConnectingFacebook = false;

    System.Collections.IEnumerator ReceiveSocialFriendInfoResponseFunc (WWW www)
    {
        yield return www;

        if(www.error == null)
        { 
            var packet = LitJson.JsonMapper.ToPacketObject<SC_GetSocialFriendInfo>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

            if (packet != null)
            { 
                // Memcached, missing-user-code and DB-access errors each show their own popup. Any
                // other failure code is only reported, and the displayed list stays as it was.
                if (packet.error_info.error_code != Shared.eErrorCode.SUCCESS)
                {
                    if (packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                    {
                        PacketManager.Instance.ShowMemcachedErrorPopup();
                        yield break;
                    }

                    if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOTEXIST_USERCODE)
                    {
                        string msg = Localization.Get("ERR_NOTEXIST_USERCODE");
                        PopupManager.ViewPopup1(msg);
                        yield break;
                    }

                    if (packet.error_info.error_code == Shared.eErrorCode.ERR_DB_ACCESS_EXCEPTION)
                    {
                        string msg = Localization.Get("ERR_DB_ACCESS_EXCEPTION");
                        PopupManager.ViewPopup1(msg);
                        yield break;
                    }

                    PacketManager.Instance.SendErrorReport(packet.error_info);
                    yield break;
                }

                // Apply changes.
                List<Shared.FriendInfoAccepted> newList = new List<Shared.FriendInfoAccepted>();
                // Entries are paired with profiles by position. Server entry i therefore takes the
                // thumbnail of the i-th profile sent; for example, the third returned friend gets
                // the third profile's image.
                for(int i = 0; i < packet.friends.Count; ++i)
                {
                    Shared.FriendInfoAccepted tmpFriendInfo = packet.friends[i];
                    NMFacebookProfile tmpProfileInfo = List_FacebookProfile[i];
                    tmpFriendInfo.profileImgUrl = tmpProfileInfo.ProfileThumbnailImageURL;
                    
                    newList.Add(tmpFriendInfo);
                }

                Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FB_FRIENDS"), newList.Count.ToString());
                WC_FriendDetail.UpdateSeqsList(newList);
            }
            else
            {
                // Resetting the timestamp lets the next refresh run immediately instead of waiting
                // out the throttle window.
                DateTime_LastReloaded = System.DateTime.MinValue;

                PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"));
            }
        }
    }

    void ReceiveSocialFriendInfo(string friendIDsStr)
    {
        CS_GetSocialFriendInfo cpacket = new CS_GetSocialFriendInfo();
        cpacket.friendsIDs = friendIDsStr;

        var jsonStr = LitJson.JsonMapper.ToPacketJson(cpacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "SOCIAL/GetSocialFriendInfo.aspx", jsonStr, ReceiveSocialFriendInfoResponseFunc);
    }

    /// <summary>
    /// Callback from NMFacebook.RequestFriends. For example, IDs 11, 22 and 33 become "11,22,33".
    /// If the request fails, nothing is sent and the count label keeps the 0 set by
    /// RefreshFBFriend.
    /// </summary>
    void OnRequestFriends(NMResult result, List<NMFacebookProfile> facebookProfileList)
    {
        if (result.IsSuccess() == true)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < facebookProfileList.Count; ++i)
            {
                NMFacebookProfile profile = facebookProfileList[i];

                // The comma is added only once something has been appended, so the string never
                // starts with a separator.
                if (sb.Length > 0)
                {
                    sb.AppendFormat(",{0}", profile.PlayerID.ToString());
                }
                else
                {
                    sb.Append(profile.PlayerID.ToString());
                }
            }
            
            // 프로필 싱크 시작합니다.
            List_FacebookProfile = facebookProfileList;
            // The profile list is stored before sending so that the response coroutine can read
            // the thumbnails.
            ReceiveSocialFriendInfo(sb.ToString());
        }
    }

    /// <summary>
    /// The timestamp is stamped before the request is sent. Repeated enables within the window
    /// therefore do not send duplicate requests while one is pending.
    /// </summary>
    void RefreshFBFriend()
    {
        System.DateTime dateTimeNow = System.DateTime.Now;
        System.TimeSpan timespan = dateTimeNow - DateTime_LastReloaded;

        if (timespan.TotalSeconds > MaxReloadTime)
        {
            DateTime_LastReloaded = dateTimeNow;

            if (List_FacebookProfile != null)
            {
                List_FacebookProfile.Clear();
                List_FacebookProfile = null;
            }

            // Shows zero friends until the server reply updates the count.
            Label_Acceptance.text = string.Format(Localization.Get("MAIN_FRIENDS_DESC_FB_FRIENDS"), 0);
            NMFacebook.RequestFriends(OnRequestFriends);
        }
    }

    /// <summary>
    /// Runs on every activation, so a signed-in player gets a refresh each time the tab opens,
    /// subject to the throttle.
    /// </summary>
    void OnEnable()
    {
        if (AppManager.Instance.IsSignedFacebook == true)
        {
            GameObject_LoginRequired.SetActive(false);
            GameObject_FBFriendList.SetActive(true);
            
            RefreshFBFriend();
        }
        else
        {
            GameObject_LoginRequired.SetActive(true);
            GameObject_FBFriendList.SetActive(false);

            // The reward wording is used only when a Facebook-authentication event is found.
            if (CommonDataCenter.FindEventByType(Shared.eEventType.EVENT_FACEBOOK_AUTHENTY) == null)
            {
                Label_FacebookLogin.text = Localization.Get("MAIN_FRIENDS_TITLE_BUTTON_FACEBOOK_LOGIN");
            }
            else
            {
                Label_FacebookLogin.text = Localization.Get("MAIN_FRIENDS_TITLE_BUTTON_FACEBOOK_LOGIN_REWARD");
            }
        }
    }

    /// <summary>
    /// Called by AppManager after ConnectToChannel succeeds. The panels switch in every case, but
    /// the popup and refresh happen only for a login started from OnButton_LoginFacebook.
    /// </summary>
    void OnSuccessed_LoginFacebook()
    {
        GameObject_LoginRequired.SetActive(false);
        GameObject_FBFriendList.SetActive(true);

        if (isConnectingFacebook == true)
        {
            isConnectingFacebook = false;

            // 페이스북 채널 연동시에는 채널변경이 다를때와 같을때가 별개로 처리되어야 함.
            if (CommonDataCenter.isChangedChannel == true)
            {
                // The flag is consumed here. When the channel changed, the player is sent to the
                // login scene after the popup closes, and no friend refresh is done.
                CommonDataCenter.isChangedChannel = false;
                string message = string.Format("{0}\n{1}", Localization.Get("POPUP_DESC_FB_LOGIN_SUCCESS"), Localization.Get("LOGIN_MSG_SUCCESS_CHANNEL_CHANGE"));

                PopupManager.ViewPopup1(message, SceneChanger.instance.GoToLoginScene);
                return;
            }

            // This refresh is still subject to the throttle, so it does nothing within 10 seconds
            // of the previous one.
            RefreshFBFriend();
            PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FB_LOGIN_SUCCESS"));
        }
    }

    void OnFailed_LoginFacebook(string message)
    {
        if (isConnectingFacebook == true)
        {
            isConnectingFacebook = false;

            PopupManager.ViewPopup1(Localization.Get("POPUP_DESC_FB_LOGIN_FAIL"));
        }
    }

    /// <summary>
    /// The flag is set before connecting so the success and failure callbacks know this popup
    /// started the attempt.
    /// </summary>
    public void OnButton_LoginFacebook()
    {
        isConnectingFacebook = true;
        AppManager.Instance.ConnectToChannel(NMChannel.Facebook, OnSuccessed_LoginFacebook, OnFailed_LoginFacebook);
    }
}
