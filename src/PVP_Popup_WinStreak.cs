/*
 * Shows a friendly-match streak popup whose layout SetData picks from the sign of the win count: a
 * positive count shows the streak, a negative count shows the lost streak with recover buttons,
 * and zero shows a challenge prompt. OnEnable plays the show tween and schedules a hide after 2.5
 * seconds unless a negative count is stored. The recover button sends a request through
 * PacketManager. On success the response updates cash, the top menu and the match screen, then
 * closes the popup, which also starts any pending failed-production animation.
 */
using UnityEngine;
using System.Collections;

public class PVP_Popup_WinStreak : MonoBehaviour
{
    public UISprite		sprite_WinStreakIcon;
    public UILabel		label_WinStreak;
    public UILabel		label_WinStreakDesc;
    public UILabel		label_ChallengeDesc;
    public UILabel		label_FailedDesc;
    public UILabel		label_RecoverCount;
    public GameObject[]	buttonObjs;
    public GameObject	winEffectObj;
    public GameObject	loseEffectObj;

    /// <summary>
    /// The loss branch of SetData shows this previous streak in place of the negative winCount.
    /// </summary>
    int prev_count = 0;
    /// <summary>
    /// Stored by SetData and read only by OnEnable's auto-hide check; the default 0 lets a popup
    /// enabled before any SetData call hide itself.
    /// </summary>
    int current_count = 0;

    /// <summary>
    /// Decides which of the first two recover buttons SetObject shows, and is sent as the request
    /// flag by OnClick_Recover.
    /// </summary>
    bool is_free_recover = false;
    int recover_count = 0;

    /// <summary>
    /// Index 0 colors the streak label in the win branch and index 1 in the loss branch.
    /// </summary>
    private readonly Color[] labelColors = new Color[]{new Color(1.0f, 243.0f/255.0f, 0.0f),   new Color(143.0f/255.0f, 143.0f/255.0f, 143.0f/255.0f)};
    void Start()
    {

    }

    void OnEnable()
    {
        // SendMessage dispatches TweenShow to components on this same GameObject, so a receiver
        // must live on it.
        gameObject.SendMessage("TweenShow");
        // Only non-negative counts auto-hide, so a loss popup stays open until the player picks a
        // recover button or closes it.
        if( current_count >= 0 )
            StartCoroutine(SetHide());

        if(PVP_FriendlyMatch.instance != null)
        {
            // With 4 or more streak items the match screen's scroll bar is snapped to 1.0, its
            // end, both when the popup opens and when it closes.
            if(PVP_FriendlyMatch.instance.streakCount >= 4)
                PVP_FriendlyMatch.instance.streakScrollBar.value = 1.0f;
        }
    }

    void OnDisable()
    {
        if(PVP_FriendlyMatch.instance != null)
        {
            if(PVP_FriendlyMatch.instance.streakCount >= 4)
                PVP_FriendlyMatch.instance.streakScrollBar.value = 1.0f;
        }
    }

    IEnumerator SetHide()
    {
        // Waits 2.5 seconds of scaled time; the coroutine stops if the GameObject is deactivated
        // first, so no hide is sent after that.
        yield return new WaitForSeconds(2.5f);
		gameObject.SendMessage("TweenHide");
    }

    /// <summary>
    /// Stores the inputs, then picks one of three layouts by the sign of winCount. Each branch sets
    /// the visibility of the icon, labels, effects and, through SetObject, the buttons, so a
    /// repeated call leaves nothing over from an earlier layout.
    /// </summary>
    public void SetData(int prevWinCount, int winCount, bool freeRecover, int recoverCount)
    {
        prev_count = prevWinCount;
        current_count = winCount;
        is_free_recover = freeRecover;
        recover_count = recoverCount;
        // The count text is set on every call but is only made visible by SetObject(true) in the
        // loss branch.
        label_RecoverCount.text = string.Format("X {0}", recover_count);

        if(winCount > 0)
        {
            sprite_WinStreakIcon.spriteName = "fm_10";
            sprite_WinStreakIcon.gameObject.SetActive(true);
            label_WinStreak.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_WIN_STREAK"), winCount);
            label_WinStreak.gameObject.SetActive(true);
            label_WinStreak.color = labelColors[0];
            label_WinStreakDesc.gameObject.SetActive(true);
            label_WinStreakDesc.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_WIN_STREAK_DESC"));
            label_ChallengeDesc.gameObject.SetActive(false);

            winEffectObj.SetActive(true);
            loseEffectObj.SetActive(false);
            
            SetObject(false);
        }

        else if(winCount < 0)
        {
            sprite_WinStreakIcon.spriteName = "fm_11";
            sprite_WinStreakIcon.gameObject.SetActive(true);
            // A loss still shows the streak that was lost, taken from prevWinCount; for example,
            // SetData(6, -1, false, 2) shows 6 in the second label color.
            label_WinStreak.text = string.Format(Localization.Get("PVP_FRIENDLY_MATCH_WIN_STREAK"), prev_count);
            label_WinStreak.gameObject.SetActive(true);
            label_WinStreak.color = labelColors[1];
            label_WinStreakDesc.gameObject.SetActive(true);
            label_WinStreakDesc.text = Localization.Get("PVP_FRIENDLY_MATCH_FAILED");
            label_ChallengeDesc.gameObject.SetActive(false);

            winEffectObj.SetActive(false);
            loseEffectObj.SetActive(true);

            // SetObject(true) reveals the failure text, the recover count and the recover buttons.
            SetObject(true);
        }

        else
        {
            // This branch hides the icon; the win and loss branches show it again if SetData is
            // later called with a nonzero count.
            sprite_WinStreakIcon.gameObject.SetActive(false);
            label_WinStreak.gameObject.SetActive(false);
            label_WinStreakDesc.gameObject.SetActive(false);
            label_ChallengeDesc.text = Localization.Get("PVP_FRIENDLY_MATCH_WIN_CHALLENGE_DESC");
            label_ChallengeDesc.gameObject.SetActive(true);

            winEffectObj.SetActive(false);
            loseEffectObj.SetActive(false);
            
            SetObject(false);
        }
    }

    /// <summary>
    /// When enabling, buttonObjs must have at least three entries. Exactly one of entries 0 and 1
    /// is shown, entry 1 when recovery is free, and entry 2 is always shown. Disabling hides every
    /// entry.
    /// </summary>
    void SetObject(bool isEnable)
    {
        label_FailedDesc.gameObject.SetActive(isEnable);
        label_RecoverCount.gameObject.SetActive(isEnable);

        if(isEnable)
        {
            if(is_free_recover)
            {
                buttonObjs[0].SetActive(false);
                buttonObjs[1].SetActive(true);
            }
            else
            {
                buttonObjs[0].SetActive(true);
                buttonObjs[1].SetActive(false);
            }
            buttonObjs[2].SetActive(true);
        }
        else
        {
            for(int i=0; i<buttonObjs.Length; i++)
                buttonObjs[i].SetActive(false);
        }
    }

    public void SendFriendlyMatchRecover(bool isFreeRecover)
    {
        JALMETEC_PACKET.CS_FriendlyMatchRecover sendPacket = new JALMETEC_PACKET.CS_FriendlyMatchRecover();

        // The flag travels as a byte, 1 for free and 0 otherwise, and is serialized with
        // PacketManager's own settings.
        sendPacket.isFreeRecover = (byte)(isFreeRecover ? 1 : 0);

        string sendPacketString = LitJson.JsonMapper.ToPacketJson(sendPacket, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "FRIENDLY/FriendlyMatchRecover.aspx", sendPacketString, new PacketManager.ResponseFunc(FriendlyMatchRecoverResponseFunc));
    }

    private IEnumerator FriendlyMatchRecoverResponseFunc(WWW www)
    {
        // Network errors, unparsable replies and error codes other than the two handled below fall
        // through with no message and leave the popup open.
        yield return www;
        if (www.error == null)
        {
            JALMETEC_PACKET.SC_FriendlyMatchRecover resultPacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_FriendlyMatchRecover>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
            if( resultPacket != null )
            {
                if( resultPacket.error_info.error_code == Shared.eErrorCode.SUCCESS )
                {
                    // The server's remaining trophy count becomes the stored cash balance before
                    // the top menu redraws.
                    CommonDataCenter.SetCASH((short)resultPacket.remainTrophy);
                    CommonTopMenuGlobal.UpdateTopMenu();

                    if(PVP_FriendlyMatch.instance != null)
                    {
                        bool isFreeRecover = resultPacket.isFreeRecover == 1 ? true : false;
                        PVP_FriendlyMatch.instance.SetRecover(resultPacket.rewardItemQty, resultPacket.recoverTrophyCount, isFreeRecover, resultPacket.nextRewardQty);
                        // The match info is rebuilt from the server's current win game and reward
                        // fields, and the last argument passes the value returned by
                        // matchInfo.Recover().
                        PVP_FriendlyMatch.instance.matchInfo.SetData(false, resultPacket.curWinGame, 
                                                                     resultPacket.rewardItemIndex, resultPacket.rewardItemQty, 
                                                                     resultPacket.recoverTrophyCount, isFreeRecover, PVP_FriendlyMatch.instance.matchInfo.Recover());
                    }

                    // Closing goes through the button handler, so it also plays the click sound
                    // and starts any pending failed-production animation.
                    OnClikc_Close();
                }
                else if( resultPacket.error_info.error_code == Shared.eErrorCode.ERR_NOT_ENOUGH_CASH )
                {
                    // When cash is short, a two-button popup offers the trophy charge screen,
                    // which opens only if PVP_MainGlobal and its top menu exist.
                    PopupManager.ViewPopup2(Localization.Get("POPUP2_08"), ()=>{
                        if( PVP_MainGlobal.instance != null && PVP_MainGlobal.instance.topMenu )
                            PVP_MainGlobal.instance.topMenu.gameObject.SendMessage("OnButton_ChargeTrophy");
                    }, null, PopupColorType.Yellow);
                }
            }
        }
    }

    public void OnClick_Recover()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

        // With no network the request is skipped and a one-button popup is shown instead.
        if(Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
        {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_2"), null);
            return;
        }

        SendFriendlyMatchRecover(is_free_recover);
    }

    public void OnClikc_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0.0f);

		gameObject.SendMessage("TweenHide");

        if(PVP_FriendlyMatch.instance != null)
        {
            // failedProductionIndex uses -1 for none; it is reset right after starting, so that
            // item's animation runs once.
            if(PVP_FriendlyMatch.instance.failedProductionIndex >= 0)
            {
                PVP_FriendlyMatch.instance.matchInfo.GetMatchStreakItem(PVP_FriendlyMatch.instance.failedProductionIndex).FailedProductionStart();
                PVP_FriendlyMatch.instance.failedProductionIndex = -1;
            }
        }
    }
}
