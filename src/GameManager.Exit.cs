/*
 * Handles leaving an in-game stage and dispatches the game's state machine. The retire coroutine
 * waits for the server's reply and stops early on two known error codes. Otherwise it sets
 * PacketResult[5], calls ExitGame, copies the returned play statistics into CommonDataCenter and
 * sends an end-of-game log. ExitGame hands PVP exits to m_Processor; other modes store _nextScene
 * and let ExitScene load a scene. OnEnter, OnExit and OnUpdate look up per-state handlers in
 * dictionaries, while OnMessage indexes a handler array by message value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    #region Implementation of Using

    IEnumerator RetireHoleResponseFunc(WWW www)
    {
        yield return www;

        // When the transport reports an error, nothing is parsed and no exit happens.
        if (www.error == null)
        {
            // Deserializes the reply using PacketManager.Instance's asy and compressCD values.
            JALMETEC_PACKET.SC_RetireStageGame packet = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_RetireStageGame>(www.text,
                PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            // Cleared before the error checks, so the reward list is empty even when an error
            // popup ends the coroutine.
            CommonDataCenter.new_reward.Clear();

            // Only two error codes stop here; any other non-success code continues through the
            // normal retire handling below.
            if (packet.error_info.error_code != Shared.eErrorCode.SUCCESS)
            {
                if (packet.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }
                else if (packet.error_info.error_code == Shared.eErrorCode.ERR_NOT_EXISTS_PROGRESS_GAME)
                {
                    PacketManager.Instance.ShowNotExistsProgressGame();
                    yield break;
                }
            }

            // Set before ExitGame because both the PVP branch and ExitScene pass PacketResult[5]
            // on to m_Processor.ExitGame.
            PacketResult[5] = 1;

            CommonDataCenter.m_userInfo.picked_random_box = 0;
            instance.ShotInfo.picked_random_skill = 0;

            // Runs before the statistics below are stored; the log body reads those
            // CommonDataCenter fields afterwards, so it gets the values from this packet.
            ExitGame();

            CommonDataCenter.m_slog_TopClear = packet.topStageClear;
            CommonDataCenter.m_slog_RecentlyStage = packet.resentlyStageIndex;
            // The server's boolean becomes the "S"/"F" code that the log expects.
            CommonDataCenter.m_slog_RStageResult = packet.resentlyStageResult ? "S" : "F";
            CommonDataCenter.m_slog_TotalPlayCnt = packet.totalPlayCount;
            CommonDataCenter.m_playGameCount = packet.totalPlayCount;

            StringBuilder sb = new StringBuilder();
            //FenretoLog stage ending
            FenretoLog.LOG_GAME_GAMEEND logbody = new FenretoLog.LOG_GAME_GAMEEND();

            logbody.PlayKey = packet.gameSeq;
            logbody.PlayMode = ((int)packet.playMode).ToString();
            logbody.Stage = gameIndex;
            // A retired stage is always logged as a failure.
            logbody.Result = "F";
            logbody.AutoPlay = "N";
            logbody.Playtime = packet.playTime;
            logbody.GameRank = CommonDataCenter.m_slog_GameRank;
            logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
            logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
            logbody.TopClear = CommonDataCenter.m_slog_TopClear;
            logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
            logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
            logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;

            // Setting Length to 0 empties the shared StringBuilder so each list is built
            // separately.
            sb.Length = 0;
            // Builds "order-skill" pairs separated by commas; for example, skills 205 and 310
            // played first and second give "1-205,2-310".
            for (int i = 0; i < packet.usedSkills.Count; ++i)
            {
                Shared.UsedSkillInfo info = packet.usedSkills[i];
                if (info != null)
                {
                    sb.AppendFormat("{0}-{1}", info.play_order, info.skill_index);
                    if (i != packet.usedSkills.Count - 1) sb.Append(",");
                }
            }
            logbody.UseSkillList = sb.ToString();

            sb.Length = 0;
            // Builds "index:count" pairs in the same way; for example, item 1001 used twice gives
            // "1001:2".
            for (int i = 0; i < packet.usedItems.Count; ++i)
            {
                Shared.GenericItemInfo info = packet.usedItems[i];
                if (info != null)
                {
                    sb.AppendFormat("{0}:{1}", info.index, info.count);
                    if (i != packet.usedItems.Count - 1) sb.Append(",");
                }
            }
            logbody.UesItmeList = sb.ToString();

            logbody.GetItemIDX = string.Empty;
            logbody.UseGold = 0;
            logbody.UseCash = packet.usedCash;
            logbody.GetGold = 0;
            logbody.GetCash = 0;
            logbody.GetTee = 0;
            // Total of all per-entry counts collected in m_slog_GetStoneLv1.
            logbody.GetStoneLv1 = CommonDataCenter.m_slog_GetStoneLv1.Sum();
            logbody.MyTee = CommonDataCenter.GetTEEPEG();
            logbody.MyGold = CommonDataCenter.GetGOLD();
            logbody.MyCash = CommonDataCenter.GetCASH();
            logbody.MyStoneLv1 = NSUtils.GetRemainEnchantStoneCount();
            logbody.ModeTeeUsage = packet.usedTeeAtThisMode;
            logbody.ModePlayCnt = packet.playCountAtThisMode;
            logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
            logbody.FirstClear = "2";
            logbody.FirstFail = "2";

            sb.Length = 0;
            // Each bonus is written as "type+value,", skipping the "NONE" key; for example, type 3
            // with value 1.5 gives "3+1.5". If abilityData or Bonus is null, the field stays
            // empty.
            if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Bonus != null)
            {
                var bonusEnumerator = CommonDataCenter.abilityData.Bonus.GetEnumerator();
                while (bonusEnumerator.MoveNext())
                {
                    var item = bonusEnumerator.Current;
                    if (item.Key == "NONE") continue;
                    int bonusType = (int)item.Value.abilityType;
                    float bonusValue = item.Value.abilityValue;
                    sb.AppendFormat("{0}+{1},", bonusType, bonusValue);
                }
                if (sb.Length >= 1) sb.Remove(sb.Length - 1, 1); // 마지막 콤마 제거
            }
            logbody.Abilities = sb.ToString();

            sb.Length = 0;
            // Same encoding as Abilities, applied to the Stats collection.
            if (CommonDataCenter.abilityData != null && CommonDataCenter.abilityData.Stats != null)
            {
                var statsEnumerator = CommonDataCenter.abilityData.Stats.GetEnumerator();
                while (statsEnumerator.MoveNext())
                {
                    var item = statsEnumerator.Current;
                    if (item.Key == "NONE") continue;
                    int statsType = (int)item.Value.abilityType;
                    float statsValue = item.Value.abilityValue;
                    sb.AppendFormat("{0}+{1},", statsType, statsValue);
                }
                if (sb.Length >= 1) sb.Remove(sb.Length - 1, 1); // 마지막 콤마 제거
            }
            logbody.Stat = sb.ToString();

            logbody.ClearMission = string.Empty;

            FenretoLogManager.Instance.SendLog_GAME_GAMEEND(logbody);
            // Runs after the log is sent, replacing the server's recent-stage values with this
            // stage's index and a failure. The sent log still holds the server's values.
            CommonDataCenter.m_slog_RecentlyStage = gameIndex;
            CommonDataCenter.m_slog_RStageResult = "F";
        }
    }

    private void OnUpdate_RETIRE()
    {
    }

    private void OnExit_RETIRE()
    {
    }

    /// <summary>
    /// Marks the shot as progressed, clears flying items, stops the BGM and ends any tutorial
    /// before choosing an exit path by game mode.
    /// </summary>
    public void ExitGame(string nextScene = null)
    {
        CommonDataCenter.m_shot_progressed = true;
        Flying_ItemManager.Clear();

        SoundManager.StopBGM();

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            Tutorial_Processor.instance.Deactivate(); // Tutorial UI 미리 Deactivate.
            Tutorial_Manager.Instance.is_tutorial = false;
        }

        // PVP counts the finished hole, resets the hole score and lets m_Processor handle the
        // exit, passing nextScene through unchanged.
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP)
        {
            ++CommonDataCenter.Provider.FinishHoleCount;
            CommonDataCenter.m_progressHoleScore.Reset();

            m_Processor.ExitGame(nextScene, PacketResult[5]);

            return;
        }

        // Stored in a field because ExitScene reads _nextScene rather than taking a parameter.
        _nextScene = nextScene;

        if (CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.PVP)
        {
            ExitScene();
        }
    }

    /// <summary>
    /// With no target scene, GLOBAL mode hands off to m_Processor and every other mode returns to
    /// Scene_MainGlobal; otherwise the stored scene name is loaded. The sound list is
    /// re-initialised in every case.
    /// </summary>
    private void ExitScene()
    {
        if (_nextScene == null)
        { 
            if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.GLOBAL)
            {
                m_Processor.ExitGame(null, PacketResult[5]);
            }
            else
            {               
                SceneChanger.instance.LoadLevel("Scene_MainGlobal");               
            }
        }
        else
        {
            SceneChanger.instance.LoadLevel(_nextScene);
        }
        SoundManager.InitSoundList();
    }

    #endregion

    /// <summary>
    /// Maps scores 10, 9, 8 and 7 to target numbers 1 to 4; for example, a score of 9 gives
    /// target_number 2 and the GOOD sound. Any other score still updates target_score and the UI
    /// but leaves target_number unchanged and plays no sound.
    /// </summary>
    public void SetTargetScore(int score, int idx)
    {
        target_score = score;

        switch (score)
        {
            case 10:
                target_number = 1;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_GOOD);
                break;
            case 9:
                target_number = 2;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_GOOD);
                break;
            case 8:
                target_number = 3;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_NORMAL);
                break;
            case 7:
                target_number = 4;
                SoundManager.PlayEffectSound(eEffectSound.STAGE_HIT_TARGET_NORMAL);
                break;
        }

        Shared.StageStepInfo info = Shared.ThreadSafeSingleton<Shared.Global_StageTable>.Instance.GetStepInfo(gameIndex);
        if (info != null)
        {
            // idx selects the flying object on the map picked by the current maplist_idx; the UI
            // is notified only when both the step info and the object exist.
            Shared.FlyingObj obj = Shared.FlyingObjTable.GetFlyingObject(info.baseInfo.map[CommonDataCenter.m_GlobalStageModeData.maplist_idx], idx);
            if (obj != null)
            {
                InGameUI.OnMsg_TargetScore(score, obj);
            }
        }
    }

    #region Implementation of State

    protected override void OnMessage(InGameMessage message)
    {
        // The handler array is indexed by the message's integer value, so its order must match
        // InGameMessage. The club is repositioned after every message.
        m_InGameMsgFunc[(int)message]();
        RepositionClub();
    }

    protected override void OnEnter(InGameState state)
    {
        // States without an enter handler also skip the bounceThreshold change.
        if (m_OnEnterFunc.ContainsKey(state))
        {
            // 게임 속도 개선. 씬마다 바꿀 필요가 있어서 여기 넣었음.
            Physics.bounceThreshold = 2f;

            m_OnEnterFunc[state]();
        }
    }

    protected override void OnExit(InGameState state)
    {
        if (m_OnExitFunc.ContainsKey(state))
            m_OnExitFunc[state]();
        
    }

    protected override void OnUpdate()
    {
		// Runs on every update before the current state's handler.
		DoCheat();
        InGameState state = GetState();
        if (m_OnUpdateFunc.ContainsKey(state))
            m_OnUpdateFunc[state]();
    }
    #endregion

    /// <summary>
    /// In PVP, "TimeOut" is passed on to m_Processor; in other modes ExitScene would load it as a
    /// scene name.
    /// </summary>
    private void RetirePVPGameOverTime()
    {
        ExitGame("TimeOut");
    }

    private void NoticeStageEvent()
    {
        // Stage event notices apply only to GLOBAL mode.
        if (CommonDataCenter.GameModeGlobal != Shared.eGameModeGlobal.GLOBAL)
        {
            return;
        }

        int step = CommonDataCenter.m_GlobalStageModeData.game_idx;
        List<Shared.EventInfoStageClear> infoList = CommonDataCenter.FindStageEventByStepIndex(step);
        if (infoList.Count <= 0)
        {
            return;
        }

        // 한 스템당 여러개의 이벤트일 수 있지만 일단.. 하나만.
        Shared.EventInfoStageClear eventInfo = infoList[0];
        // The format string receives the goal result as {0}, the reward name as {1} and the
        // quantity as {2}; the reward name stays empty when the item index is not found in the
        // item table.
        string goalResult = NSUtils.ToStringHoleResultType(eventInfo.m_GoalResult);
        string rewardName = string.Empty;

        Shared.ItemInfo itemInfo = Shared.Global_ItemTable.GetItemInfo(eventInfo.m_ItemIndex);
        if (itemInfo != null)
        {
            rewardName = Localization.Get(itemInfo.item_name);
        }

        string tempString = Localization.Get("EVENT_INGAME_NOTICE");
        // Challenge mode uses its own localized template with the same arguments.
        if (true == CommonDataCenter.m_GlobalStageModeData.isChallengeMode)
        {
            tempString = Localization.Get("EVENT_INGAME_NOTICE_CHALLENGE");
        }
        string info = string.Format(tempString, goalResult, rewardName, eventInfo.m_ItemQty);
        PopupManager.ViewInGameNotify(info);
    }

    private void SendFenretoLog(int gameResult)
    {
        
    }
}
