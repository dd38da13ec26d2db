/*
 * Drives the PVP lobby screen. On Start it fills the player's grade, prize and win-rate labels
 * from CommonDataCenter, restores the panel the scene was last left on, switches between the
 * normal lobby and the friendly-match view, and shows the 3-hole entry fee. Server calls are
 * chained: the records response fills the result popup and then requests daily missions, and the
 * mission response updates the reward badges through CheckRemainReward. Start buttons check
 * eligibility first. They then either send a match entrance over PVPConnector, or store their own
 * click handler as the reconnect callback so the click is retried after reconnecting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using JALMETEC_PACKET;
using Shared;
using LitJson;


public class PVP_MainGlobal : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no lobby component is alive;
    /// other components reach this lobby through it.
    /// </summary>
    public static PVP_MainGlobal instance = null;

    public CommonTopMenuGlobal    topMenu;
    public GameObject             gameObject_Left;
    public GameObject             gameObject_Right;

    public GameObject             gameObject_SeasonPrize;

    public UISprite               Sprite_Grade;
    public UISprite               Sprite_GradeLevel;
    public UILabel                Text_NickName;
    public UILabel                Text_GradeName;
    public UILabel                Text_WinCount;
    public UILabel                Text_WinningSteake;
    public UILabel                Text_CumulativePrize;

    public UILabel                Text_SeasonPrize;
    public UILabel                Text_SeasonDesc;

    long selected_game_id = 0;

    public GameObject             newRecordObject = null;
    // 미션 보상 아이콘
    public GameObject             newMissionRewardObject = null;

    /// <summary>
    /// CheckRemainReward scans this list for any record with takeEnable set, and
    /// GetRewardSuccessList clears that flag on records whose game id matches a received reward.
    /// </summary>
    public List<Global_BattleRecord>      pvpRecordList;
    /// <summary>
    /// Index 0 serves the 3-hole start and index 1 the 9-hole start; each StartCheck result decides
    /// whether a match may begin.
    /// </summary>
    public PVP_StartButton[]              startObjects;
    /// <summary>
    /// SetInfoData always hides entries 0 and 2, and shows entry 1 only while the grade index is
    /// below 3.
    /// </summary>
    public PVP_MatchUnlock[]              unlockObjects;
    /// <summary>
    /// OnEnable fills element i with string i of its local array, so the inspector order must match
    /// that array, and this array must not hold more than its 19 entries.
    /// </summary>
    public UILabel[]                      labelTexts;

    /// <summary>
    /// Written only by CallBack_Friendly; while true the friendly-match view is open, and Back and
    /// Home follow the friendly rules instead of leaving the scene directly.
    /// </summary>
    bool isOpenedPVPMainPanel = false;
    /// <summary>
    /// When true, OnClick_Result requests records and lets the response open the popup instead of
    /// opening it at once; the records response resets it to false.
    /// </summary>
    bool isReceiveEndGameNotify = false;
    /// <summary>
    /// Tells the records response to open the result popup after filling it, and is cleared once
    /// that has happened.
    /// </summary>
    bool isClickPVPRecord = false;
    
    /// <summary>
    /// Marks that a records request has already been sent, so OnClick_Result does not send a second
    /// one; Start resets it and sets it again only when it sends the request itself.
    /// </summary>
    bool isSettingPVPRecords = false;

    /// <summary>
    /// Saved by ShowPVPResult and read by the detail response: 3 or fewer holes use the 3-hole
    /// scoreboard, anything more uses the 9-hole one.
    /// </summary>
    int currentResultHoleCount = 1;
    /// <summary>
    /// Language the labels were last built for; OnEnable compares it with Localization.language to
    /// skip rebuilding when nothing changed.
    /// </summary>
    string currentLanguage = string.Empty;

    /// <summary>
    /// Both popups are looked up from PanelManager on first use and cached here for later calls.
    /// </summary>
    private Popup_PVPReward     popup_PVPReward;
    private PVP_Popup_ViewResult popup_ViewResult;

    public GameObject             Box_StoreBotData3Hole;
    public GameObject             Box_StoreBotData9Hole;
    /// <summary>
    /// OnClick_3HoleStoreBotData and OnClick_9HoleStoreBotData parse these labels' text as a short
    /// map group id.
    /// </summary>
    public UILabel                Label_MapGroup3Hole;
    public UILabel                Label_MapGroup9Hole;

    /// <summary>
    /// Shows the 3-hole match fee set in Start; each icon and count pair is hidden when its fee is
    /// not positive.
    /// </summary>
    public UISprite               Sprite_TeeIcon;
    public UILabel                Label_TeeCount;
    public UISprite               Sprite_GoldIcon;
    public UILabel                Label_GoldCount;

    void OnEnable() {
        // Labels are rebuilt only when the language differs from the cached one, so re-enabling
        // the screen in the same language does no work.
        if(Localization.language.CompareTo(currentLanguage) != 0) {
            currentLanguage = Localization.language;

            // The first entry fills the win text with zero wins and a 0% rate in NGUI color
            // markup, matching what SetInfoData writes with no games played; the empty entry
            // blanks its label.
            string[] str = {
                string.Format(Localization.Get("PVP_MAIN_WIN"),0,"[FFFF00]0%[FFFFFF]"),
                Localization.Get("PVP_MAIN_ACCRUED_PRIZE"),
                Localization.Get("PVP_MAIN_RANKING"),
                Localization.Get("PVP_MAIN_MATCH_RESULTS"),
                Localization.Get("PVP_MAIN_3_HOLE_DESC"),
                Localization.Get("PVP_MAIN_9_HOLE_DESC"),
                Localization.Get("PVP_MAIN_FRIENDLY_DESC"),
                Localization.Get("MAIN_GAME_START"),
                Localization.Get("MAIN_GAME_START"),
                Localization.Get("MAIN_GAME_START"),
                string.Empty,
                Localization.Get("PVP_MAIN_9_HOLE_LOCK"),
                Localization.Get("PVP_MAIN_FRIENDLY_LOCK"),

                Localization.Get("PVP_MAIN_3_HOLE"),
                Localization.Get("PVP_MAIN_9_HOLE"),
                Localization.Get("PVP_MAIN_FRIENDLY"),

                Localization.Get("PVP_MAIN_WINNING_STREAK"),
                Localization.Get("PROFILE_INFO_RECORD_TITLE_2"),
                Localization.Get("PVP_MAIN_MISSION")
            };

            for(int i = 0; i < labelTexts.Length; i++) {
                labelTexts[i].text = str[i];
            }
        }
    }

    void OnDestroy() {
        instance = null;
    }

    // Use this for initialization
    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Runs once after Awake. Reward badges start hidden, player info is filled in, a saved last
    /// panel is restored, then the lobby or friendly view is chosen and the fee display is set.
    /// </summary>
    void Start() {
        // Both badges stay hidden until CheckRemainReward runs after the mission response.
        newRecordObject.SetActive(false);
        newMissionRewardObject.SetActive(false);

        SetInfoData();

        if(topMenu != null) {
            topMenu.LockButton(false);
        }
        // 패킷을 보내서 정보를 받아온다.

        if(SceneChanger.instance.m_strLastPanel != string.Empty) {
            // Restores the panel recorded by SceneChanger when this scene was left, so returning
            // to the lobby reopens it.
            switch(SceneChanger.instance.m_strLastPanel) {
                // The ranking panel is re-activated and asked to fetch its ranking again, not just
                // shown.
                case "Panel_PVPRanking":
                    UIPanel panel_ranking = PanelManager.GetPanel("Panel_PVPRanking");
                    if(panel_ranking != null) {
                        Panel_PVPRanking pvpRanking = panel_ranking.GetComponent<Panel_PVPRanking>();
                        if(pvpRanking != null) {
                            pvpRanking.gameObject.SetActive(true);
                            pvpRanking.GetRanking(true);
                        }
                    }
                    break;
                case "Popup_WinningRanking":
                    break;
                // Returning from a match result: the flag makes the upcoming records response open
                // the result popup as soon as it is filled.
                case "POPUP2_PVP_NEW_RESULT":
                    isClickPVPRecord = true;
                    break;
                default:
                    // Any other saved name is shown as a panel through PanelManager.
                    PanelManager.ShowPanel(SceneChanger.instance.m_strLastPanel, true);
                    break;
            }

            // Cleared so the restore happens only once per visit.
            SceneChanger.instance.m_strLastPanel = string.Empty;
        }

        // Reset before the branches below, which set it again only when they actually send the
        // records request.
        isSettingPVPRecords = false;

        // 친선전 첫 페이지 보여줌
        if(CommonDataCenter.m_IsFriendlyInvite == false) {
            if(PVP_FriendlyMatch.instance) {
                PVP_FriendlyMatch.instance.Initialize();
            }

            // 초대실해서 메인으로 올경우
            if(CommonDataCenter.m_IsWithChallengers == true) {
                // The flag is consumed here, then the friendly view opens in its MatchInfo state.
                CommonDataCenter.m_IsWithChallengers = false;
                this.CallBack_Friendly(true, eFriendlyMatchState.MatchInfo);
            } else {
                // Plain lobby: the friendly view is closed, which also clears the invite flag
                // inside CallBack_Friendly.
                this.CallBack_Friendly(false, eFriendlyMatchState.Nothing);
                if(SceneChanger.instance.m_strLastPanel != "Panel_PVPRanking") {
                    // 결과를 받아서 팝업 채워줌.
                    SendPKS_CS_GetPVPRecords();
                    // Marks the request as sent so an early OnClick_Result does not send it again.
                    isSettingPVPRecords = true;
                }
            }
        } else {
            // Invite path: the friendly view opens in the WithFriends state and receives every
            // stored user info item; no records request is sent on this path.
            this.CallBack_Friendly(true, eFriendlyMatchState.WithFriends);

            for(int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++) {
                if(PVP_FriendlyMatch.instance) {
                    PVP_FriendlyMatch.instance.SetUserInfo(CommonDataCenter.m_PVPUserInfoUI_ItemList[i]);
                }
            }
        }

        // 필요한 공지만 띄운다.
        if(!CommonDataCenter.m_IsFriendlyInvite) {
            // Update notices are skipped while arriving through a friendly invite.
            Popup_UpdateNotice.ShowPopup();
        }

        CharacterManager.SetActiveCharacter(false);

        // Fee for a 3-hole match, looked up by game type and hole count.
        BattleFeeValue fee = Global_BattleFeeRewardTable.Instance.GetFeeValue(new BattleFeeKey(BattleGameType.MATCH, 3));
        if(fee.teePegFee > 0) {
            Sprite_TeeIcon.gameObject.SetActive(true);
            Label_TeeCount.gameObject.SetActive(true);
            // N0 adds group separators and no decimals, so a fee of 1500 shows as "X 1,500" in a
            // culture that uses commas.
            Label_TeeCount.text = string.Format("X {0:N0}", fee.teePegFee);
        } else {
            Sprite_TeeIcon.gameObject.SetActive(false);
            Label_TeeCount.gameObject.SetActive(false);
        }
        if(fee.goldFee > 0) {
            Sprite_GoldIcon.gameObject.SetActive(true);
            Label_GoldCount.gameObject.SetActive(true);
            Label_GoldCount.text = string.Format("{0:N0}", fee.goldFee);
        } else {
            Sprite_GoldIcon.gameObject.SetActive(false);
            Label_GoldCount.gameObject.SetActive(false);
        }
    }

    public void SetInfoData() {
        // Grade icons, grade name and prize all derive from the tournament prize money stored in
        // CommonDataCenter.
        int currentLevel = CommonDataCenter.GetLevel();

        UserInfo info = CommonDataCenter.m_userInfo;
        GolfTournament golfTournament = info.golfTournament;

        int prizeMoney = golfTournament.prizeMoney;
        // Element 0 is the grade index and element 1 the level index; they index
        // CommonDataCenter's icon name arrays and also drive the unlock check below.
        int[] tmpGradeList = NSUtils.GetGrade(prizeMoney);
        Sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[tmpGradeList[0]];
        Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[tmpGradeList[1]];

        GradeRangeItem gradeInfo = BattleGradeRange.GetGradeByPrizeMoney(prizeMoney);
        Text_GradeName.text = string.Format("{0} {1}", Localization.Get(gradeInfo.gradeName), gradeInfo.gradeLevel);

        Text_NickName.text = info.gameNick;
        Text_CumulativePrize.text = string.Format("{0:n0}",prizeMoney);

        string rate = string.Empty;
        // Rate is playcount[1] as a percent of playcount[0], with one decimal; for example 8 and
        // 20 give 40.0%. The guard keeps playcount[0] of zero out of the division, and any zero
        // count shows 0%.
        if(golfTournament.playcount[0] > 0 && golfTournament.playcount[1] > 0) {
            rate = string.Format("[FFFF00]{0:0.0}%[FFFFFF]", (float)(((float)golfTournament.playcount[1] * 100) / (float)golfTournament.playcount[0]));
        } else {
            rate = "[FFFF00]0%[FFFFFF]";
        }
        Text_WinCount.text = string.Format(Localization.Get("PVP_MAIN_WIN"),golfTournament.playcount[1],rate);
        Text_WinningSteake.text = golfTournament.consecutive[0].ToString();

        // Only hides the season prize object; nothing here shows it again when a season is on.
        if(CommonDataCenter.m_userInfo.golfTournament.SeasonOn() == false) {
            gameObject_SeasonPrize.SetActive(false);
        }

        for(int i = 0; i < unlockObjects.Length; i++) {
            if(i == 0 || i == 2) {
                unlockObjects[i].gameObject.SetActive(false);
            } else if(i == 1) {
                // For example, grade index 2 shows the lock on entry 1, while grade index 3 or
                // higher hides it.
                unlockObjects[i].gameObject.SetActive(tmpGradeList[0] >= 3 ? false : true);
            }
        }
    }

    /// <summary>
    /// Asks the server for PVP mission info; the records response calls this after handling the
    /// records.
    /// </summary>
    public void SendDailyMission() {
        CS_PVPMissionInfoGet jsonData = new CS_PVPMissionInfoGet();
        string sendPacket = JsonMapper.ToPacketJson(jsonData, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/PVPMissionInfoGet.aspx",
                                                      sendPacket,
                                                      DailyMissionResponseFunc);
    }

    /// <summary>
    /// On an OK response, missions and their refresh time replace the copies in CommonDataCenter
    /// and the badges are rechecked. Network errors, null packets and error codes leave everything
    /// unchanged and show nothing.
    /// </summary>
    IEnumerator DailyMissionResponseFunc(WWW www) {
        yield return www;
        if(www.error == null) {
            SC_PVPMissionInfoGet packet = JsonMapper.ToPacketObject<SC_PVPMissionInfoGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if(packet != null) {
                eErrorCode errCode = packet.error_info.error_code;
                if(errCode == eErrorCode.OK) {
                    CommonDataCenter.m_dailyMission = packet.missions;                                 // .. 서버에서 내려온 전체 리스트
                    CommonDataCenter.m_refresh_datetime = packet.refresh_datetime;

                    CheckRemainReward();
                }
            }
        }
    }

    /// <summary>
    /// Requests the player's PVP match records; the response fills the result popup and then sends
    /// the mission request.
    /// </summary>
    public void SendPKS_CS_GetPVPRecords() {
        CS_GetRecords jsonData = new CS_GetRecords();
        string sendPacket = JsonMapper.ToPacketJson(jsonData, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "RECORD/GetRecords.aspx",
                                                      sendPacket,
                                                      GetPVPRecordsResponseFunc);
    }

    IEnumerator GetPVPRecordsResponseFunc(WWW www) {
        yield return www;
        if(www.error == null) {
            try {
                SC_GetRecords packet = JsonMapper.ToPacketObject<SC_GetRecords>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                // A null packet or missing error info ends the coroutine quietly; these early
                // exits also skip the mission request at the end.
                if(packet == null || packet.error_info == null) {
                    yield break;
                } 
                if(packet.error_info.error_code != eErrorCode.OK) {
                    // A memcached error gets its own popup; any other error code is reported
                    // through SendErrorReport.
                    if(packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR) {
                        PacketManager.Instance.ShowMemcachedErrorPopup();
                        yield break;
                    }
                    PacketManager.Instance.SendErrorReport(packet.error_info);
                    yield break;
                }
                
                List<Global_BattleRecord> records = packet.records;
                // Sorted so the highest order value comes first before the popup receives the
                // list.
                records.Sort(new RecordOrderComparer());

                // The popup is fetched and linked back to this lobby only on first use.
                if(popup_ViewResult == null) {
                    UIPanel panel = PanelManager.GetPanel("Popup_ViewResult");
                    if(panel != null) {
                        popup_ViewResult = panel.GetComponent<PVP_Popup_ViewResult>();
                        popup_ViewResult.pvpMain = this;
                    }
                }

                popup_ViewResult.SetResultItem(records);
                // The record count decides whether the popup shows its empty-list label.
                popup_ViewResult.Set_EmptyLabel(records.Count);

                // 종료되며 이벤트 도착후 패킷을 받았을 경우 팝업을 띄워줌.  
                if(isReceiveEndGameNotify) {
                    isReceiveEndGameNotify = false;
                }

                // 매치결과창이 나왔을때 바로 불러옴
                if(isClickPVPRecord) {
                    isClickPVPRecord = false;
                    popup_ViewResult.gameObject.SetActive(true);
                }
            } catch(Exception e) {
                // Any exception while parsing or filling the popup is only logged, and flow
                // continues to the mission request.
                NSUtils.Log(string.Format("GetPVPRecordsResponseFunc Exception : {0}, {1}", e.Message, e.StackTrace), eHTMLColor.red, 15);
            }
        }

        // Reached after a network error, a success or a caught exception; each yield break above
        // ends the coroutine before this point.
        SendDailyMission();
    }

    /// <summary>
    /// Requests one game's detail and stores its hole count so the response can pick the matching
    /// scoreboard.
    /// </summary>
    public void ShowPVPResult(long gameId, int holeCount) {
        SendPKS_CS_GetRecordDetail(gameId);
        currentResultHoleCount = holeCount;
    }

    public void SendPKS_CS_GetRecordDetail(long game_id) {
        CS_GetRecordDetail jsonData = new CS_GetRecordDetail();
        jsonData.seqGameID = game_id;
        string sendPacket = JsonMapper.ToPacketJson(jsonData, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "RECORD/GetRecordDetail.aspx",
                                                      sendPacket,
                                                      GetPVPRecordDetailResponseFunc);
    }

    IEnumerator GetPVPRecordDetailResponseFunc(WWW www) {
        yield return www;
        if(www.error == null) {
            SC_GetRecordDetail packet = JsonMapper.ToPacketObject<SC_GetRecordDetail>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
            if(packet == null || packet.error_info == null) {
                yield break;
            }
            if(packet.error_info.error_code != eErrorCode.OK) {
                if(packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR) {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                PacketManager.Instance.SendErrorReport(packet.error_info);
                yield break;
            }

            UIPanel panel = null;
            // For example, a hole count of 9 selects InGame_Scoreboard9, while 1 or 3 selects
            // InGame_Scoreboard3.
            if(currentResultHoleCount <= 3) {
                panel = PanelManager.GetPanel("InGame_Scoreboard3");
            } else {
                panel = PanelManager.GetPanel("InGame_Scoreboard9");
            }

            if(panel != null) {
                Panel_Scoreboard scoreboard = panel.GetComponent<Panel_Scoreboard>();
                if(scoreboard != null) {
                    // Fills the chosen scoreboard with the theme, maps, records and statistics
                    // from the response; a missing panel or component leaves it untouched.
                    scoreboard.SetData(packet.themeCode, packet.mapIDs, packet.records, packet.statistics);
                }
            }
        }
    }

    /// <summary>
    /// Delegates reward claiming to the reward popup, fetched and cached on first use. If the panel
    /// is missing it returns without ever calling onComplete.
    /// </summary>
    public void GetPVPReward(string gameId, Action onComplete) {
        if(popup_PVPReward == null) {
            UIPanel panel = PanelManager.GetPanel("Popup_PvpReward");
            if(panel == null) {
                return;
            }

            popup_PVPReward = panel.GetComponent<Popup_PVPReward>();
        }

        popup_PVPReward.GetPVPReward(gameId, true);
        popup_PVPReward.onComplete = onComplete;
    }

    /// <summary>
    /// Clears takeEnable on every record whose game id matches a received reward, comparing every
    /// record with every reward.
    /// </summary>
    void GetRewardSuccessList(List<Global_BattleReward> gameRewards) {
        pvpRecordList.ForEach((record) => {
            for(int i = 0; i < gameRewards.Count; i++) {
                Global_BattleReward reward = gameRewards[i];

                if(record.seqGameID == reward.seqGameID) {
                    record.takeEnable = false;
                }
            }
        });
    }

    /// <summary>
    /// Shows the record badge if any record can still be claimed, and the mission badge if any
    /// mission is cleared but not yet rewarded. It then opens the mission popup when
    /// CommonDataCenter asks for it.
    /// </summary>
    public void CheckRemainReward() {
        newRecordObject.SetActive(false);
        if(pvpRecordList != null) {
            for(int i = 0; i < pvpRecordList.Count; i++) {
                Global_BattleRecord data = pvpRecordList[i];
                if(data != null && data.takeEnable) {
                    newRecordObject.SetActive(true);
                    break;
                }
            }
        }

        newMissionRewardObject.SetActive(false);
        if(CommonDataCenter.m_dailyMission != null) {
            for(int i = 0; i < CommonDataCenter.m_dailyMission.Count; i++) {
                MissionDailyUserData data = CommonDataCenter.m_dailyMission[i];

                // Cleared and already rewarded missions are skipped; the first cleared, unrewarded
                // one turns the badge on.
                if(data != null && data.isCleared > 0) {
                    if(data.isRewarded > 0) {
                        continue;
                    }

                    newMissionRewardObject.SetActive(true);
                    break;
                }
            }
        }

        if(CommonDataCenter.IsNeedToShowPVPAchievement) {
            OnClick_ViewMission();
        }
    }

    public void OnClick_Back() {
        // Inside the friendly view, Back does nothing without a PVP_FriendlyMatch instance or
        // while in the WithChallengers state.
        if(isOpenedPVPMainPanel) {
            if(PVP_FriendlyMatch.instance == null || PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.WithChallengers) {
                return;
            }

            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

            // From MatchInfo, Back only closes the friendly view. Other states ask for
            // confirmation, check the network, then send a leave-room request to the PVP server.
            if(PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.MatchInfo) {
                CallBack_Friendly(false, eFriendlyMatchState.Nothing);
                PanelManager.ShowPanel("PVP_FriendlyMatch", false);
            } else {
                PopupManager.ViewPopup2(Localization.Get("POPUP2_43"),() => { // 친선경기에서 나가시겠습니까?
                    if(Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable) {
                        PopupManager.ViewPopup1(Localization.Get("POPUP1_2"),
                                                 null, PopupColorType.Blue); // 네트워크에 연결되어있지 않습니다.

                        return;
                    }

                    PVPConnector.Instance.SendLeaveRoom();

                },null,PopupColorType.Yellow);
            }
        } else {
            SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

            // With no scene left on SceneChanger's stack, Back goes to the main scene; otherwise
            // it returns to the previous scene.
            string strLatestScene = SceneChanger.instance.GetLatestStackPushedLevel();
            if(strLatestScene == null) {
                SceneChanger.instance.LoadLevel("Scene_MainGlobal");
            } else {
                SceneChanger.instance.LoadBeforeScene();
            }
        }
    }

    public void OnClick_Home() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Home leaves for the main scene after clearing the scene stack, except inside the
        // friendly view, where a missing instance or the WithChallengers state blocks it.
        if(isOpenedPVPMainPanel) {
            // 방에 침입하여 방이있으면 실행되지 않습니다.
            if(PVP_FriendlyMatch.instance == null || PVP_FriendlyMatch.instance.GetMatchState() == eFriendlyMatchState.WithChallengers) {
                return;
            }

            SceneChanger.instance.PopAllScene();
            SceneChanger.instance.LoadLevel("Scene_MainGlobal");
        } else {
            SceneChanger.instance.PopAllScene();
            SceneChanger.instance.LoadLevel("Scene_MainGlobal");
        }
    }


    // 랭킹 팝업 보기 버튼
    public void OnClick_ViewRanking() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        PanelManager.ShowPanel("Popup_ViewRanking", true);
    }

    // 미션 팝업 보기 버튼
    public void OnClick_ViewMission() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        PanelManager.ShowPanel("Popup_ViewMission", true);
    }

    public void OnClick_Ranking() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel panel = PanelManager.GetPanel("Panel_PVPRanking");
        if(panel != null) {
            Panel_PVPRanking pvpRanking = panel.GetComponent<Panel_PVPRanking>();
            if(pvpRanking != null) {
                pvpRanking.gameObject.SetActive(true);
                pvpRanking.GetRanking(true);
            }
        }
    }

    /// <summary>
    /// Sends the records request only if none was sent yet. It then either waits for the response
    /// to open the popup, when an end-game notice is pending, or opens the popup at once.
    /// </summary>
    public void OnClick_Result() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        
        UIPanel panel = PanelManager.GetPanel("Popup_ViewResult");
        if(panel != null) {
            if(isSettingPVPRecords == false) {
                isSettingPVPRecords = true;
                SendPKS_CS_GetPVPRecords();
            }

            if(popup_ViewResult == null) {
                PVP_Popup_ViewResult popup = panel.GetComponent<PVP_Popup_ViewResult>();
                if(popup != null) {
                    popup_ViewResult = popup;
                    popup_ViewResult.pvpMain = this;
                }
            }

            // 게임 종료후 팝업이 도착했을 경우 패킷을 받아 팝업을 띄움.
            if(isReceiveEndGameNotify) {
                // 이곳에서 결과팝업을 호출 할경우 종료 팝업이 또호출된다.
                // 결과팝업으로 호출.
                isClickPVPRecord = true;
                // With isClickPVPRecord set, the response both refills and opens the popup.
                SendPKS_CS_GetPVPRecords();
            } else {
                NGUITools.SetActive(panel.gameObject, true);
            }
        }
    }

    public void OnClick_Shop() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // Pushes the shop onto the scene stack so Back from the shop can return here, then
        // switches from stage to lobby music.
        SceneChanger.instance.LoadLevelAndPushStack("Scene_ShopGlobal");

        SoundManager.StopBGMStageMain();
        SoundManager.StartBGMLobby();
    }

    public void OnClick_Locker() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
    }

    /// <summary>
    /// 직접매칭 요청을 보낸다.
    /// </summary>
    /// <param name="hole">게임을 시작할 홀 수</param>
    /// <param name="onAction">연결이 끊겼을경우 재연결후 매칭시도를 위해 인자로 넘김</param>
    void _StartPVPMatch(int hole, Action onAction, short groupId = 0) {
        SoundManager.PlayEffectSound(eEffectSound.JOIN_PVP);

        // 연결이 되어있다면 서버로부터 데이터를 받아 매칭을 잡아준다.
        if(PVPConnector.Instance.CheckAliveAndReconnect()) {
            // The hole count is sent as a byte, and group id 0 is used for normal matches; the
            // matching popup is given SendMatchCancel as its cancel action.
            PVPConnector.Instance.SendMatchEntrance((byte)hole, groupId, 0);

            UIPanel panel = PanelManager.GetPanel("Popup_PVPMatch");
            if(panel != null) {
                PVP_Popup_Match popup = panel.GetComponent<PVP_Popup_Match>();
                if(popup != null) {
                    popup.gameObject.SetActive(true);
                    popup.SetData(PVPConnector.Instance.SendMatchCancel);
                }
            }
        } else {
            // 연결이 안되어있다면, 연결해서 서버에게 데이터
            PVPConnector.Instance.SuccessAction = onAction;
            // After a successful reconnect the stored handler runs again, repeating the whole
            // click including its eligibility check.
            PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
        }
    }

    /// <summary>
    /// After a network check, this opens the friendly view in MatchInfo state instead of sending a
    /// match request.
    /// </summary>
    public void OnClick_1HoleStart() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        if(Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable) {
            PopupManager.ViewPopup1(Localization.Get("POPUP1_2"),
                                     null, PopupColorType.Blue); // 네트워크에 연결되어있지 않습니다.

            return;
        }

        this.CallBack_Friendly(true,eFriendlyMatchState.MatchInfo);
    }

    ///////////////// 3 홀 경기 //////////////////////////////////////////////
    public void OnClick_3HoleStart() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // 경기를 시작할수 있는지 체크.
        string sendMessage = startObjects[0].StartCheck();
        // A non-null message means the match can't start; after the player confirms, it is
        // forwarded by name to the top menu through Unity's SendMessage.
        if(sendMessage != null) {
            PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => {
                if(topMenu != null) {
                    topMenu.SendMessage(sendMessage);
                }
            }, null);
            
            return;
        }

        // Passes itself as the reconnect action so the same checks run again after reconnecting.
        _StartPVPMatch(3, OnClick_3HoleStart);
    }
    ////////////////////////////////////////////////////////////////////////////


    ///////////////// 9 홀 경기 //////////////////////////////////////////////
    public void OnClick_9HoleStart() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // 경기를 시작할수 있는지 체크.
        string sendMessage = startObjects[1].StartCheck();
        if(sendMessage != null) {
            PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => {
                if(topMenu != null) {
                    topMenu.SendMessage(sendMessage);
                }
            }, null);
            
            return;
        }

        _StartPVPMatch(9, OnClick_9HoleStart);
    }
    ////////////////////////////////////////////////////////////////////////////
    
    public void OnClick_3HoleStoreBotData() {
        short groupId;
        // The label must parse as a short: "12" gives group 12, while text like "abc" or "40000"
        // returns without doing anything.
        if(short.TryParse(Label_MapGroup3Hole.text, out groupId) == false) {
            return;
        }

        // Sets the bot-data editing flag before the match request; on reconnect the regular 3-hole
        // start handler is the one retried.
        CommonDataCenter.isEditingBotData = true;

        _StartPVPMatch(3, OnClick_3HoleStart, groupId);
    }

    public void OnClick_9HoleStoreBotData() {
        short groupId;
        if(short.TryParse(Label_MapGroup9Hole.text, out groupId) == false) {
            return;
        }

        // On reconnect the regular 9-hole start handler is retried, so the group id is not reused.
        _StartPVPMatch(9, OnClick_9HoleStart, groupId);
    }

    public void OnClick_TourGameStart() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        UIPanel panel = PanelManager.GetPanel("Popup_PVPTourGameList");
        if(panel != null) {
            Popup_TourGameList popup = panel.GetComponent<Popup_TourGameList>();
            popup.ShowPopup();
        }
    }

    public void OnClick_FriendlyStart() {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

        // 연결이 되어있다면 서버로부터 데이터를 받아 매칭을 잡아준다.
        if(PVPConnector.Instance.CheckAliveAndReconnect()) {
            // When connected, the friendly view is reset, opened in the WithFriends state, and a
            // room is created; otherwise this handler becomes the reconnect action.
            PVP_FriendlyMatch.instance.Initialize();
            this.CallBack_Friendly(true, eFriendlyMatchState.WithFriends);
            PVPConnector.Instance.SendCreateRoom();
        } else {
            // 연결이 안되어있다면, 연결해서 서버에게 데이터
            PVPConnector.Instance.SuccessAction = OnClick_FriendlyStart;
            PVPConnector.Instance.SetPVPStatus(PVPConnector.ePVPLOGINSTATUS.RECONNECT_START);
        }
    }

    // 친선 경기를 했을경우 콜백을 받아서 넘김.
    public void CallBack_Friendly(bool isStart, eFriendlyMatchState state = eFriendlyMatchState.Nothing) {
        // True hides both lobby halves and opens the friendly panel; false shows them and clears
        // the invite flag, but does not close the friendly panel itself.
        isOpenedPVPMainPanel = isStart;

        gameObject_Left.SetActive(!isStart);
        gameObject_Right.SetActive(!isStart);

        if(isStart == false) {
            CommonDataCenter.m_IsFriendlyInvite = isStart;
        }

        if(isStart) {
            PanelManager.ShowPanel("PVP_FriendlyMatch", true);

            // Nothing keeps the friendly panel's current state; any other state is pushed to it
            // when an instance exists.
            if(state != eFriendlyMatchState.Nothing) {
                if(PVP_FriendlyMatch.instance != null) {
                    PVP_FriendlyMatch.instance.SetMatchState(state);
                }
            }
        }
    }

    // 기록 정렬 비교
    private class RecordOrderComparer : IComparer<Global_BattleRecord> {
        /// <summary>
        /// Orders records by descending order value; for example 1, 5, 3 become 5, 3, 1. Equal
        /// values return 0, and List.Sort is not stable, so ties may swap places.
        /// </summary>
        public int Compare(Global_BattleRecord f1, Global_BattleRecord f2) {
            if(f1.order == f2.order) {
                return 0;
            } else if(f1.order > f2.order) {
                return -1;
            }

            return 1;
        }
    }
}
