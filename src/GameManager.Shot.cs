/*
 * Runs the shot phase of the in-game state machine, from aiming through the power gauge, the
 * server round trip, the swing animation and the ball's flight until it comes to rest. Each
 * InGameState has OnEnter_, OnUpdate_ and OnExit_ handlers here. SHOT_STEP_1 aims, SHOT_STEP_2
 * runs the gauge, and SHOT_STEP_3 sends CS_DoShot. DoShotResponseFunc passes the reply to
 * ProcessDoShot, which fills ShotInfo and sets PacketResult[3]; OnUpdate_SHOT_STEP_3 polls that
 * slot and moves to the state returned by DecideShotCamState. The swing states time sound and
 * animation from hit_timing and the shared niceshot_state counter, then hand off to FLYING or
 * NICE_SHOT_FLYING, which end in FLYING_END once the ball's rigidbody sleeps or is kinematic.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
    #region enter & update & exit
    /// <summary>
    /// Resets the aiming flags and the idle-voice counter so each return to aiming, including a
    /// cancelled swing from SHOT_STEP_2, starts from a clean state before the UI and the aim angle
    /// are refreshed.
    /// </summary>
    private void OnEnter_SHOT_STEP_1()
    {
        m_is_rotating = false;
        m_drag_pressed = false;
        m_topview_Putt = false;
        m_rotate_amount = 0.0f;
        // voiceState drives the idle voice schedule in OnUpdate_SHOT_STEP_1: 0 means none played
        // yet and 3 means all three prompts are done.
        voiceState = 0;

        InGameUI.OnMsg_ShotStep1();

        // [Putting System] putting mode clear
        if (selected_club.model_type == Shared.eClubModelType.PUTTER)
        {
            // The stance is set again only for the putter, so putting mode returns to its
            // club-specific stance on each new aim.
            this.SetCharStanceByClubModel(selected_club.model_type);
        }

        if (Tutorial_Manager.Instance.is_tutorial)
        {
            eTutorialState_Global tutorial_state = Tutorial_Processor.instance.GetState();
            // Only these tutorial steps advance when aiming begins; in any other tutorial state
            // the tutorial is left where it is.
            if (tutorial_state == eTutorialState_Global.INGAME_STEP1_SHOT_LOADING ||
                tutorial_state == eTutorialState_Global.INGAME_STEP1_SHOT_FLY ||
                tutorial_state == eTutorialState_Global.INGAEM_STEP2_LANDING_LOADING ||
                tutorial_state == eTutorialState_Global.INGAME_STEP3_BUNKER_LOADING ||
                tutorial_state == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
                Tutorial_Processor.instance.Process_Step();
        }

        HoleCupEffect.Activate();
        Ground.PlayAllObjectAnimation();
        character.SetTransparency(1.0f);
        // Sets the aim once on entry; while the player drags, OnUpdate_SHOT_STEP_1 calls it again
        // every frame.
        SetReadyToShotAngle();

        bShotPosCheatMode = false;
    }

    /// <summary>
    /// Runs every frame while aiming. A shot that still has to be replayed or has already been
    /// fired leaves this state at once; otherwise the frame updates the backspin guide, the idle
    /// voice lines, drag aiming and the PvP user effects.
    /// </summary>
    private void OnUpdate_SHOT_STEP_1()
    {
        if (CommonDataCenter.GameModeGlobal == Shared.eGameModeGlobal.PVP || isVsMode)
        {
            // bPVPUpdateCheck is not reset in this state. Until UpdateReturnCheck returns false,
            // the whole frame is skipped; after that the splash effect is turned on once and the
            // check is not run again.
            if (bPVPUpdateCheck == false)
            {
                if (UpdateReturnCheck() == true)
                {
                    return;
                }

                if (splash_EF != null && splash_EF.activeSelf == false)
                {
                    splash_EF.SetActive(true);
                }

                bPVPUpdateCheck = true;
            }
        }

        // A false m_shot_progressed means a stored shot has not been applied yet, so control jumps
        // straight to SHOT_STEP_3, whose entry handler replays it from the stored game info.
        if (CommonDataCenter.m_shot_progressed == false)
        {
            SetState(InGameState.SHOT_STEP_3);
            return;
        }

        if (puttingGridFlag == true)
            PuttingGrid.NeedToUpdateMesh();

        // Once a shot is flagged, the move to the camera state waits until the skill production UI
        // is hidden, so that animation is not cut short.
        if (ShotInfo.is_shot != 0)
        {
            if (InGameUIGlobal.instance.SkillProduction.gameObject.activeSelf == true)
            {
                return;
            }

            SetState(DecideShotCamState());
            return;
        }

        // Unit vector from the hole cup to the ball on the ground plane (x, z), used to turn the
        // backspin guide to face along the ball-to-hole line.
        Vector2 temp = new Vector2(Ball.GetBallPos().x - Ground.HOLECUP_POSITION.x, Ball.GetBallPos().z - Ground.HOLECUP_POSITION.z).normalized;
        // Asin returns values in -π/2..π/2, and the factor converts radians to degrees with the
        // sign flipped, giving -90..90.
        float rot = -57.2957795f * Mathf.Asin(temp.x);

        // Asin alone cannot tell the two half-planes apart, so the z >= 0 side is mirrored to
        // cover the full circle. Examples: ball straight along +z of the hole gives (0,1), asin 0
        // and a result of 180; ball along +x gives (1,0), -90 and then 180-(-90)=270.
        if (temp.y >= 0.0)
            rot = 180.0f - rot;

        if (backspinLineEF != null)
        {
            backspinLineEF.transform.localEulerAngles = new Vector3(0, rot, 0);
        }

        // The else-if chain advances at most one step per frame, and each step needs the previous
        // voiceState. If the state is first updated at 25 s, the three steps run on three frames
        // in a row. The counter advances even in map view, so a prompt skipped there is not played
        // later.
        if (GetElapsedTimeInState() > 1.0f && voiceState == 0)
        {
            voiceState = 1;

            if (m_is_in_mapview == false)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.5f);
            }
        }
        else if (GetElapsedTimeInState() > 10.0f && voiceState == 1)
        {
            if (m_is_in_mapview == false)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.0f);
            }

            voiceState = 2;
        }
        else if (GetElapsedTimeInState() > 20.0f && voiceState == 2)
        {
            if (m_is_in_mapview == false)
            {
                SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_SHOT, 0.0f);
            }

            voiceState = 3;
        }

        // While dragging, the aim, the danger warning and the arrangement movement are recomputed
        // every frame so they follow the pointer.
        if (m_drag_pressed == true)
        {
            SetReadyToShotAngle();
            InGameUI.CheckDangerMessage();
            ArrangementMoveUpdate();
        }

        // The PvP user effects show only when the camera is more than 8 units from the ball and in
        // one of the two ready-to-shot camera states; otherwise they are hidden.
        float ball_to_cam_distance = (Ball.GetBallPos() - CameraManager.GetCameraPosition()).magnitude;
        if (ball_to_cam_distance > 8.0f && (CameraManager.GetState() == eCameraState.ReadyToShot_Normal || CameraManager.GetState() == eCameraState.ReadyToShot_Landing))
            pvpUserEffectManager.Show();
        else pvpUserEffectManager.Hide();
    }

    /// <summary>
    /// Debug movement with WASD along the shot direction. The assignments run in order, so if
    /// several keys are held, the last matching key (D over A over S over W) wins.
    /// </summary>
    private void OnUpdate_SHOT_STEP_1_CheatMode()
    {
        Vector3 direction = Vector3.zero;
        if (Input.GetKey(KeyCode.W)) direction = shot_direction.normalized;
        if (Input.GetKey(KeyCode.S)) direction = -shot_direction.normalized;
        if (Input.GetKey(KeyCode.A)) direction = Vector3.Cross(Vector3.up, shot_direction).normalized;
        if (Input.GetKey(KeyCode.D)) direction = Vector3.Cross(shot_direction, Vector3.up).normalized;

        // Moves the ball and the camera by the same one-unit step per frame so the view stays
        // fixed relative to the ball.
        userData.ball.transform.position += direction;
        CameraManager.transform.position += direction;
    }

    private void OnExit_SHOT_STEP_1()
    {
        InGameUI.OnMsg_ShotStep1_Exit();
    }

    /// <summary>
    /// Clears the timer and the one-shot flag that OnUpdate_SHOT_STEP_2 uses for the swing-down
    /// animation, then opens the gauge and starts the backswing.
    /// </summary>
    private void OnEnter_SHOT_STEP_2()
    {
        m_deincreasing_time = 0.0f;
        m_is_shot_update = false;
        m_is_rotating = false;

        // Scenery animation is paused for the swing and resumed in OnEnter_FLYING or during
        // NICE_SHOT_FLYING.
        Ground.StopAllObjectAnimation();

        InGameUI.ShotGauge.Activate();
        InGameUI.OnMsg_ShotStep2();

        character.PlayShotAnimation(ShotState.SHOT_INCREASING);
        CameraManager.SendMessage(eCameraMessage.Transit_ReadyToShot_Normal);
    }

    private void OnUpdate_SHOT_STEP_2()
    {

        // If the gauge is still rising but reads 0, the swing is cancelled and play returns to
        // SHOT_STEP_1, whose entry handler resets the aiming state.
        if (InGameUI.ShotGauge.gaugeValue == 0 && InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Increasing)
        {
            character.PlayShotAnimation(ShotState.SHOT_CANCEL);
            SetState(InGameState.SHOT_STEP_1);
            return;
        }

        // 샷 끝
        if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.End)
        {
            SetState(InGameState.SHOT_STEP_3);
            return;
        }

        // While power is being decided, time is accumulated until the swing-down animation should
        // start. m_is_shot_update makes that animation start only once per visit.
        if (InGameUI.ShotGauge.gaugeValue > 0.0f
            && InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Decide_Power
            && InGameUI.ShotGauge.IsInDecreasing() == false
            && m_is_shot_update == false)
        {
            m_deincreasing_time += Time.deltaTime;

            // Starts the swing-down so that it ends when the gauge finishes. For example, with
            // gauge_full_time 1.0 and shot_time 0.3, the animation starts after 0.7 s of
            // accumulation.
            if (m_deincreasing_time >= gauge_full_time - GetInGameUI().ShotGauge.shot_time)
            {
                m_is_shot_update = true;
                m_deincreasing_time = 0.0f;
                character.PlayShotAnimation(ShotState.SHOT_DEINCREASING);
            }
        }
    }

    private void OnExit_SHOT_STEP_2()
    {
        InGameUI.ShotGauge.Deactivate();
    }

    /// <summary>
    /// Either replays a shot stored in the progress info or builds a new shot from the gauge and
    /// sends it. In both cases the next state is chosen later by OnUpdate_SHOT_STEP_3 from
    /// PacketResult[3].
    /// </summary>
    private void OnEnter_SHOT_STEP_3()
    {
        // With an auto game type set, this handler does nothing: no packet is sent and the club
        // effect stays on.
        if (AutoGameManager.Instance.GetAutoGameType() != eAutoGameType.NONE)
        {
            return;
        }

        mainChar.ActiveClubEffect(false);

        // The replay path builds a successful SC_DoShot locally and runs it through the same
        // ProcessDoShot as a server reply, so the flight uses the stored values without a network
        // call.
        if (CommonDataCenter.m_shot_progressed == false)
        {
            // shot_info_origin is filled from the stored game info by SecureToOrigin, so the
            // copied fields come from the stored shot.
            Shared.ShotProgress shot_info_origin = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);

            var doshot_result = new JALMETEC_PACKET.SC_DoShot();
            doshot_result.error_info.error_code = Shared.eErrorCode.ERR_SUCCEED;
            doshot_result.shot_angle = shot_info_origin.shot_angle;
            doshot_result.power_gauge_amount = shot_info_origin.power_gauge_amount;
            doshot_result.timing_value = shot_info_origin.timing_value;
            doshot_result.hit_value = shot_info_origin.hit_value;
            doshot_result.decided_shot_distance = shot_info_origin.decided_shot_distance;
            doshot_result.is_perfect_shot = shot_info_origin.is_perfect_shot;
            doshot_result.shot_club_number = shot_info_origin.shot_club_number;
            doshot_result.landing_area_value = shot_info_origin.landing_area_value;

            // ProcessDoShot sets PacketResult[3] to 1 here, so the next OnUpdate_SHOT_STEP_3 frame
            // moves on. m_shot_progressed is set to true afterwards so OnUpdate_SHOT_STEP_1 stops
            // redirecting here.
            ProcessDoShot(doshot_result);

            CommonDataCenter.m_shot_progressed = true;
            Ground.StopAllObjectAnimation();
            return;
        }

        // Intended distance scales linearly with the gauge. For example, a full distance of 200
        // and a gauge of 0.75 give 150.
        float decided_distance = shot_max_distance_full * InGameUI.ShotGauge.gaugeValue;
        float hit_value = 0.0f;

        float timing = InGameUI.ShotGauge.timingValue;
        // Timing values outside -1..1 are shifted one unit toward zero, so 1.3 becomes 0.3 and
        // -1.4 becomes -0.4. Only hit_value uses this shifted value; the packet carries the raw
        // timingValue.
        if (timing < -1.0f || timing > 1.0f)
        {
            if (timing < 0.0f)
            {
                timing = timing + 1.0f;
            }
            else if (timing > 0.0f)
            {
                timing = timing - 1.0f;
            }
        }

        // Late timing (positive) picks a random angle from 90 to 180 degrees and early timing
        // (negative) one from 180 to 270, both converted to radians. Timing of exactly 0 leaves
        // hit_value at 0.
        if (timing > 0)
            hit_value = UnityEngine.Random.Range(90.0f, 180.0f) * Mathf.Deg2Rad;
        else if (timing < 0)
            hit_value = (UnityEngine.Random.Range(180.0f, 270.0f)) * Mathf.Deg2Rad;

        // isShotSend stops a second request while one is in flight; SendPK_CS_DO_SHOT sets it and
        // DoShotResponseFunc clears it.
        if (!isShotSend)
        {
            SendPK_CS_DO_SHOT((byte)Ball.RayCastGroundTagEnum_Static(),
            current_angle,
            InGameUI.ShotGauge.gaugeValue,
            InGameUI.ShotGauge.timingValue,
            hit_value,
            decided_distance,
            InGameUI.ShotGauge.isPerfectShot,
            (byte)selected_club_kind_detail,
            ShotPredictor.landingAreaValue);
        }
    }

    /// <summary>
    /// Fills CS_DoShot from the arguments plus the current hole, shot number, start position,
    /// skill, ball and club, then posts it to the endpoint for the current game mode. The reply
    /// goes to DoShotResponseFunc.
    /// </summary>
    public void SendPK_CS_DO_SHOT(byte ground,
    float angle,
    float gauge,
    float timing,
    float hit_value,
    float decided_distance,
    bool is_perfect_shot,
    byte club_number,
    float landing_value)
    {
        isShotSend = true;

        // Sets slot 2 of the shared PacketResult array to 0 before sending; the reply for this
        // request is reported through slot 3 by ProcessDoShot.
        PacketResult[2] = 0;

        JALMETEC_PACKET.CS_DoShot packetDoShot = new JALMETEC_PACKET.CS_DoShot();
        packetDoShot.hole_number = (byte)CommonDataCenter.Provider.CurrentHoleOrder;
        packetDoShot.shot_number = CommonDataCenter.m_progressHoleScore.shot_number;
        packetDoShot.shot_ground = ground;
        packetDoShot.shot_angle = angle;
        packetDoShot.power_gauge_amount = gauge;
        packetDoShot.timing_value = timing;
        packetDoShot.hit_value = hit_value;
        packetDoShot.decided_shot_distance = decided_distance;
        // Boolean flags are sent as a byte: 1 for true and 0 for false.
        packetDoShot.is_perfect_shot = (byte)((is_perfect_shot == true) ? 1 : 0);
        packetDoShot.shot_club_number = club_number;
        packetDoShot.landing_area_value = landing_value;
        packetDoShot.is_autoputt = (byte)((isRunAutoPutting == true) ? 1 : 0);
        packetDoShot.start_x = shot_start_pos.x;
        packetDoShot.start_y = shot_start_pos.y;
        packetDoShot.start_z = shot_start_pos.z;
        packetDoShot.skill_item_index = ShotInfo.shot_init.used_skill_idx;
        packetDoShot.ball_index = CommonDataCenter.GetCharacterDetail().ball_instance.item_index;
        packetDoShot.club_index = CommonDataCenter.GetCharacterDetail().base_club_instance.item_index;
        // The mission loading time is attached only to the first shot of the hole.
        if (packetDoShot.shot_number == 1)
        {
            packetDoShot.loadingTime = MissionDataCenter.GetLoadingTimeTick();      // mission 로딩 시간 측정
        }

        // Only STAGE and PVP have a case here; in any other mode no request is sent, and
        // isShotSend stays set.
        switch (CommonDataCenter.GameModeGlobal)
        {
            case Shared.eGameModeGlobal.STAGE:
                {
                    string doshot = JsonMapper.ToPacketJson(packetDoShot, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                    PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/StageDoShot.aspx", doshot, DoShotResponseFunc, false, true);
                    break;
                }

            case Shared.eGameModeGlobal.PVP:
                {
                    string doshot = JsonMapper.ToPacketJson(packetDoShot, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
                    PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + "GAME/BattleDoShot.aspx", doshot, DoShotResponseFunc, false, true);
                    break;
                }
        }

        // In vs mode, a local shot-result record is added for the entry marked self, so that
        // player's shot list grows as soon as the shot is sent.
        if (isVsMode)
        {
            for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; ++i)
            {
                Shared.PVPUserInfoUI_Item pvpUser = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
                if (pvpUser.self == false)
                    continue;

                pvpUser.shotResultNotifyQueue.Add(new Shared.SC_UserShotResultNotify());
                // count is the index of the record just added, and shotnum is 1-based. For
                // example, if the queue held 2 records, the new one is at index 2 and gets shotnum
                // 3.
                var count = pvpUser.shotResultNotifyQueue.Count - 1;

                pvpUser.shotResultNotifyQueue[count].shotnum = (sbyte)(count + 1);
                pvpUser.shotResultNotifyQueue[count].spos = TypeCast.Cast(shot_start_pos);
                pvpUser.shotResultNotifyQueue[count].club = (byte)selected_club_kind_detail;
                pvpUser.shotResultNotifyQueue[count].clubIndex = packetDoShot.club_index;
                pvpUser.shotResultNotifyQueue[count].ballIndex = packetDoShot.ball_index;
                pvpUser.shotResultNotifyQueue[count].groundbefore = (Shared.eShotResultType)ground;
            }
        }
    }

    /// <summary>
    /// Coroutine that waits for the HTTP reply, decodes SC_DoShot with the packet manager's
    /// settings, and passes it to ProcessDoShot. If the request failed at the transport level,
    /// nothing in this method runs.
    /// </summary>
    private IEnumerator DoShotResponseFunc(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            // The send guard is cleared only after a transport-level success, before the body is
            // decoded.
            isShotSend = false;

            var responseDoShotPacket = LitJson.JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_DoShot>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);

            if (responseDoShotPacket != null)
            {
                // A memcached error shows its popup and stops here, so ProcessDoShot does not run
                // and PacketResult[3] keeps its current value.
                if (responseDoShotPacket.error_info.error_code == Shared.eErrorCode.ERR_MEMCACHED_ERROR)
                {
                    PacketManager.Instance.ShowMemcachedErrorPopup();
                    yield break;
                }

                // Other errors are reported and then still passed on, so ProcessDoShot can record
                // the failure in PacketResult[3].
                if (responseDoShotPacket.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
                {
                    PacketManager.Instance.SendErrorReport(responseDoShotPacket.error_info);
                }

                ProcessDoShot(responseDoShotPacket);


            }
        }
    }

    /// <summary>
    /// Shared by the live reply and the stored-shot replay. It updates the Time_Handler flags,
    /// copies the accepted values into ShotInfo on success, and reports the outcome in
    /// PacketResult[3] for OnUpdate_SHOT_STEP_3.
    /// </summary>
    private void ProcessDoShot(JALMETEC_PACKET.SC_DoShot packet)
    {
        Time_Handler.Instance.m_isSendDoShot = false;
        Time_Handler.Instance.m_isDoShotResponseSucceed = true;
        // 서버전송 실패
        if (packet.error_info.error_code != Shared.eErrorCode.ERR_SUCCEED)
        {
            // -1 marks a failed reply; ShotInfo keeps its previous values.
            PacketResult[3] = -1;
            return;
        }

        // 서버 전송 성공
        ShotInfo.shot_angle = packet.shot_angle;
        ShotInfo.power_gauge_amount = packet.power_gauge_amount;
        ShotInfo.timing_value = packet.timing_value;
        ShotInfo.hit_value = packet.hit_value;
        ShotInfo.decided_shot_distance = packet.decided_shot_distance;
        ShotInfo.is_perfect_shot = packet.is_perfect_shot;
        ShotInfo.shot_club_number = packet.shot_club_number;
        ShotInfo.landing_area_value = packet.landing_area_value;

        // Set only after every ShotInfo field is written, so a poll that sees 1 reads a complete
        // shot.
        PacketResult[3] = 1;
    }

    /// <summary>
    /// Polls the result slot that ProcessDoShot writes. Only a value of 1 changes state, to the
    /// camera state returned by DecideShotCamState.
    /// </summary>
    private void OnUpdate_SHOT_STEP_3()
    {
        if (PacketResult[3] != 0)
        {
            switch (PacketResult[3])
            {
                case 1:
                    SetState(DecideShotCamState());
                    break;

            }
            // Any nonzero value is cleared after it is handled, so each reply is acted on once.
            PacketResult[3] = 0;
        }
    }

    private void OnExit_SHOT_STEP_3()
    {
        pvpUserEffectManager.Show();
    }

    /// <summary>
    /// Chooses a swing animation from the selected club's model type. Putters pick one of three
    /// putting animations at random; wedges and all other types choose between two variants by
    /// shotType, where 1 selects the second variant and any other value the first.
    /// </summary>
    private Shared.eAnimation DecideShotAnim(int shotType = 0)
    {
        if (selected_club.model_type == Shared.eClubModelType.PUTTER)
        {
            // The integer Random.Range excludes its upper bound, so the result is 0, 1 or 2, one
            // for each putting animation.
            int randomAnim = (byte)UnityEngine.Random.Range(0, 3);
            return randomAnim == 0 ? Shared.eAnimation.SHOT_PUTTING_1 : (randomAnim == 1 ? Shared.eAnimation.SHOT_PUTTING_2 : Shared.eAnimation.SHOT_PUTTING_3);
        }
        else if (selected_club.model_type == Shared.eClubModelType.WEDGE)
        {
            switch (shotType)
            {
                case 1: return Shared.eAnimation.SHOT_APPROACH_2;
                default: return Shared.eAnimation.SHOT_APPROACH;
            }
        }
        else
        {
            switch (shotType)
            {
                case 1: return Shared.eAnimation.SHOT_DRIVE_2;
                default: return Shared.eAnimation.SHOT_DRIVE;
            }
        }
    }

    /// <summary>
    /// Chooses the animation from a club detail index instead of the selected club. The result
    /// depends only on club_idx: putter details pick a random putting animation, the four wedge
    /// details give the approach animation, and any other value gives the drive animation.
    /// </summary>
    private Shared.eAnimation DecideShotAnim(int skill_idx, int club_idx)
    {
        if (club_idx == (int)Shared.eClubDetailType.PUTT_LONG || club_idx == (int)Shared.eClubDetailType.PUTT_SHORT)
        {
            int randomAnim = (byte)UnityEngine.Random.Range(0, 3);
            return randomAnim == 0 ? Shared.eAnimation.SHOT_PUTTING_1 : (randomAnim == 1 ? Shared.eAnimation.SHOT_PUTTING_2 : Shared.eAnimation.SHOT_PUTTING_3);
        }
        else if (club_idx == (int)Shared.eClubDetailType.WEDGE_PITCHING || club_idx == (int)Shared.eClubDetailType.WEDGE_APPROACH
            || club_idx == (int)Shared.eClubDetailType.WEDGE_SAND || club_idx == (int)Shared.eClubDetailType.WEDGE_LOB)
        {
            return Shared.eAnimation.SHOT_APPROACH;
        }
        else
        {
            return Shared.eAnimation.SHOT_DRIVE;
        }
    }

    /// <summary>
    /// Starts the normal swing. hit_timing is the seconds from the animation's start to ball
    /// contact, and the shot sounds and the move to FLYING are timed from it.
    /// </summary>
    private void OnEnter_BEFORE_FLYING()
    {
        hit_anim = DecideShotAnim(shotType: 1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        // Sound priority: a nice-timing or perfect shot first, then a bunker landing, then the
        // club type. Putters and any unlisted types fall back to the drive sound with a slightly
        // smaller lead.
        if (NSUtils.IsNiceShotTiming(timing_value) || is_perfect_shot == true)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);
        }
        else if (shot_land_type == Shared.eShotLandType.BUNKER)
        {
            SoundManager.PlayEffectSound(eEffectSound.SHOT_BUNKER, hit_timing - 0.2f);
        }
        else
        {
            if (selected_club.model_type == Shared.eClubModelType.WOOD)
                SoundManager.PlayEffectSound(eEffectSound.SHOT_WOOD, hit_timing - 0.165f);
            else if (selected_club.model_type == Shared.eClubModelType.IRON)
                SoundManager.PlayEffectSound(eEffectSound.SHOT_IRON, hit_timing - 0.165f);
            else if (selected_club.model_type == Shared.eClubModelType.WEDGE)
                SoundManager.PlayEffectSound(eEffectSound.SHOT_WEDGE, hit_timing - 0.165f);
            else
                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.15f);
        }

        // 스킬 사용했을 때 이펙트
        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        // A skill index greater than 0 means a skill was used for this shot, so its effect is
        // spawned at the main character's position and rotation.
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, is_perfect_shot);
        }

        CameraManager.SendMessage(eCameraMessage.Transit_Before_Fly);
        ShotPredictor.Deactivate(true);
    }

    private void OnUpdate_BEFORE_FLYING()
    {
        // The ball leaves at the contact moment of the animation, not when this state is entered.
        if (GetElapsedTimeInState() >= hit_timing)
        {
            SetState(InGameState.FLYING);

            // The loop chosen here must match the one OnExit_FLYING stops; both use the same order
            // (perfect, then nice timing, then normal).
            if (is_perfect_shot == true)
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_PERFECT, 0.1f, false);
            }
            else if (NSUtils.IsNiceShotTiming(timing_value) == true)
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
            }
            else
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NORMAL, 0.1f, false);
            }
        }
    }

    private void OnExit_BEFORE_FLYING()
    {
    }

    private void OnEnter_GOOD_SHOT()
    {
    }

    private void OnUpdate_GOOD_SHOT()
    {
    }

    private void OnExit_GOOD_SHOT()
    {
    }

    /// <summary>
    /// Nice-shot swing played straight from the chosen animation. The rest is split across frames
    /// by niceshot_state in OnUpdate_NICESHOT, and the nice-ball loop started there is stopped in
    /// OnExit_NICE_SHOT_FLYING.
    /// </summary>
    private void OnEnter_NICESHOT()
    {
        niceshot_state = 0;
        hit_anim = DecideShotAnim();
        hit_timing = NSUtils.GetAnimationHitTiming(this.hit_anim, character.character_code);
        character.PlayAnimation(hit_anim, false);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.165f);

        // 스킬 사용했을 때 이펙트
        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
        }
        ShotPredictor.Deactivate(true);
        hit_anim = DecideShotAnim();
    }

    /// <summary>
    /// State 0 runs only on the first update and sends the ball and camera messages once. State 1
    /// then waits for the contact time before starting the nice-shot flight.
    /// </summary>
    private void OnUpdate_NICESHOT()
    {
        if (niceshot_state == 0)
        {
            niceshot_state = 1;
            ball.SendMessage(eBallMessage.Transit_ReadyToShot);
            CameraManager.SendMessage(eCameraMessage.Transit_NiceShot);
        }
        else if (niceshot_state == 1)
        {
            if (GetElapsedTimeInState() >= hit_timing)
            {
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                SetState(InGameState.NICE_SHOT_FLYING);
            }
        }
    }

    private void OnExit_NICESHOT()
    {
    }

    /// <summary>
    /// Swing that freezes at the contact pose, holds it, then resumes; OnUpdate_NICESHOT_STOP runs
    /// this through niceshot_state 0 to 4.
    /// </summary>
    private void OnEnter_NICESHOT_STOP()
    {
        niceshot_state = 0;
        hit_anim = DecideShotAnim(shotType: 1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE, hit_timing - 0.165f);

        // 스킬 사용했을 때 이펙트
        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
        }
    }

    /// <summary>
    /// Steps 1 to 3 each take one frame: replaying the animation from hit_timing and stopping it on
    /// the next frame leaves the character posed at contact.
    /// </summary>
    private void OnUpdate_NICESHOT_STOP()
    {
        if (niceshot_state == 0 && GetElapsedTimeInState() > hit_timing)
        {
            CameraManager.SendMessage(eCameraMessage.Transit_NiceShot_Stop);
            character.animation.Stop();
            niceshot_state = 1;
        }
        else if (niceshot_state == 1)
        {
            character.PlayAnimationWithOffset(hit_anim, hit_timing);
            niceshot_state = 2;
        }
        else if (niceshot_state == 2)
        {
            character.animation.Stop();
            niceshot_state = 3;
        }
        else if (niceshot_state == 3)
        {
            // The hold ends 1.6 s after contact. For example, with hit_timing 0.8 the swing
            // resumes once the state has run for more than 2.4 s, and the next frame moves to
            // FLYING.
            if (GetElapsedTimeInState() > hit_timing + 0.35f + 1.25f)
            {
                character.PlayAnimationWithOffset(hit_anim, hit_timing);
                SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                niceshot_state = 4;
            }
        }
        else if (niceshot_state == 4)
        {
            SetState(InGameState.FLYING);
        }
    }

    private void OnExit_NICESHOT_STOP()
    {
    }

    /// <summary>
    /// Perfect shot played as three replays of the swing at fixed times; OnUpdate_PERFECT_SHOT
    /// advances niceshot_state 0 to 3. The animation is chosen here with shotType 1 and then
    /// replaced with the default variant used by those replays.
    /// </summary>
    private void OnEnter_PERFECT_SHOT()
    {
        niceshot_state = 0;
        hit_anim = DecideShotAnim(shotType: 1);
        hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
        character.PlayShotAnimation(ShotState.SHOT_PLAY);
        SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);

        // 스킬 사용했을 때 이펙트
        int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
        if (used_skill_idx > 0)
        {
            EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
        }

        // The field of view is set to 45 for the whole perfect-shot sequence.
        CameraManager.SetCameraFOV(45.0f, false);
        ShotPredictor.Deactivate(true);
        hit_anim = DecideShotAnim();
    }

    /// <summary>
    /// Timeline by elapsed time: before 1.04 s the first swing plays, and the first, second and
    /// third replays start at 1.04 s, 1.6 s and 2.16 s. Each branch checks niceshot_state so its
    /// setup runs once, and the ball gets a fake flight after each contact.
    /// </summary>
    private void OnUpdate_PERFECT_SHOT()
    {
        float interval = 0.40f;

        float elapsed_time = GetElapsedTimeInState();
        float step1_time = 1.04f;
        float step2_time = 1.6f;
        float step3_time = 2.16f;

        // The third replay plays the default-variant animation from its start at normal timing,
        // then hands off to the nice-shot flight.
        if (elapsed_time >= step3_time)
        {
            if (niceshot_state == 2)
            {
                niceshot_state = 3;

                if (ball != null)
                {
                    ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                }
                CameraManager.SendMessage(eCameraMessage.Transit_PerfectShot);

                if (character != null)
                {
                    if (character.animation != null)
                    {
                        character.animation.Stop();
                    }
                    character.PlayAnimation(hit_anim, false);
                    // Here hit_timing is the full contact time again, replacing the halved value
                    // set by the earlier replays.
                    hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
                }

                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - 0.165f);

                // 스킬 사용했을 때 이펙트
                int used_skill_idx = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
                if (used_skill_idx > 0 && mainChar != null)
                {
                    EffectGenerator.GenerateEffectByAnimation(used_skill_idx, mainChar.transform.position, mainChar.transform.eulerAngles, null, true);
                }
            }
            else if (niceshot_state == 3)
            {
                // Moves on once the full contact time has passed since the third replay started.
                if (elapsed_time >= step3_time + hit_timing)
                {
                    SoundManager.PlayEffectSoundLoop(eEffectSound.FLYING_BALL_NICE, 0.1f, false);
                    SetState(InGameState.NICE_SHOT_FLYING);
                }
            }
        }
        else if (elapsed_time >= step2_time)
        {
            // Second replay: resets the ball and camera and replays the swing from just past its
            // halved contact time.
            if (niceshot_state == 1)
            {
                niceshot_state = 2;

                if (ball != null)
                {
                    ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                }
                CameraManager.SendMessage(eCameraMessage.Transit_PerfectShot);

                if (character != null)
                {
                    // hit_timing holds half the contact time while the first and second replays
                    // run.
                    hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code) / 2.0f;
                    character.PlayAnimationWithOffset(hit_anim, hit_timing + interval);
                }

                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - interval - 0.165f);
            }
            else if (elapsed_time >= step2_time + hit_timing / 2.0f - interval)
            {
                if (ball != null && ball.GetState() != eBallState.Fake_Fly)
                {
                    ball.SendMessage(eBallMessage.Transit_Fake_Fly);
                }
            }
        }
        else if (elapsed_time >= step1_time)
        {
            // Example: a contact time of 1.2 s gives hit_timing 0.6 and an animation start offset
            // of 1.0. The fake-flight threshold of 1.04+0.3-0.4=0.94 is already passed, so the
            // ball launches on the following frame.
            if (niceshot_state == 0)
            {
                niceshot_state = 1;

                if (ball != null)
                {
                    ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                }
                CameraManager.SendMessage(eCameraMessage.Transit_PerfectShot);

                if (character != null)
                {
                    hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code) / 2.0f;
                    character.PlayAnimationWithOffset(hit_anim, hit_timing + interval);
                }

                SoundManager.PlayEffectSound(eEffectSound.SHOT_DRIVE_PERFECT, hit_timing - interval - 0.165f);
            }
            else if (elapsed_time >= step1_time + hit_timing / 2.0f - interval)
            {
                if (ball != null && ball.GetState() != eBallState.Fake_Fly)
                {
                    ball.SendMessage(eBallMessage.Transit_Fake_Fly);
                }
            }
        }
        else
        {
            // Before the first replay, the ball gets its fake flight at the contact time of the
            // opening swing.
            if (elapsed_time >= hit_timing)
            {
                if (ball != null && ball.GetState() != eBallState.Fake_Fly)
                {
                    ball.SendMessage(eBallMessage.Transit_Fake_Fly);
                }
            }
        }
    }

    private void OnExit_PERFECT_SHOT()
    {
    }

    /// <summary>
    /// Starts the real flight: the ball and camera get their fly messages, and the scenery
    /// animation paused in SHOT_STEP_2 resumes.
    /// </summary>
    private void OnEnter_FLYING()
    {
        InGameUI.OnMsg_Flying(isDoCheatEnable);
        InGameUI.OnMsg_ShowShotText(Shared.eShotType.MAX);

        ball.SendMessage(eBallMessage.Transit_Fly);

        ball.ShotStart();
        CameraManager.SendMessage(eCameraMessage.Transit_StartShot);

        Ground.PlayAllObjectAnimation();
    }

    private void OnUpdate_FLYING()
    {
        // The 0.5 s wait stops the sleep check from ending the state before the ball has moved.
        // The flight ends only when the rigidbody is asleep or kinematic and isRobotHandWarking is
        // false.
        if (GetElapsedTimeInState() > 0.5f)
        {
            if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic)
            {
                if (ball.isRobotHandWarking == false)
                {
                    SetState(InGameState.FLYING_END);
                }
            }
        }
    }

    /// <summary>
    /// Stops the same loop that OnUpdate_BEFORE_FLYING started, using the same order of checks.
    /// </summary>
    private void OnExit_FLYING()
    {
        if (is_perfect_shot == true)
        {
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_PERFECT);
        }
        else if (NSUtils.IsNiceShotTiming(timing_value) == true)
        {
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NICE);
        }
        else
        {
            SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NORMAL);
        }
    }

    /// <summary>
    /// Plays a scripted fake flight first; the real flight starts later in
    /// OnUpdate_NICE_SHOT_FLYING. The UI is first given true and is later given isDoCheatEnable.
    /// </summary>
    private void OnEnter_NICE_SHOT_FLYING()
    {
        InGameUI.OnMsg_Flying(true);
        InGameUI.OnMsg_ShowShotText(Shared.eShotType.MAX);

        ball.SendMessage(eBallMessage.Transit_Fake_Fly);
        CameraManager.SendMessage(eCameraMessage.Transit_StartShot);

        niceshot_flying_state = 0;
    }

    private void OnUpdate_NICE_SHOT_FLYING()
    {
        // At 2.9 s the ball returns to its ready state and the scenery resumes. At 3.0 s the real
        // flight starts. From 3.5 s the state waits for the ball to rest.
        if (niceshot_flying_state == 0)
        {
            if (GetElapsedTimeInState() > 2.9f)
            {
                ball.SendMessage(eBallMessage.Transit_ReadyToShot);
                Ground.PlayAllObjectAnimation();
                niceshot_flying_state = 1;
            }
        }
        else if (niceshot_flying_state == 1)
        {
            // The 0.1 s gap after the reset lets the ball's ready state take effect before the fly
            // message is sent.
            if (GetElapsedTimeInState() > 3.0f)
            {
                InGameUI.OnMsg_Flying(isDoCheatEnable);

                ball.SendMessage(eBallMessage.Transit_Fly);

                niceshot_flying_state = 2;
            }
        }
        else if (niceshot_flying_state == 2)
        {
            // Uses the same rest test as OnUpdate_FLYING, but waits until 3.5 s, which is 0.5 s
            // after the real flight started.
            if (GetElapsedTimeInState() > 3.5f)
            {
                if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic)
                {
                    if (ball.isRobotHandWarking == false && GetElapsedTimeInState() > 0.0f)
                    {
                        SetState(InGameState.FLYING_END);
                    }
                }
            }
        }
    }

    /// <summary>
    /// NICESHOT and the third perfect-shot replay both start the nice-ball loop, so this is the
    /// only loop stopped here.
    /// </summary>
    private void OnExit_NICE_SHOT_FLYING()
    {
        SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.FLYING_BALL_NICE);
    }
    #endregion

}
