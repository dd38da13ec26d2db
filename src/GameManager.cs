/*
 * Runs the intro stretch of each hole in the in-game state machine, from leaving game setup up to
 * the first swing state. OnExit_GAME_SETTING builds pointList, which OnEnter_INTRO later hands to
 * the hole guide cone. The INTRO_PVP and INTRO states wait for a tap, a timeout or the end of the
 * cone flight. They then route to the PVP order draw, challenge betting, another player's shot
 * scene, the character entrance, or the ready-to-putt and ready-to-shot states. GetUsersShotOrder
 * writes each player's currentOrder. READY_TO_SHOT places the ball, sets the lie, runs stories or
 * skills and hands off to SHOT_STEP_1.
 */
using UnityEngine;
using Shared;

using System.Collections.Generic;
using System.Linq;

using FaceMaker;

/// <summary>
/// 인게임 사전 연출씬에 대한 상태를 관리하는 글로벌 상태머신.
/// </summary>
public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    #region = State Functions =

    /// <summary>
    /// Leaving setup prepares what the intro needs. pointList must be filled here, because
    /// OnEnter_INTRO passes it to holeGuideCone.Init.
    /// </summary>
    private void OnExit_GAME_SETTING()
    {
	// Put the remaining coins that are not copied by copyCoins method, so that they are always the same.
        if (!bCoinLoaded)
        {
            // bCoinLoaded makes this run only on the first exit from setup, so the remaining coins
            // are not created twice.
            Flying_ItemManager.CreateRemainingCoins();
            bCoinLoaded = true;
        }

        Flying_ItemManager.EffectClear();

        // Pvp 모드일 경우 트레일 설정값 변경.
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
        {
            // The byte counter works because pvpUserData is indexed from 0 upward; each entry
            // without a ballTrailer is skipped entirely.
            for (byte i = 0; i < pvpUserData.Count; ++i)
            {
                if (pvpUserData[i].ballTrailer != null)
                {
                    TrailRenderer renderer = pvpUserData[i].ballTrailer.gameObject.GetComponent<TrailRenderer>();
                    
                    if (renderer != null)
                    {
                        renderer.castShadows = true;
                        renderer.receiveShadows = true;
                        // The trail material is picked by the player's slot number, so
                        // BallTrailMat needs an entry for every slot in use.
                        renderer.material = BallTrailMat[pvpUserData[i].slotNum];
                        renderer.useLightProbes = false;

                        // The trail lasts 1.5 seconds and tapers from width 2 to 0.5. With
                        // autodestruct off, Unity keeps the trail object when the ball stops
                        // moving.
                        renderer.time = 1.5f;
                        renderer.startWidth = 2f;
                        renderer.endWidth = 0.5f;
                        renderer.autodestruct = false;
                    }

                    // Each slot gets its own user effect object from pvpUserEffectManager, and it
                    // is initialized right after it is attached.
                    pvpUserData[i].ballTrailer.pvpUserEffect = pvpUserEffectManager.Obj_UserEffect[pvpUserData[i].slotNum];
                    pvpUserData[i].ballTrailer.pvpUserEffect.Initialize();
                }
            }
        }

        // The guide path is rebuilt from scratch each time. It starts 0.05 above the shot start,
        // so the first point is not buried in the ground.
        pointList.Clear();
        pointList.Add(shot_start_pos + Vector3.up * 0.05f);
        Vector3 prev = Ground.TEE_POSITION;
        for (int i = 0; i < Ground.TargetList.Count; ++i) {
            // A target is kept only if it lies more than 100 units away in 2D from the last kept
            // point and is off the green. Example: with the tee at 0 and targets at 80, 150 and
            // 260 along one line, 80 is dropped, 150 is kept (150 from the tee) and 260 is kept
            // (110 from 150). The comparison starts at TEE_POSITION, not at the shot start.
            if (NSUtils.GetDistance2D(prev, Ground.TargetList[i]) > 100.0f && !Ground.IsInGreen(Ground.TargetList[i])) {
                prev = Ground.TargetList[i];
                // Only the x and z of the target are used; the height comes from the ground
                // intersection at that point.
                pointList.Add(Ground.IntersectPoint(prev.x, prev.z));
            }
        }

        // The path always ends at the hole cup, so it holds at least the start point and the cup.
        pointList.Add(Ground.HOLECUP_POSITION);

        LoadingPanelManager.HideLoadingTip();
    }

    /// <summary>
    /// Pvp 디스플레이 창 표시
    /// </summary>
    private void OnEnter_INTRO_PVP()
    {
        // Resets the expression to NORMAL, but only when the character has a FaceMaker face
        // attached.
        face = FaceMaker.Face.NORMAL;
        if (character != null && (character as FaceMaker.Character).face != null)
        {
            (character as FaceMaker.Character).face.mkFace(face);
        }

        // Snaps the stored start height to the ground under the start x/z, so the shot starts on
        // the surface.
        Vector3 shot_pos = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
        ShotInfo.shot_init.start_y = shot_pos.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);
        
        if (ShotInfo.is_shot == 0)
        {
            Vector3 diff = recommended_dest - shot_start_pos;
            // The aim angle comes from the vector toward the recommended view point, plus a
            // quarter turn. Example: a diff pointing straight along +z gives Atan2(1,0) = π/2,
            // plus π/2 = π. This only happens while ShotInfo.is_shot is 0; otherwise the stored
            // angle is kept.
            this.ShotInfo.shot_angle = Mathf.Atan2(diff.z, diff.x) + Mathf.PI * 0.5f;
        }
        
        // deactivate club
        userData.mainChar.DeactiveTool();
        // During the PVP intro the club, the player meta and the shot predictor are hidden, so
        // only the intro camera view is shown.
        userData.SetMetaActive(false);
        this.ShotPredictor.Deactivate(false);

        // Deactivate
        this.m_is_in_mapview = false;
        // The ball and putting grid stay hidden until READY_TO_SHOT or the putting states turn
        // them back on.
        ball.gameObject.SetActive(false);
        this.PuttingGrid.gameObject.SetActive(false);

        // The skip message tells the player that a tap ends the intro, which OnUpdate_INTRO_PVP
        // checks every frame.
        this.InGameUI.SkipMsg.gameObject.SetActive(true);
        CameraManager.SendMessage(eCameraMessage.Transit_Intro_PVP);
    }

    /// <summary>
    /// A tap ends the PVP intro and routes to the next state. Without a tap, the state moves on to
    /// the regular INTRO after 4 seconds, once is_pvp_intro_end is set.
    /// </summary>
    private void OnUpdate_INTRO_PVP()
    {
        // 인트로 인게임 UI : 이븐파/언더파/내 경기결과
        if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            // Before routing, the camera is cleared, all UI is hidden and the characters in slots
            // 0 to 3 are hidden, so the next state starts from an empty scene.
            CameraManager.SetState_Static(eCameraState.None);
            InGameUI.HideAllUI();
            
            // Checks exactly four slots; empty slots return null from GetUserData and are skipped.
            for (int i = 0; i < 4; ++i)
            {
                if (GetUserData(i, false) != null)
                {
                    GetUserData(i, false).character.gameObject.SetActive(false);
                }
            }

            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            {
                // 플레이어 순위표 표시 : 파3의 첫번째 티샷 상태에서만 진행
                if (!is_order_draw_pass && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                {
                    // The order draw runs only on the first hole order before the draw has been
                    // passed, outside social battles, and with more than one player item.
                    // Otherwise control falls through to the common routing below.
                    if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL && CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                    {
                        SetState(InGameState.PVP_ORDER_DRAW);
                        return;
                    }
                }
                else
                {
                    // is_order_draw_pass is consumed here, so the next pass through this routing
                    // on hole 1 can offer the draw again.
                    if (is_order_draw_pass)
                    {
                        is_order_draw_pass = false;
                    }

                    // If the player whose turn it is exists and is not the local user, their shot
                    // is replayed before the local player can act.
                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }
                }
            }

            // Challenge betting comes only in rank battle challenge mode on the first map;
            // otherwise a green start goes to putting and anything else goes to the full shot.
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.RANK_BATTLE && CommonDataCenter.m_GlobalStageModeData.isChallengeMode && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
            {
                SetState(InGameState.CHALLENGE_BETTING);
            }
            else if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
            // Returning here keeps the timeout check below from running in the same frame after a
            // state change.
            return;
        }

        // 일정 시간 후에 이벤트(CameraManager에서 발생)가 발생되지 않았다면 인트로 상태로 진행
        if (GetElapsedTimeInState() >= 4.0f && is_pvp_intro_end)
        {
            // Both the 4-second wait and is_pvp_intro_end are needed; until the flag is set, the
            // PVP intro stays up with no time limit.
            SetState(InGameState.INTRO);
            return;
        }
    }

    /// <summary>
    /// Nothing needs undoing on exit, because the next state's enter handler sets the objects it
    /// uses.
    /// </summary>
    private void OnExit_INTRO_PVP()
    {
        
    }

    /// <summary>
    /// The hole flyover starts here. The character is hidden and the guide cone is started on the
    /// path built when setup ended.
    /// </summary>
    private void OnEnter_INTRO()
    {
        // The club is repositioned before the tool is turned off, so it is in place when
        // INTRO_CHARACTER_ENTER turns it back on.
        RepositionClub();
        face = FaceMaker.Face.NORMAL;
        if (character != null && (character as FaceMaker.Character).face != null) {
            (character as FaceMaker.Character).face.mkFace(face);
        }
        
        Vector3 shot_pos = Ground.IntersectPoint(ShotInfo.shot_init.start_x, ShotInfo.shot_init.start_z);
        ShotInfo.shot_init.start_y = shot_pos.y;
        
        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        if(ShotInfo.is_shot == 0)
        {
            Vector3 diff = recommended_dest - shot_start_pos;
            this.ShotInfo.shot_angle = Mathf.Atan2(diff.z, diff.x) + Mathf.PI * 0.5f;
        }

        // deactivate club
        this.m_is_in_mapview = false;
        mainChar.DeactiveTool();

        // Deactivate
        ball.gameObject.SetActive(false);
        // The character stays hidden during the flyover and is shown again in
        // OnEnter_INTRO_CHARACTER_ENTER.
        mainChar.gameObject.SetActive(false);
        this.PuttingGrid.gameObject.SetActive(false);

        CameraManager.SendMessage(eCameraMessage.Transit_Intro);

        // message
        InGameUI.OnMsg_Intro();
        // pointList must already be filled by OnExit_GAME_SETTING; the cone follows it and turns
        // itself off at the end.
        holeGuideCone.Init(pointList);
        this.ShotPredictor.Deactivate(false);
        
        // The loading popup opened here is closed in OnExit_INTRO, so it covers the whole INTRO
        // state.
        PanelManager.GetPanel("Popup_Loading").GetComponent<InGame_Popup_Loading>().Activate();
    }

    /// <summary>
    /// A tap uses the same routing as the PVP intro, but it does not hide the characters or reset
    /// the camera. When the guide cone has finished by itself, the default next step is the
    /// character entrance instead of the ready states.
    /// </summary>
    private void OnUpdate_INTRO()
    {
        if(Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            {
                if (!is_order_draw_pass && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                {
                    if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL && CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                    {
                        SetState(InGameState.PVP_ORDER_DRAW);
                        return;
                    }
                }
                else
                {
                    if (is_order_draw_pass)
                    {
                        is_order_draw_pass = false;
                    }

                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }
                }
            }

            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.RANK_BATTLE && CommonDataCenter.m_GlobalStageModeData.isChallengeMode && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
            {
                SetState(InGameState.CHALLENGE_BETTING);
            }
            else if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
            return;
        }

        // holeGuideCone turning itself off marks the end of the flyover path.
        if (!holeGuideCone.gameObject.activeSelf)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            {
                if (!is_order_draw_pass && CommonDataCenter.Provider.CurrentHoleOrder == 1)
                {
                    if (CommonDataCenter.m_BattleGameType != BattleGameType.SOCIAL && CommonDataCenter.m_PVPUserInfoUI_ItemList.Count > 1)
                    {
                        SetState(InGameState.PVP_ORDER_DRAW);
                        return;
                    }
                }
                else
                {
                    if (is_order_draw_pass)
                    {
                        is_order_draw_pass = false;
                    }

                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }
                }
            }
            // Reached when no PVP branch returned. This includes hole 1 before the draw in a
            // social battle or with a single player, where the draw is skipped.
            SetState(InGameState.INTRO_CHARACTER_ENTER);
        }
    }

    private void OnExit_INTRO()
    {
        // The cone is stopped explicitly, because a tap can leave INTRO before the flyover has
        // finished.
        holeGuideCone.Deactive();

        PanelManager.GetPanel("Popup_Loading").GetComponent<InGame_Popup_Loading>().Deactivate();
        
        // In rank battle, on the first shot of the first map, the server time at the end of
        // loading is recorded for missions.
        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.RANK_BATTLE && 
            shot_number == 1 &&
            CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
        {
            MissionDataCenter.SetLoadingEndTime(Time_Handler.ServerTime);
        }
    }

    /// <summary>
    /// Opens the order draw popup and seeds it with each player's current order, in pvpUserData
    /// order, as the previous grades.
    /// </summary>
    private void OnEnter_PVP_ORDER_DRAW()
    {
        // UI팝업 on
        UIPanel panel = PanelManager.GetPanel("InGameUI_PVPOrderDraw");
        
        panel.gameObject.SetActive(true);
        InGameUI_PVPOrderDraw comp_panel = panel.GetComponent<InGameUI_PVPOrderDraw>();
        if(comp_panel != null )
        {
            // The array has one entry per pvpUserData item; position i holds that user's
            // currentOrder, which GetUsersShotOrder may have set to 0.
            int[] prev_order = new int[pvpUserData.Count];
            for (int i = 0; i < pvpUserData.Count; ++i) {
                prev_order[i] = pvpUserData[i].currentOrder;
            }
            comp_panel.PersonSetting(pvpUserData.Count);
            comp_panel.GradeInit(prev_order);
        }
        
        // UI데이터 숨김
        InGameUI.onMsg_INTRO_CHARACTER_ENTER();
    }

    /// <summary>
    /// Polls the popup every frame until it reports isEndProduction. Then it hides the popup and
    /// routes the same way as the intros, without touching is_order_draw_pass.
    /// </summary>
    private void OnUpdate_PVP_ORDER_DRAW()
    {
        UIPanel panel = PanelManager.GetPanel("InGameUI_PVPOrderDraw");
        if(panel != null)
        {
            InGameUI_PVPOrderDraw comp_panel = panel.GetComponent<InGameUI_PVPOrderDraw>();
            if(comp_panel)
            {
                if(comp_panel.isEndProduction)
                {
                    panel.gameObject.SetActive(false);

                    // Another player's turn takes priority over betting and the local ready
                    // states.
                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }

                    if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.RANK_BATTLE && CommonDataCenter.m_GlobalStageModeData.isChallengeMode && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
                    {
                        SetState(InGameState.CHALLENGE_BETTING);
                    }
                    else if (is_start_green)
                    {
                        SetState(InGameState.READY_TO_PUTT);
                    }
                    else
                    {
                        SetState(InGameState.READY_TO_SHOT);
                    }
                }
                else
                {
                    // The production is still running, so the state stays unchanged this frame.
                    return;
                }
            }
        }        
    }

    /// <summary>
    /// The order draw popup is hidden in the update handler before the state changes, so no cleanup
    /// is left for exit.
    /// </summary>
    private void OnExit_PVP_ORDER_DRAW()
    {
    }

    /// <summary>
    /// Opens the betting popup for challenge mode and hides the intro UI data behind it.
    /// </summary>
    private void OnEnter_CHALLENGE_BETTING()
    {
        // 도전빙고 베팅전용 유아이팝업
        UIPanel panel = PanelManager.GetPanel("Panel_ChallengeBetting");

        panel.gameObject.SetActive(true);
        Panel_ChallengeBetting comp_panel = panel.GetComponent<Panel_ChallengeBetting>();
        if (comp_panel != null)
        {
            comp_panel.InitPopup();
        }

        // UI데이터 숨김
        InGameUI.onMsg_INTRO_CHARACTER_ENTER();
    }

    /// <summary>
    /// The betting popup shows it is done by deactivating its own GameObject; only then does
    /// routing go on.
    /// </summary>
    private void OnUpdate_CHALLENGE_BETTING()
    {
        UIPanel panel = PanelManager.GetPanel("Panel_ChallengeBetting");
        if (panel != null)
        {
            Panel_ChallengeBetting comp_panel = panel.GetComponent<Panel_ChallengeBetting>();
            if (comp_panel)
            {
                if (!comp_panel.gameObject.activeSelf)
                {
                    panel.gameObject.SetActive(false);

                    if (GetUserData(cur_pvp_user_order, true) != null && !GetUserData(cur_pvp_user_order, true).isMe)
                    {
                        SetState(InGameState.PVP_USER_SHOT_SCENE);
                        return;
                    }

                    // Challenge betting is not checked again here, so finishing the bet cannot
                    // lead back into CHALLENGE_BETTING.
                    if (is_start_green)
                    {
                        SetState(InGameState.READY_TO_PUTT);
                    }
                    else
                    {
                        SetState(InGameState.READY_TO_SHOT);
                    }
                }
                else
                {
                    return;
                }
            }
        }
    }

    private void OnExit_CHALLENGE_BETTING()
    {
    }
    /// <summary>
    /// 유저데이터에서 현재 순위를 참조 isShotResult: 샷 결과시 true 
    /// </summary>
    /// <returns></returns>
    public bool GetUsersShotOrder(bool isShotResult = false)
    {
        // Outside a shot result, the turn pointer goes back to the first player.
        if (!isShotResult)
        {
            cur_pvp_user_order = 1;
        }

        int currentOrder = 0;

        // 이모션 소셜아레나는 특별함
        if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL)
        {
            // First pass in social mode: only the local user can get order 1, and only if the game
            // is not cleared and playHoleCount equals the previous hole order, meaning every
            // earlier hole has been played. All others are reset to 0.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
            {
                PVPUserInfoUI_Item user = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                if (GetUserData(user.slotNum, false) == null)
                {
                    continue;
                }

                // 자기 자신은 게임 상태 통해서 참여권을 획득
                if (user.self)
                {
                    if (!user.game_clear && user.playHoleCount == CommonDataCenter.Provider.CurrentHoleOrder - 1)
                    {
                        // 참가권이 있는 상태
                        currentOrder = 1;
                    }

                    GetUserData(user.slotNum, false).currentOrder = currentOrder;
                    cur_pvp_user_max_order = (byte)currentOrder;

                    // 치는 중이라는게 보장되어 있으니 이 리스트 안에 최소한 1개 이상의 샷이 존재 - 다른 쪽은 이 부분 서버 처리에서 최소한의 안전장치가 있지만... 소셜 아레나는 아직 없음
                    if (user.shotResultNotifyQueue.Count > cur_pvp_scene_shot_max_count)
                    {
                        // cur_pvp_scene_shot_max_count only ever grows here, up to the size of the
                        // local user's notification queue.
                        cur_pvp_scene_shot_max_count = user.shotResultNotifyQueue.Count;
                    }
                }
                else
                {
                    GetUserData(user.slotNum, false).currentOrder = 0;
                }
            }

            // Second pass: every user still at 0 takes the next order for each queued notification
            // on this hole whose shotnum equals shot_number. Example: if the local user holds
            // order 1 and two others each have one match, they get 2 and 3.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
            {
                PVPUserInfoUI_Item user = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                if (GetUserData(user.slotNum, false) == null)
                {
                    continue;
                }

                if (GetUserData(user.slotNum, false).currentOrder == 0)
                {
                    for (int j = 0; j < user.shotResultNotifyQueue.Count; ++j)
                    {
                        SC_UserShotResultNotify data = user.shotResultNotifyQueue[j];
                        if (data == null)
                        {
                            continue;
                        }

                        if (data.holenum == CommonDataCenter.Provider.CurrentHoleOrder)
                        {
                            if (shot_number >= 1)
                            {
                                if (shot_number == (byte)data.shotnum)
                                {
                                    ++currentOrder;
                                    GetUserData(user.slotNum, false).currentOrder = currentOrder;
                                    cur_pvp_user_max_order = (byte)currentOrder;
                                }
                            }

                            // The largest shot number seen on this hole is tracked, even for
                            // entries that did not match shot_number.
                            if (data.shotnum > cur_pvp_scene_shot_max_count)
                            {
                                cur_pvp_scene_shot_max_count = data.shotnum;
                            }
                        }
                    }
                }
            }

            return true;
        }

        // order_list points to the shared m_PlayerOrder list, so the Clear and Add below change
        // that list for every other reader as well.
        List<int> order_list = CommonDataCenter.m_PlayerOrder;
        if (CommonDataCenter.m_PVPUserInfoUI_ItemList.Count == 1)
        {
            order_list.Clear();
            order_list.Add(0);
        }

        // For a tee shot while the local hole is still open, order comes from the fixed player
        // order on hole 1 and from the previous hole's grades on later holes.
        bool isTeeShot = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);
        if (isTeeShot && !is_my_current_hole_end)
        {
            if (CommonDataCenter.Provider.CurrentHoleOrder == 1)
            {
                for (int i = 0; i < order_list.Count; i++)
                {
                    InGameUserMeta userMeta = pvpUserData.Find(x => x.slotNum == order_list[i]);
                    if (userMeta != null)
                    {
                        // The order uses the list position, so a slot missing from pvpUserData
                        // leaves a gap. Example: with [2,0,1] and slot 0 missing, slot 2 gets 1
                        // and slot 1 gets 3.
                        currentOrder = i + 1;
                        userMeta.currentOrder = currentOrder;
                        cur_pvp_user_max_order = (byte)currentOrder;
                    }
                }
            }
            else
            {
                // 이전 홀에서 플레이 순위
                order_list = CommonDataCenter.m_PVPPrevGradeList.Values.ToList();
                // The previous grades are used in the dictionary's enumeration order, and slots
                // with no user data are skipped without shifting later orders.
                for (int j = 0; j < order_list.Count; j++)
                {
                    if (GetUserData(order_list[j], false) == null)
                    {
                        continue;
                    }

                    currentOrder = j + 1;
                    GetUserData(order_list[j], false).currentOrder = currentOrder;
                    cur_pvp_user_max_order = (byte)currentOrder;
                }
            }

            return true;
        }

        // For the first non-tee shot, the fixed player order is used. From the second shot on,
        // players are reordered so the one farthest from the cup plays first.
        if (shot_number >= 1)
        {
            if (shot_number != 1)
            {
                // The SortedDictionary keeps distances in ascending order, keyed by distance with
                // the slot as the value.
                SortedDictionary<float, int> cupDic = new SortedDictionary<float, int>();

                for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
                {
                    PVPUserInfoUI_Item user = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];

                    for (int j = 0; j < user.shotResultNotifyQueue.Count; ++j)
                    {
                        if (user.shotResultNotifyQueue[j].holenum == CommonDataCenter.Provider.CurrentHoleOrder)
                        {
                            // A local user whose hole has ended stops at their first entry for
                            // this hole and is left out of the ranking.
                            if (user.self && is_my_current_hole_end)
                            {
                                break;
                            }

                            // Only the result of the previous shot (shot_number - 1) counts, and
                            // only the first such entry per user, because of the break below.
                            if (shot_number - 1 == (byte)user.shotResultNotifyQueue[j].shotnum)
                            {
                                // 홀컵에까지 이동 거리에서 가장 적게 남은 플레이어 순서대로
                                Vector3 result_pos = new Vector3(user.shotResultNotifyQueue[j].epos.x,
                                                                user.shotResultNotifyQueue[j].epos.y,
                                                                user.shotResultNotifyQueue[j].epos.z);

                                float dis = NSUtils.GetDistance2D(result_pos, Ground.HOLECUP_POSITION);
                                // SortedDictionary.Add throws on a duplicate key, so a tie is
                                // first shifted by a random amount within ±0.05.
                                if (cupDic.ContainsKey(dis))
                                {
                                    dis += Random.Range(-0.05f, 0.05f);
                                }

                                cupDic.Add(dis, user.slotNum);
                                break;
                            }
                        }
                    }
                }

                // Reversing the ascending list puts the farthest player first. Example: distances
                // 12 (slot 0), 40 (slot 1) and 5 (slot 2) sort to [2,0,1], which reverses to
                // [1,0,2]. Slot 1 plays first, then slot 0, then slot 2.
                order_list = cupDic.Values.ToList();
                order_list.Reverse();
            }

            for (int i = 0; i < order_list.Count; ++i)
            {
                if (GetUserData(order_list[i], false) == null)
                {
                    continue;
                }

                currentOrder = i + 1;
                GetUserData(order_list[i], false).currentOrder = currentOrder;
                cur_pvp_user_max_order = (byte)currentOrder;
            }

            // Every user index that is not in order_list and has user data is set to order 0, so
            // they sit out this turn.
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
            {
                if (!order_list.Contains(i) && GetUserData(i, false) != null)
                {
                    GetUserData(i, false).currentOrder = 0;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows the character walking in with the club. It picks one of three entrance animations, and
    /// that animation's length becomes the state's duration.
    /// </summary>
    private void OnEnter_INTRO_CHARACTER_ENTER()
    {
        face = FaceMaker.Face.NORMAL;
        if (character != null && (character as FaceMaker.Character).face != null) {
            (character as FaceMaker.Character).face.mkFace(face);
        }

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);

        if (ShotInfo.is_shot == 0)
        {
            Vector3 diff = recommended_dest - shot_start_pos;
            this.ShotInfo.shot_angle = Mathf.Atan2(diff.z, diff.x) + Mathf.PI * 0.5f;
        }

        // Activate
        mainChar.gameObject.SetActive(true);
        ball.gameObject.SetActive(false);

        // Activate Tool
        mainChar.ActiveTool(true);
        this.PuttingGrid.gameObject.SetActive(false);
        RepositionClub();

        // Play Animation
        int r = Random.Range(0, 3);
        // Random.Range with int bounds excludes the upper bound, so r is 0, 1 or 2. The third
        // animation is given 5.5 seconds; the other two get 4.
        if (r == 0) {
            character.PlayAnimation(eAnimation.SHOT_ENTER_1);
            state_update_time = 4.0f;
        } else if (r == 1) {
            character.PlayAnimation(eAnimation.SHOT_ENTER_2);
            state_update_time = 4.0f;
        } else {
            character.PlayAnimation(eAnimation.SHOT_ENTER_3);
            state_update_time = 5.5f;
        }
        character.SetTransparency(1.0f);

        // Say a Voice
        if (hole_number == 1) {
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_1ST, 0.5f);
        } else {
            // Par and strokes are added up over the valid holes before this one; shot_score_array
            // is zero-based, hence i-1. Example: two earlier par-4 holes played in 5 and 3 give
            // par 8 against 8 strokes, which plays the ENTER_GOOD voice.
            int sum_par = 0;
            int sum_strokes = 0;
            for (int i = 1; i <= (int)constants.MAX_HOLE_SINGLE_GAME; ++i) {
                if(score_list_before_this_hole.IsValidHole(i)) {
                    sum_par += course_info.GetHoleInfo(i).Par;
                    sum_strokes += score_list_before_this_hole.shot_score_array[i-1];
                }
            }
            if (sum_par >= sum_strokes) {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_GOOD, 0.5f);
            } else if (sum_par < sum_strokes) {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.ENTER_BAD, 0.5f);
            }
        }

		// The event object appears only for a ball whose name contains "ball12". It sits behind
		// the ball at an offset rotated by current_angle and faces the opposite way.
		// genEventEffect is reset, so its burst effect plays once in the update handler.
		if (eventObject != null && ball.name.Contains("ball12")) {
			eventObject.SetActive (true);
			Vector3 baseString = new Vector3(-0.0125f, 0f, -0.45f);
			Vector3 rotatedString = NSUtils.RotateVectorYAxis (baseString, current_angle);
			eventObject.transform.localPosition = shot_start_pos + rotatedString;
			eventObject.transform.localEulerAngles = -Vector3.up * (current_angle * Mathf.Rad2Deg);

			genEventEffect = false;
		}

        // message
        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
        this.ShotPredictor.Deactivate(false);
        InGameUI.onMsg_INTRO_CHARACTER_ENTER();

        // A hole that starts on the green swaps in the long putter right after the generic tool
        // was turned on.
        if (is_start_green && mainChar != null)
            mainChar.ActiveTool(eClubDetailType.PUTT_LONG, false);

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
        {
            // is_character_enter tells OnEnter_READY_TO_SHOT that the PVP arrangement is already
            // done, so it is not repeated.
            is_character_enter = true;
            PvpCharacterArrangement(true, shot_start_pos);
        }
    }

    private void OnUpdate_INTRO_CHARACTER_ENTER()
    {
        // Waits out the entrance animation time that OnEnter set, then routes like the intros,
        // without the PVP checks.
        if (GetElapsedTimeInState() >= state_update_time)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.RANK_BATTLE && CommonDataCenter.m_GlobalStageModeData.isChallengeMode && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
            {
                SetState(InGameState.CHALLENGE_BETTING);
            }
            else if (is_start_green)
            {
                SetState(InGameState.READY_TO_PUTT);
            }
            else
            {
                SetState(InGameState.READY_TO_SHOT);
            }
            return;
        }

        // While waiting, the aim angle is kept up to date every frame.
        SetReadyToShotAngle();

		if (eventObject && eventObject.activeSelf) { 
			// Once the first child's animation stops, the stress effect is spawned at the object,
			// and the object is hidden; genEventEffect stops it from firing again.
			if( !eventObject.transform.GetChild(0).animation.isPlaying && !genEventEffect){
				EffectGenerator.GenerateEffectPrefab (eInGameEffect.EVENT_STRESS, eventObject.transform.position, Vector3.zero, gameObject).GetComponent<ParticleEffectManager>();
				eventObject.SetActive(false);
				genEventEffect = true;
			}
		}
    }

    private void OnExit_INTRO_CHARACTER_ENTER()
    {
    }

    /// <summary>
    /// Puts the ball and character into the pre-swing pose, sets wind and lie, and runs any rank
    /// battle stories or skills. After 0.2 seconds the state moves to SHOT_STEP_1.
    /// </summary>
    private void OnEnter_READY_TO_SHOT()
    {
        // Effects left from earlier states are cleared first, so they do not overlap the new shot.
        EffectGenerator.DestroyAllEffect();

        // flags
        this.m_ball_ready = true;

        // environment
        this.ShotInfo.shot_init.wind_dir = CommonDataCenter.game_environment.wind_dir;
        this.ShotInfo.shot_init.wind_speed = CommonDataCenter.game_environment.wind_speed;

        // shotinfo
        string surface;
        // The ball is placed on the ground point under the shot start, and the surface name found
        // there sets the lie below.
        Vector3 shot_pos = Ground.IntersectPoint(shot_start_pos.x, shot_start_pos.z, out surface);
        ball.transform.localPosition = shot_pos;
        this.ShotInfo.shot_init.start_y = shot_pos.y;

        RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);
        
        if(ShotInfo.is_shot == 0)
        {
            Vector3 diff = recommended_dest - shot_start_pos;
            // The aim is recalculated only when no shot info exists yet and
            // CommonDataCenter.m_shot_progressed is set.
            if(CommonDataCenter.m_shot_progressed)
                this.ShotInfo.shot_angle = Mathf.Atan2(diff.z, diff.x) + Mathf.PI * 0.5f;
        }
        
        // The tee zone wins over the surface name. A surface that matches none of the names leaves
        // ShotLandType as it was.
        bool is_tee = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);
        // let's figure out registered club
        if (is_tee) {
            this.ShotLandType = eShotLandType.TEESHOT;
        }
        else if (surface == "Fairway") {
            this.ShotLandType = eShotLandType.FAIRWAY;
        }
        else if (surface == "Rough") {
            this.ShotLandType = eShotLandType.ROUGH;
        }
        else if (surface == "Bunker") {
            this.ShotLandType = eShotLandType.BUNKER;
        }
        else if (surface == "Green") {
            this.ShotLandType = eShotLandType.GREEN;
        }

        // Deactivate
        this.m_is_in_mapview = false;
        // Map view zoom and exploration offset are reset, so the next map view opens from its
        // default framing.
        CameraManager.map_view_size = 60.0f;
        CameraManager.delta_exploring = Vector2.zero;

        // UI
        this.InGameUI.OnMsg_ReadyToShot();
        // With shot info present, the stored club is selected again, so the club changer matches
        // the pending shot.
        if (ShotInfo.is_shot != 0)
        {
            this.InGameUI.ClubChanger.SelectTool(this.ShotInfo.shot_club_number, true);
        }

        // Activate
        ball.gameObject.SetActive(true);
        ball.SendMessage(eBallMessage.Transit_ReadyToShot);
        ball.rigidbody.useGravity = true;
        mainChar.gameObject.SetActive(true);

        // Activate Club
        mainChar.ActiveTool(false);
        mainChar.ActiveClubEffect(true);
        mainChar.ActiveClubTrailEffect(false);

        // The PVP arrangement runs here only when the character entrance has not done it already;
        // the flag is cleared so the next shot arranges again.
        if (!is_character_enter)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode)
            {
                PvpCharacterArrangement(true, shot_start_pos);
            }
        }
        else
        {
            is_character_enter = false;
        }
        // Play Animation
        int r = Random.Range(0, 2);
        // r is 0 or 1, choosing between the two idle drive animations.
        if (r == 0) {
            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_1);
        } else {
            character.PlayAnimation(eAnimation.SHOT_IDLE_DRIVE_2);
        }
        character.SetTransparency(1.0f);

        RepositionClub();

        // Deactivate
        this.PuttingGrid.gameObject.SetActive(false);
        this.PuttingBallPredictor.gameObject.SetActive(false);

        // Camera
        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);

        // Gravity
        Physics.gravity = new Vector3(0, -10, 0);

        // The tutorial can change the shot angle through the ref parameter, after the default
        // angle has been set.
        if (Tutorial_Processor.instance != null)
        {
            Tutorial_Processor.instance.Process_ShotAngle(ref ShotInfo);
        }

        this.ShotPredictor.Activate();

        if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.RANK_BATTLE)
        {
            // Shot number 0 is raised to 1, so the start-of-game story also runs when the progress
            // data has no shot yet.
            byte shotNumber = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
            if (shotNumber == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0)
            {
                bool flag;
                // The key combines nickname, story type and game index. A stored byte of 0 means
                // this story has not been shown for that game, and it counts as first only if such
                // a story exists.
                string str = CommonDataCenter.m_userInfo.gameNick + eStoryScriptShowType.FIRST_START_GAME.ToString() + CommonDataCenter.m_GlobalStageModeData.game_idx;
                bool first_time = DataManager.GetData_Byte(str, 0) == 0;
                if (first_time)
                {
                    first_time = StoryScriptManager.Instance.isStoryExist(eStoryScriptShowType.FIRST_START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
                }
                eStoryScriptShowType new_type = (first_time ? eStoryScriptShowType.FIRST_START_GAME : eStoryScriptShowType.START_GAME);
                // When stage events exist, the skills are started by the story's callback instead
                // of directly; otherwise the callback turns the wind meter effect on.
                if (CommonDataCenter.game_environment.events != null && CommonDataCenter.game_environment.events.Count > 0)
                {
                    flag = StoryScriptManager.Instance.InitStory(new_type, CommonDataCenter.m_GlobalStageModeData.game_idx, () => {
                        Activate_Skill(ref CommonDataCenter.game_environment.events);
                    });
                }
                else
                {
                    flag = StoryScriptManager.Instance.InitStory(new_type, CommonDataCenter.m_GlobalStageModeData.game_idx, InGameUI.WindMeter.Effect_Set_On);
                }
                // Writing 1 and saving straight away means the first-time story is not shown again
                // for that key.
                if (first_time)
                {
                    StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.FIRST_START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
                    DataManager.PutData_Byte(str, 1);
                    DataManager.Save();
                }
                else
                {
                    StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.START_GAME, CommonDataCenter.m_GlobalStageModeData.game_idx);
                }
                // When a story was set up, the wind meter effect stays off until the story's
                // callback turns it back on.
                if (flag)
                {
                    InGameUI.WindMeter.Effect_Set_Off();
                }
            }
            else
            {
                // Later shots, or maps other than the first, start the stage skills at once with
                // no story.
                Activate_Skill(ref CommonDataCenter.game_environment.events);
            }
        }
        
        CameraDrag.delta = Vector2.zero;

        // This short delay lets the ball and camera settle before SHOT_STEP_1.
        this.state_update_time = 0.2f;

        // message
        InGameUI.onMsg_READY_TO_SHOT();

        // The PVP update check is re-armed for this shot.
        bPVPUpdateCheck = false;

        NoticeStageEvent();
    }

    private void OnUpdate_READY_TO_SHOT()
    {
        // time
        if(GetElapsedTimeInState() >= state_update_time) {
            SetState(InGameState.SHOT_STEP_1);
            return;
        }
    }

    private void OnExit_READY_TO_SHOT()
    {
        // SendMessage with DontRequireReceiver does nothing when no handler exists, instead of
        // logging an error.
        bRewindFlag = false;
        InGameUI.gameObject.SendMessage("onMsg_READY_TO_SHOT_EXIT", null, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    /// <summary>
    /// Switches the stance, gauge, grid and predictor between putter and full swing. It also flips
    /// SHOT_STEP_1 and PUTT_STEP_1, but only when the machine is in the opposite step. The gauge
    /// stays hidden while the camera is in ReadyToShot_Landing.
    /// </summary>
    private void SetCharStanceByClubModel(eClubModelType model)
    {
        if(model == eClubModelType.PUTTER)
        {
            bool isAppearable = global::CameraManager.GetCurrentState() != eCameraState.ReadyToShot_Landing;

            InGameUI.ShotGauge.gameObject.SetActive(isAppearable);

            InGameUI.ShotGauge.Init(ShotGauge_Type.PUTT);
            character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1);
            this.PuttingGrid.gameObject.SetActive(true);
            this.PuttingGrid.NeedToUpdateMesh();
            // The grid mesh rebuild is requested and time-stamped at once, so the grid shows
            // current slopes when it becomes active.
            this.PuttingGrid.meshUpdatedTime = Time.time;
            puttingGridFlag = false;

            if (GetState() == InGameState.SHOT_STEP_1)
            {
                // Only SHOT_STEP_1 is moved to putting; other states keep their state and only get
                // the visual change.
                SetState(InGameState.PUTT_STEP_1);
                CameraManager.SendMessage(eCameraMessage.Transit_ReadyToPut);
            }
            shotPredictor.Deactivate(false);
        }
        else
        {
            bool isAppearable = global::CameraManager.GetCurrentState() != eCameraState.ReadyToShot_Landing;
                
            InGameUI.ShotGauge.gameObject.SetActive(isAppearable);
            InGameUI.ShotGauge.Init(ShotGauge_Type.SHOT);

            character.PlayAnimation(Shared.eAnimation.SHOT_IDLE_DRIVE_1);
            this.PuttingGrid.gameObject.SetActive(false);
            puttingGridFlag = true;

            if (GetState() == InGameState.PUTT_STEP_1)
            {
                // Likewise, only PUTT_STEP_1 returns to the shot step, with the normal
                // ready-to-shot camera.
                SetState(InGameState.SHOT_STEP_1);
                CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
            }
            shotPredictor.Activate();
        }
    }
}
