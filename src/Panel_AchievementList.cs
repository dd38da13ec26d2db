/*
 * Shows a popup with three mission tabs (daily, weekly, progress), loads each tab's data from the
 * game server and keeps a sorted list per tab. A full refresh runs in a fixed order: the
 * game-mission request fills the daily and weekly lists, its stored callback then requests
 * progress missions, and that callback calls refreshAchievementList, which hands the current tab's
 * list to the wrap content. Each response goes through a coroutine that waits for the WWW download
 * and then a parser that rebuilds the lists and runs a one-shot callback. listType, the three
 * lists, the refresh deadlines and focusMissionIndex are shared by the UI handlers and the
 * response parsers. Opening and closing are animated with TweenScale and TweenAlpha on the same
 * GameObject, and deactivation waits for FinishTweenScale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using JALMETEC_PACKET;
using Shared;
using EvmeTia;
/// <summary>
/// Needs TweenScale and TweenAlpha components on its own GameObject, because OnEnable and HidePopup
/// fetch them with GetComponent and use the results without null checks.
/// </summary>
public class Panel_AchievementList : MonoBehaviour {
    public UILabel Label_Title;
    public UIWrapContent_Achievement WrapContent_Achievement;
    public RadioButton RadioButton_Category;
    public UILabel Label_RemainTime;

    public UISprite Sprite_DailyNewIcon;
    public UISprite Sprite_WeeklyNewIcon;
    public UISprite Sprite_ProgressNewIcon;

    /// <summary>
    /// Chooses both the list that is drawn and the deadline that the remaining-time label shows.
    /// ShowPopup and the three tab handlers set it.
    /// </summary>
    public eMissionType listType;

    /// <summary>
    /// On the first activation Unity calls OnEnable before Start, so isInit is still false and only
    /// Start loads data. This stops two loads at the same time. Each later OnEnable reloads.
    /// </summary>
    bool isInit = false;
    /// <summary>
    /// Holds a mission id, compared with AchievementInfo.id, to scroll to in the progress tab. Any
    /// value of zero or less means no focus. refreshAchievementList resets it after one use.
    /// </summary>
    private int focusMissionIndex = -1;
    private List<AchievementInfo> mDailyList = new List<AchievementInfo>();
    private List<AchievementInfo> mWeeklyList = new List<AchievementInfo>();
    private List<AchievementInfo> mProgressList = new List<AchievementInfo>();

    /// <summary>
    /// MaxValue marks a deadline that is not yet loaded, and SetResetTimeText shows "-" for it.
    /// MGameInfoGetAction replaces both values with the server's values.
    /// </summary>
    DateTime Time_RefreshDailyMission = DateTime.MaxValue;
    DateTime Time_RefreshWeeklyMission = DateTime.MaxValue;

    /// <summary>
    /// One-shot callbacks that run after a response has been processed and are then set to null. A
    /// second request sent before the first response arrives overwrites the pending callback.
    /// </summary>
    private System.Action Action_OnLoadedGameMission = null;
    private System.Action Action_OnLoadedProgressMission = null;

    void Start()
    {
        if (false == isInit)
        {
            mDailyList.Clear();
            mWeeklyList.Clear();
            mProgressList.Clear();

            refreshAllMissionInfo();

            isInit = true;
        }
    }
    /// <summary>
    /// Rewinds both tweens and plays them forward so the popup animates in. It also clears any
    /// leftover closing state and starts a once-per-second update of the remaining-time label. The
    /// IsInvoking check stops a second repeating timer from starting.
    /// </summary>
    void OnEnable()
    {
        isExit = false;

        gameObject.GetComponent<TweenScale>().PlayForward();
        gameObject.GetComponent<TweenAlpha>().PlayForward();

        gameObject.GetComponent<TweenScale>().enabled = true;
        gameObject.GetComponent<TweenAlpha>().enabled = true;

        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();

        if(isInit)
        {
            refreshAllMissionInfo();
        }

        SetResetTimeText();

        if (false == IsInvoking("SetResetTimeText"))
            InvokeRepeating("SetResetTimeText", 0f, 1f);
    }
    /// <summary>
    /// Stops the repeating label update so it does not run while the panel is hidden.
    /// </summary>
    void OnDisable()
    {
        isExit = false;

        if (IsInvoking("SetResetTimeText"))
            CancelInvoke("SetResetTimeText");
    }

    /// <summary>
    /// A positive missionIdx opens the progress tab (radio index 2) and remembers the id to focus.
    /// Zero or a negative value opens the daily tab (index 0). SetActive(true) triggers OnEnable,
    /// which reloads the data once the panel has been initialized.
    /// </summary>
    public void ShowPopup(int missionIdx = -1)
    {
        focusMissionIndex = missionIdx;

        if (focusMissionIndex > 0)
        {
            RadioButton_Category.SetButton(2);
            listType = eMissionType.PROGRESS;
        }
        else
        {
            RadioButton_Category.SetButton(0);
            listType = eMissionType.DAILY;
        }

        gameObject.SetActive(true);
    }
    /// <summary>
    /// Searches the progress list by id. It returns null if no entry matches, which includes the
    /// case where progress data has not arrived yet.
    /// </summary>
    public AchievementInfo GetProgressAchievementInfo(int achievementID)
    {
        AchievementInfo ret = null;

        for(int i = 0; i < mProgressList.Count; ++i)
        {
            AchievementInfo info = mProgressList[i];
            if(info.id == achievementID)
            {
                ret = info;
                break;
            }
        }

        return ret;
    }
    /// <summary>
    /// A mission that is not in the progress list reads as not rewarded.
    /// </summary>
    public bool isProgressMissionRewarded(int achievementID)
    {
        bool ret = false;

        AchievementInfo info = GetProgressAchievementInfo(achievementID);
        if(info != null)
        {
            ret = info.isRewarded;
        }

        return ret;
    }
    /// <summary>
    /// A mission that is not in the progress list reads as not cleared.
    /// </summary>
    public bool isProgressMissionCleared(int achievementID)
    {
        bool ret = false;

        AchievementInfo info = GetProgressAchievementInfo(achievementID);
        if (info != null)
        {
            ret = info.isCleared;
        }

        return ret;
    }
    /// <summary>
    /// Example: start on a Friday (5) and ask for Monday (1). (1 - 5 + 7) % 7 = 3, so the result is
    /// three days later, a Monday. If start is already that weekday, it is returned unchanged.
    /// </summary>
    DateTime GetNextWeekday(DateTime start, DayOfWeek day)
    {
        // The (... + 7) % 7 ensures we end up with a value in the range [0, 6]
        int daysToAdd = ((int)day - (int)start.DayOfWeek + 7) % 7;
        return start.AddDays(daysToAdd);
    }
    /// <summary>
    /// Runs every second while enabled and also on every redraw. The progress tab keeps MinValue
    /// and shows the "none" text. Daily or weekly before loading shows "-". Otherwise it shows the
    /// refresh deadline minus the server time, followed by a localized suffix.
    /// </summary>
    void SetResetTimeText()
    {
        DateTime nowTime = Time_Handler.ServerTime;
        DateTime refreshTime = DateTime.MinValue;
        switch (listType) {
            case eMissionType.DAILY:
                refreshTime = Time_RefreshDailyMission;
                break;
            case eMissionType.WEEKLY:
                refreshTime = Time_RefreshWeeklyMission;
                break;
            case eMissionType.PROGRESS:
            default:
                break;
        }

        if (refreshTime == DateTime.MinValue)
        {
            Label_RemainTime.text = Localization.Get("SHOP_ALL_TITLE_NONE");
        }
        else if(refreshTime == DateTime.MaxValue)
        {
            Label_RemainTime.text = "-";
        }
        else
        {
            Label_RemainTime.text = string.Format("{0} {1}", NSUtils.ToStringTimeSpan(refreshTime - nowTime), Localization.Get("MAIN_FRIENDS_DESC_TIME_LEFT"));
        }
    }
    /// <summary>
    /// A tab's new icon is shown when at least one of its missions is cleared but not yet rewarded.
    /// Each loop stops at the first such mission, and a sprite reference that is not set is
    /// skipped.
    /// </summary>
    void SetCategoryNewIcon()
    {
        bool showDaily = false;
        bool showWeekly = false;
        
        bool showProgress = false;

        for (int i = 0; i < mDailyList.Count; ++i)
        {
            AchievementInfo info = mDailyList[i];

            if (info.isCleared && false == info.isRewarded)
            {
                showDaily = true;
                break;
            }
        }
        for (int i = 0; i < mWeeklyList.Count; ++i)
        {
            AchievementInfo info = mWeeklyList[i];

            if (info.isCleared && false == info.isRewarded)
            {
                showWeekly = true;
                break;
            }
        }

        for (int i = 0; i < mProgressList.Count; ++i)
        {
            AchievementInfo info = mProgressList[i];

            if (info.isCleared && false == info.isRewarded)
            {
                showProgress = true;
                break;
            }
        }

        if (Sprite_DailyNewIcon != null)
            Sprite_DailyNewIcon.gameObject.SetActive(showDaily);

        if (Sprite_WeeklyNewIcon != null)
            Sprite_WeeklyNewIcon.gameObject.SetActive(showWeekly);

        if (Sprite_ProgressNewIcon != null)
            Sprite_ProgressNewIcon.gameObject.SetActive(showProgress);
    }

    /// <summary>
    /// Second stage of a full refresh: after the game missions arrive, it requests progress
    /// missions and redraws only after those arrive too.
    /// </summary>
    void loadedGameMission_ALL()
    {
        refreshProgressMissionInfo(() => { refreshAchievementList(); });
    }
    /// <summary>
    /// Starts the chain game missions → progress missions → redraw. If the game-mission response
    /// fails, its callback never runs, so the progress request is not sent.
    /// </summary>
    public void refreshAllMissionInfo()
    {
        refreshGameMissionInfo(() => { loadedGameMission_ALL(); });
    }
    /// <summary>
    /// Stores the callback, then sends an empty request packet. MGameInfoGetFunc receives the
    /// reply.
    /// </summary>
    public void refreshGameMissionInfo(System.Action onLoadedAction)
    {
        Action_OnLoadedGameMission = onLoadedAction;
        
        var packet = new CS_GameMissionInfoGet
        {            
        };

        string packetJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/GameMissionInfoGet.aspx", packetJson, MGameInfoGetFunc);
    }
    /// <summary>
    /// Stores the callback, then sends an empty request packet. MProgressInfoGetFunc receives the
    /// reply.
    /// </summary>
    public void refreshProgressMissionInfo(System.Action onLoadedAction)
    {
        Action_OnLoadedProgressMission = onLoadedAction;
        
        var packet = new CS_ProgressMissionInfoGet
        {            
        };

        string packetJson = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "MISSION/ProgressMissionInfoGet.aspx", packetJson, MProgressInfoGetFunc);
    }
    public void clearGameMissionInfo()
    {
        mDailyList.Clear();
        mWeeklyList.Clear();
    }
    public void clearProgressMissionInfo()
    {
        mProgressList.Clear();
    }
    /// <summary>
    /// Clears only the data for the current tab before reloading it. Daily and weekly come from one
    /// request, so both are cleared together.
    /// </summary>
    public void refreshInfoByCurrentListType()
    {
        switch (listType)
        {
            case eMissionType.DAILY:
            case eMissionType.WEEKLY:
                clearGameMissionInfo();
                refreshGameMissionInfo(() => { refreshAchievementList(); });
                break;
            case eMissionType.PROGRESS:
                clearProgressMissionInfo();
                refreshProgressMissionInfo(() => { refreshAchievementList(); });
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Updates the time label and tab icons before redrawing, so they match the data now held.
    /// Daily and weekly always start at the top (index 0). The progress tab starts at the focused
    /// mission's position when there is one.
    /// </summary>
    public void refreshAchievementList()
    {
        SetResetTimeText();
        SetCategoryNewIcon();

        switch (listType)
        {
            case eMissionType.DAILY:
                WrapContent_Achievement.UpdateInfosList(mDailyList, 0);
                break;
            case eMissionType.WEEKLY:
                WrapContent_Achievement.UpdateInfosList(mWeeklyList, 0);
                break;
            case eMissionType.PROGRESS:
                {
                    int focusIdx = 0;

                    // Converts the mission id into a list position. Example: if focusMissionIndex
                    // is 1203 and that id sits at index 4, the wrap content gets 4. If the id is
                    // not found, it stays at 0.
                    if (focusMissionIndex > 0)
                    {
                        for (int i = 0; i < mProgressList.Count; ++i)
                        {
                            AchievementInfo info = mProgressList[i];

                            if (info.id == focusMissionIndex)
                            {
                                focusIdx = i;

                                break;
                            }
                        }
                    }
                    // Clears the focus so later redraws or tab switches start at the top again.
                    focusMissionIndex = -1;
                    WrapContent_Achievement.UpdateInfosList(mProgressList, focusIdx);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reloads from the server when the selected tab's list is empty, and otherwise redraws from
    /// the cached list. The null case happens only for a listType outside the three handled values,
    /// and refreshInfoByCurrentListType does nothing for that value.
    /// </summary>
    void CheckMissionInit()
    {
        List<AchievementInfo> targetList = null;
        switch (listType)
        {
            case eMissionType.DAILY:
                targetList = mDailyList;
                break;
            case eMissionType.WEEKLY:
                targetList = mWeeklyList;
                break;
            case eMissionType.PROGRESS:
                targetList = mProgressList;
                break;
            default:
                break;
        }

        bool requestLoad = false;

        if (targetList == null)
            requestLoad = true;
        else if (targetList.Count <= 0)
            requestLoad = true;

        if (requestLoad)
        {
            refreshInfoByCurrentListType();
        }
        else
            refreshAchievementList();
    }
    /// <summary>
    /// The radio indices 0, 1 and 2 match daily, weekly and progress, the same mapping ShowPopup
    /// uses.
    /// </summary>
    public void OnClick_DailyMButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        RadioButton_Category.SetButton(0);
        listType = eMissionType.DAILY;
        CheckMissionInit();
    }
    public void OnClick_WeeklyMButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        RadioButton_Category.SetButton(1);
        listType = eMissionType.WEEKLY;
        CheckMissionInit();
    }
    public void OnClick_ProgressMButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
        RadioButton_Category.SetButton(2);
        listType = eMissionType.PROGRESS;
        CheckMissionInit();
    }

    /// <summary>
    /// True between HidePopup and FinishTweenScale, so FinishTweenScale deactivates the panel only
    /// when it is closing and not after it has opened.
    /// </summary>
    bool isExit = false;
    /// <summary>
    /// Only reverses the tweens. The GameObject stays active until FinishTweenScale runs with
    /// isExit set.
    /// </summary>
    public void HidePopup()
    {
        isExit = true;

        gameObject.GetComponent<TweenScale>().PlayReverse();
        gameObject.GetComponent<TweenAlpha>().PlayReverse();


    }
    /// <summary>
    /// If the shared flag is set, it shows the event notification once and clears the flag before
    /// starting the close animation.
    /// </summary>
    public void OnClick_CloseButton()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);

        if (CommonDataCenter.IsNeedToShowAchievement)
        {
            Manager_EventNotify.Instance.Show_Noti();
            CommonDataCenter.IsNeedToShowAchievement = false;
        }
        HidePopup();
    }
    /// <summary>
    /// Deactivating the GameObject triggers OnDisable, which stops the timer.
    /// </summary>
    public void FinishTweenScale()
    {
        if(isExit)
        {
            gameObject.SetActive(false);
            isExit = false;
        }
    }
    /// <summary>
    /// Builds a new list. The first input item is always appended. After that, each cleared but
    /// unrewarded item is inserted at the front and every other item is appended. Example: [A, B*,
    /// C, D*] with * marking cleared and unrewarded becomes [A], then [B, A], then [B, A, C], then
    /// [D, B, A, C]. Later claimable items end up ahead of earlier ones.
    /// </summary>
    List<AchievementInfo> sortGameMissionList(List<AchievementInfo> targetList)
    {
        List<AchievementInfo> retList = new List<AchievementInfo>();

        for (int i = 0; i < targetList.Count; ++i)
        {
            AchievementInfo info = targetList[i];

            if (retList.Count == 0)
            {
                retList.Add(info);
            }
            else
            {
                if (info.isCleared && false == info.isRewarded)
                {
                    retList.Insert(0, info);
                }
                else
                {
                    retList.Add(info);
                }
            }
        }

        return retList;
    }

    #region Progress
    /// <summary>
    /// Works like sortGameMissionList, but rewarded items after the first are dropped, and any
    /// cleared item goes to the front. The first input item is always kept. Example: [A,
    /// B(rewarded), C(cleared), D] becomes [A], then B is skipped, then [C, A], then [C, A, D].
    /// </summary>
    List<AchievementInfo> sortProgressMissionList(List<AchievementInfo> targetList)
    {
        List<AchievementInfo> retList = new List<AchievementInfo>();

        for (int i = 0; i < targetList.Count; ++i)
        {
            AchievementInfo info = targetList[i];

            if (retList.Count == 0)
            {
                retList.Add(info);
            }
            else
            {
                if (info.isRewarded)
                {
                    continue;
                }//if (info.isRewarded)

                if (info.isCleared)
                {
                    retList.Insert(0, info);
                }
                else
                {
                    retList.Add(info);
                }
            }
        }//for (int i = 0; i < targetList.Count; ++i)

        return retList;
    }
    /// <summary>
    /// Parses the progress response. On a server error it reports the error, shows a popup and
    /// returns without running the callback, so mProgressList keeps its previous contents.
    /// </summary>
    private void MProgressInfoGetAction(WWW www)
    {
        var packet = JsonMapper.ToPacketObject<SC_ProgressMissionInfoGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        if (packet != null)
        {
            if (packet.error_info.error_code != eErrorCode.SUCCESS)
            {
                PacketManager.Instance.SendErrorReport(packet.error_info);

                PopupManager.ViewPopup1(Localization.Get("ERR_PROGRESS_INFO_LOAD_FAIL"));

                return;
            }

            //////////////////////////////////
            // 데이터 정리
            List<ProgressMissionBase> pmList80ByLevel = ProgressMissionTable.GetProgressMissionListByLevel(1);
            // pmList80ByLevel starts as the table's level-1 missions. Step-1 missions the user
            // already has are removed from it, and the ones left over are added later as fresh
            // entries.
            List<AchievementInfo> resultMissionList = new List<AchievementInfo>();
            List<AchievementInfo> clearedMissionList = new List<AchievementInfo>();

            for (int i = 0; i < packet.m_ProgressMissionList.Count; ++i)//유저가 가진 진행미션 리스트
            {
                MissionProgressUserData userData = packet.m_ProgressMissionList[i];

                // The user's record is matched to the table by its sequence id. Records with no
                // table entry are only logged and skipped.
                ProgressMissionBase mbase = ProgressMissionTable.GetPMInfoFromSeq(userData.seqMissionID);

                if (mbase != null)
                {
                    AchievementInfo achiInfo = AchievementInfo.MakeFromProgressMission(mbase);
                    if (achiInfo != null)
                    {
                        achiInfo.OverrideFromProgressData(userData);
                    }//if (achiInfo != null)

                    if (mbase.step == 1)//스텝이 1이라면 일단 80레벨 리스트에서 지운다.
                    {
                        pmList80ByLevel.Remove(mbase);
                    }//if (mbase.step == 1)
                    
                    if (userData.isCleared == 0)// 클리어하지 않았다면 리스트에 추가한다.
                    {
                        resultMissionList.Add(achiInfo);
                    }//if (userData.isCleared == 0)
                    else
                    {
                        //스텝이 마지막 스텝과 같다면
                        if (userData.missionStep == userData.missionStepMax)
                        {
                            // When the user's final step is cleared, the table's next entry for
                            // the same group, type and step is added as a fresh entry. The cleared
                            // entry itself still goes through the reward check below.
                            ProgressMissionBase nextMbase = ProgressMissionTable.GetNextStep(mbase.mission_group, userData.missionType, userData.missionStep);
                            if (nextMbase != null)
                            {
                                AchievementInfo achiInfoNext = AchievementInfo.MakeFromProgressMission(nextMbase);

                                if (achiInfoNext != null)
                                {
                                    resultMissionList.Add(achiInfoNext);
                                }//if(achiInfoNext != null)
                            }//if(nextMbase != null)
                        }//if (userData.missionStep == userData.missionStepMax)

                        if (userData.isRewarded == 0)// 클리어는 했지만 보상이 없다면 리스트에 추가한다.
                        {
                            resultMissionList.Add(achiInfo);
                        }
                        else
                        {
                            clearedMissionList.Add(achiInfo);
                        }
                    }//else
                }//if (mbase != null)
                else
                {
                    DebugCustom.LogWarning("ProgressMissionInfoGetAction", "ProgressMissionBase is null! - seq : " + userData.seqMissionID);
                }

            }//for (int i = 0; i < packet.m_ProgressMissionList.Count; ++i)

            // Adds level-1 missions the user has no record for, using only table data.
            for (int i = 0; i < pmList80ByLevel.Count; ++i)
            {
                ProgressMissionBase mbase = pmList80ByLevel[i];

                AchievementInfo achiInfo = AchievementInfo.MakeFromProgressMission(mbase);

                resultMissionList.Add(achiInfo);
            }//for (int i = 0; i < pmList80ByLevel.Count; ++i)

            // Makes sure the mission to focus is in the list. If it is missing, it is looked up by
            // sequence id and appended, so refreshAchievementList can find it.
            if (focusMissionIndex > 0)
            {
                bool isExist = false;

                for (int i = 0; i < resultMissionList.Count; ++i)
                {
                    AchievementInfo info = resultMissionList[i];
                    if (info.id == focusMissionIndex)
                    {
                        isExist = true;

                        break;
                    }//if (info.id == focusMissionIndex)
                }//for (int i = 0; i < resultMissionList.Count; ++i)

                if (false == isExist)
                {
                    ProgressMissionBase mbase = ProgressMissionTable.GetPMInfoFromSeq(focusMissionIndex);

                    AchievementInfo achiInfo = AchievementInfo.MakeFromProgressMission(mbase);
                    resultMissionList.Add(achiInfo);
                }
            }//if (0 < focusMissionIndex)
            

            // Higher dispPriority comes first, and equal priorities are ordered by ascending id.
            // Example: (priority 2, id 5), (5, 9), (2, 3) sorts to (5, 9), (2, 3), (2, 5).
            resultMissionList.Sort((AchievementInfo l, AchievementInfo r) =>
            {
                if (r.dispPriority == l.dispPriority)
                {
                    return l.id - r.id;
                }
                else
                {
                    return r.dispPriority - l.dispPriority;
                }
            });

            // Runs after the priority sort. Because cleared entries are inserted at the front one
            // at a time, they end up in reverse priority order above the uncleared ones.
            mProgressList = sortProgressMissionList(resultMissionList);
            //////////////////////////////////

            if (null != Action_OnLoadedProgressMission)
            {
                Action_OnLoadedProgressMission();

                Action_OnLoadedProgressMission = null;
            }
        }
        else
        {
            // A response that cannot be parsed shows a network error popup and passes HidePopup as
            // that popup's callback.
            PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), HidePopup);
        }//if (packet != null)
    }
    /// <summary>
    /// Waits for the download to finish. If the WWW reports an error, nothing else happens: no
    /// popup appears and the stored callback is not run.
    /// </summary>
    private IEnumerator MProgressInfoGetFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            MProgressInfoGetAction(www);
        }//if (www.error == null)

        yield break;
    }
    #endregion

    #region DailyAndWeekly
    /// <summary>
    /// Parses the daily and weekly response. A memcached error shows its own popup, and any other
    /// error shows a generic one. In both cases it returns before the lists and the callback are
    /// touched.
    /// </summary>
    private void MGameInfoGetAction(WWW www)
    {
        var packet = JsonMapper.ToPacketObject<SC_GameMissionInfoGet>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

        if (packet != null)
        {
            if (packet.error_info.error_code != eErrorCode.SUCCESS)
            {                
                PacketManager.Instance.SendErrorReport(packet.error_info);

                if (packet.error_info.error_code == eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    return;
                }
                PopupManager.ViewPopup1(Localization.Get("ERR_GAME_INFO_LOAD_FAIL"));

                return;
            }

            // Updates the shared server time and both refresh deadlines, which SetResetTimeText
            // uses to compute the remaining time.
            Time_Handler.ServerTime = packet.serverTime;
            Time_RefreshDailyMission = packet.dailyRefresh;
            Time_RefreshWeeklyMission = packet.weeklyRefresh;

            //////////////////////////////////
            // 데이터 정리
            List<AchievementInfo> dailyResultList = new List<AchievementInfo>();
            List<AchievementInfo> weeklyResultList = new List<AchievementInfo>();

            // Daily records are looked up in the daily table with true passed to
            // MakeFromGameMission. Weekly records use the weekly table with false. Records that
            // are not in the table are skipped without a log.
            for (int i = 0; i < packet.daily.Count; ++i)
            {
                MissionDailyUserData userData = packet.daily[i];

                Global_GameMission gameMissionInfo = Global_GameMissionTable.GetDMInfoFromMissionID(userData.seqMissionID);

                if (gameMissionInfo != null)
                {
                    AchievementInfo achiInfo = AchievementInfo.MakeFromGameMission(gameMissionInfo, true);

                    if (achiInfo != null)
                    {
                        achiInfo.OverrideFromDailyData(userData);
                    }

                    dailyResultList.Add(achiInfo);
                }//if (gameMissionInfo != null)
            }//for (int i = 0; i < packet.daily.Count; ++i)

            for (int i = 0; i < packet.weekly.Count; ++i)
            {
                MissionDailyUserData userData = packet.weekly[i];

                Global_GameMission gameMissionInfo = Global_GameMissionTable.GetWMInfoFromMissionID(userData.seqMissionID);

                if (gameMissionInfo != null)
                {
                    AchievementInfo achiInfo = AchievementInfo.MakeFromGameMission(gameMissionInfo, false);
                    if (achiInfo != null)
                    {
                        achiInfo.OverrideFromDailyData(userData);
                    }

                    weeklyResultList.Add(achiInfo);
                }//if (gameMissionInfo != null)
            }//for (int i = 0; i < packet.weekly.Count; ++i)

            // Puts claimable missions first in each tab, replacing the earlier lists as a whole.
            mDailyList = sortGameMissionList(dailyResultList);
            mWeeklyList = sortGameMissionList(weeklyResultList);
            //////////////////////////////////

            if (null != Action_OnLoadedGameMission)
            {
                Action_OnLoadedGameMission();

                Action_OnLoadedGameMission = null;
            }
        }
        else
        {
            PopupManager.ViewPopup1(Localization.Get("ERR_NETWORK_FAIL"), HidePopup);
        }//if (packet != null)
    }
    /// <summary>
    /// Same wait-then-parse pattern as MProgressInfoGetFunc. A transport error is ignored, so
    /// neither the lists nor the callback are touched.
    /// </summary>
    private IEnumerator MGameInfoGetFunc(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            MGameInfoGetAction(www);
        }//if (www.error == null)

        yield break;
    }
    #endregion
}
