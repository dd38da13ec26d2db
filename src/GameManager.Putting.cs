/*
 * Runs the putting phase of the in-game state machine, from setting up the putt to reporting its
 * result. READY_TO_PUTT places the ball, character and camera, picks the land type, may show a
 * start story, and hands over to PUTT_STEP_1 on its first update. PUTT_STEP_1 handles aiming by
 * rotation or picks auto putting, PUTT_STEP_2 follows the shot gauge, and PUTT_STEP_3 sends the
 * shot and waits for the reply in PacketResult[3]. BEFORE_PUTT_ROLLING waits for the animation's
 * hit time, and PUTT_ROLLING runs the roll with an optional slow motion near the hole.
 * PUTT_ROLLING_END classifies the stop, sends it, and waits on PacketResult[4]; ShotInfo,
 * isRunAutoPutting, isPuttingGuide and the slow-motion flags are shared across these handlers.
 */
using UnityEngine;
using Shared;

public partial class GameManager : StateMachine<InGameState, InGameMessage> {
	#region PUTTING
	void OnEnter_READY_TO_PUTT () {
		Physics.bounceThreshold = .1f;

		m_ball_ready = true;
		string ret = string.Empty;
		// The ground is sampled under the start x and z; the returned point's height becomes the
		// shot's start height, and ret receives the surface tag used below to pick the land type.
		Vector3 ball_position = Ground.IntersectPoint(shot_start_pos.x,shot_start_pos.z, out ret);
		
		ShotInfo.shot_init.start_y = ball_position.y;
		
		RecommendedDestination = Ground.GetBestViewPoint(shot_start_pos);
		
		// In manual play (is_shot 0), the aim points at recommended_dest; adding half of pi turns
		// the atan2 angle into the shot-angle convention, so a vector along +z (atan2 = pi/2)
		// gives an angle of pi.
		if (ShotInfo.is_shot == 0) {
			Vector3 vecter = recommended_dest - shot_start_pos;
			ShotInfo.shot_angle = Mathf.Atan2(vecter.z, vecter.x) + (0.5f * Mathf.PI);
		}
		
		// The tee zone is checked before the tag, so a tee zone wins over any surface; an unknown
		// tag leaves ShotLandType at its previous value.
		bool isOnTeeShotZone = Ground.IsInTeeShotZone(shot_start_pos.x, shot_start_pos.z);

		if( isOnTeeShotZone )
		{
			ShotLandType = eShotLandType.TEESHOT;
		}
		else if( ret == "Fairway" )
		{
			ShotLandType = eShotLandType.FAIRWAY;
		}
		else if( ret == "Rough" )
		{
			ShotLandType = eShotLandType.ROUGH;
		}
		else if( ret == "Bunker" )
		{
			ShotLandType = eShotLandType.BUNKER;
		}
		else if( ret == "Green" )
		{
			ShotLandType = eShotLandType.GREEN;
		}
		
		CameraManager.map_view_size = 20.0f;
		CameraManager.delta_exploring = Vector2.zero;

		m_is_in_mapview = false;
		InGameUI.OnMsg_ReadyToPutt();
		// 클럽과 샷 파워
		if (ShotInfo.is_shot != 0) {
			InGameUI.ClubChanger.SelectTool(ShotInfo.shot_club_number, true);
		}
		ball.gameObject.SetActive(true);
		ball.SendMessage(eBallMessage.Transit_ReadyToPut);
		mainChar.gameObject.SetActive(true);
		mainChar.ActiveTool(false);
		mainChar.ActiveClubEffect(false);
		mainChar.ActiveClubTrailEffect(false);

		
		// is_character_enter is consumed here: when it is set, it is cleared and the PVP
		// arrangement is skipped for this entry only.
		if( !is_character_enter )
		{
		    if(((CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP) || isVsMode))
		    {
		        PvpCharacterArrangement(true, shot_start_pos);
		    }
		}
		else
		{
		    is_character_enter = false;
		}
		character.PlayAnimation(eAnimation.SHOT_IDLE_PUTTING_1);
		character.SetTransparency(1.0f);
		PuttingGrid.gameObject.SetActive(false);
		PuttingBallPredictor.gameObject.SetActive(false);
		CameraManager.SendMessage(eCameraMessage.Transit_ReadyToPut);
		Physics.gravity = new Vector3(0, -9.8f, 0);

		// All children are searched, including inactive ones, and the putter bone's local
		// transform is cached; if several bones match, the last one wins, and if none match the
		// cached values stay as they were.
		Transform[] ts = mainChar.GetComponentsInChildren<Transform>( true );
		foreach( Transform _t in ts )
		{
			if( _t.name == "Bone_Putter_L" )
			{
				bone_putter_position = _t.localPosition;
				bone_putter_eulerAngle = _t.localEulerAngles;
				bone_putter_scale = _t.localScale;
			}
		}

        if (Tutorial_Manager.Instance.is_tutorial == true)
        {
            Tutorial_Processor.instance.Process_ShotAngle(ref ShotInfo);
            SetReadyToShotAngle();
        }

        ShotPredictor.Deactivate(false);

		// A shot number of 0 is treated as 1, so the start story can also run before the first
		// shot is counted.
		byte stageshot = System.Math.Max((byte)1, CommonDataCenter.m_progressGameInfo.shot_init.shot_number);
		if (stageshot == 1 && CommonDataCenter.m_GlobalStageModeData.maplist_idx == 0 )
		{
			bool bIsReturn;
			
			// The key joins the nickname, the story type name and game_idx; a stored byte of 0
			// means the first-start story has not been shown, and once it is shown 1 is saved so
			// it plays only once per key.
			string sFirstGameNick = CommonDataCenter.m_userInfo.gameNick +
				eStoryScriptShowType.FIRST_START_GAME.ToString() + CommonDataCenter.m_GlobalStageModeData.game_idx;
			
			bool bFirstGame = DataManager.GetData_Byte(sFirstGameNick) == 0 ? true : false;
			if (bFirstGame)
				bFirstGame = StoryScriptManager.Instance.isStoryExist(eStoryScriptShowType.FIRST_START_GAME,
			                                                      CommonDataCenter.m_GlobalStageModeData.game_idx);
			
			if (bFirstGame)
			{
				bIsReturn = StoryScriptManager.Instance.InitStory(eStoryScriptShowType.FIRST_START_GAME, 
				                                                  CommonDataCenter.m_GlobalStageModeData.game_idx,
				                                                  InGameUI.WindMeter.Effect_Set_On);
				
				StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.FIRST_START_GAME, 
				                                      CommonDataCenter.m_GlobalStageModeData.game_idx);
				
				DataManager.PutData_Byte(sFirstGameNick, 1);
				DataManager.Save();
			}
			else
			{
				bIsReturn = StoryScriptManager.Instance.InitStory(eStoryScriptShowType.START_GAME, 
				                                                  CommonDataCenter.m_GlobalStageModeData.game_idx,
				                                                  InGameUI.WindMeter.Effect_Set_On);
				
				StoryScriptManager.Instance.ShowStory(eStoryScriptShowType.START_GAME, 
				                                      CommonDataCenter.m_GlobalStageModeData.game_idx);
			}
			
			// When story setup returns true, the wind meter effect that was passed to it is
			// switched off.
			if(bIsReturn) {
				InGameUI.WindMeter.Effect_Set_Off();
			}
		}
		
		Activate_Skill(ref CommonDataCenter.game_environment.events);
		
		CameraDrag.delta = Vector2.zero;
		bPVPUpdateCheck = false;

		NoticeStageEvent();
	}
	
	/// <summary>
	/// READY_TO_PUTT lasts a single update and then hands over to aiming.
	/// </summary>
	void OnUpdate_READY_TO_PUTT ()
	{
		SetState(InGameState.PUTT_STEP_1);
	}
	
	void OnExit_READY_TO_PUTT () {
	}
	
	void OnEnter_PUTT_STEP_1 () {
		Physics.bounceThreshold = .1f;
        if (Tutorial_Manager.Instance.is_tutorial == true)
        {
            eTutorialState_Global step = Tutorial_Processor.instance.GetState();
            if (step == eTutorialState_Global.INGAME_STEP4_PUTTING_LOADING ||
                step == eTutorialState_Global.INGAME_STEP4_PUTTING_FLAT_ROLLING ||
                step == eTutorialState_Global.INGAME_STEP4_PUTTING_INCLINE_ROLLING ||
                step == eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING ||
                step == eTutorialState_Global.STAGE_THEME_EFFECT_DESC_LOADING)
            {
                Tutorial_Processor.instance.Process_Step();
            }
        }

		// Auto putting is chosen from the ball check in manual play, and is always off in a stage
		// putting mission; for a replayed shot it comes from the stored is_autoputt flag instead.
		if (ShotInfo.is_shot == 0)
        {
            if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE && StageModeProcessor.IsPuttingMission())
            {
                isRunAutoPutting = false;
            }
            else
            {
			    isRunAutoPutting = ball.CheckAutoPutting();
            }
		}
		else
		{
            if (ShotInfo.shot_init.is_autoputt == 1)
            {
                isRunAutoPutting = true;
            }
            else
            {
                isRunAutoPutting = false;
            }
		}
		if (isRunAutoPutting) {
			InGameUI.AutoPutting.SetActive (true);
		}
		else
		{
			// When puttCancelFlag is set, the slope sampling, grid reset and voice are skipped,
			// and the flag is cleared after the UI has been told.
			if( !puttCancelFlag )
			{
				Vector3 start = shot_start_pos;
				Vector3 end = Ground.HOLECUP_POSITION;
				normal_avg = Vector3.zero;
				
				// One hundred points are sampled from the start toward the hole (t = 0 to 0.99, so
				// the cup itself is not sampled) and their normals are averaged, then rotated by
				// -current_angle into the aim's frame.
				for (int i = 0; i < 100; i++){
					Vector3 location = start + (end - start) * ((i + 0.0f) / 100.0f);
					Vector3 normal = Vector3.zero;
					
					normal = Ground.IntersectNormal(location.x, location.z);
					
					normal_avg = normal_avg + normal;
				} 
				normal_avg = normal_avg / 100.0f;
				normal_avg = NSUtils.RotateVectorYAxis(normal_avg, -current_angle);
				
				m_drag_pressed = false;
				m_rotate_amount = 0.0f;
                m_topview_Putt = false;

				// The ball is a trigger while aiming; BEFORE_PUTT_ROLLING makes it solid again.
				ball.collider.isTrigger = true;
				
				// 그리드 초기화
				PuttingGrid.gameObject.SetActive(true);
				PuttingGrid.NeedToUpdateMesh ();
				PuttingGrid.meshUpdatedTime = Time.time;
                puttingGridFlag = false;

				character.SetTransparency(0.2f);
				
				// A negative value means a birdie chance; for example, shot 2 on a par 4 gives -2.
				// The loop and BGM fade happen only on the green and outside stage putting
				// missions, but the birdie voice plays in every such case.
				int strokesVersusPar = shot_number - mapinfo_par;
				if (strokesVersusPar < 0) {
                    if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.STAGE || StageModeProcessor.IsPuttingMission() == false)
                    {
                        if (is_in_green)
                        {
                            SoundManager.StopBGMFadeOut();
                            SoundManager.PlayEffectSoundLoop(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
                        }
                    }
					SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_PUTTING_BIRDIE, 0.5f);
				}
				else {
					SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.IDLE_PUTTING, 0.5f);
				}
			}
			
			InGameUI.OnMsg_PuttStep1(puttCancelFlag);
			HoleCupEffect.Activate ();		
			puttCancelFlag = false;
		}

	}
	
	void OnUpdate_PUTT_STEP_1 () {
        if ((CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP) || isVsMode)
        {
            // When UpdateReturnCheck returns true, bPVPUpdateCheck stays false, so the check runs
            // again next frame until it passes.
            if (!bPVPUpdateCheck)
            {
                if (UpdateReturnCheck())
                    return;

                if ((splash_EF != null) && (splash_EF.activeSelf == false))
                    splash_EF.SetActive(true);

                bPVPUpdateCheck = true;
            }
        }

		if (isRunAutoPutting)
		{
			// 홀까지 남은 영역
			float to_hole = NSUtils.GetDistance2D(ball.transform.position, Ground.HOLECUP_POSITION) * 2.0f;
			
			// 공의 높이 영향
			float to_height = NSUtils.GetHeight2D(ball.transform.position, Ground.HOLECUP_POSITION);
			// The gauge is computed, not input: for example, 3 units to the hole with
			// shot_max_distance 30 gives 6/30 = 0.2, and a height of 0.5 subtracts 0.05, for 0.15;
			// PUTT_STEP_2 is skipped entirely.
			to_height *= 0.1f;
			
			// 게이지 세팅
			InGameUI.ShotGauge.gaugeValue = (to_hole / shot_max_distance) - to_height;
			SetState(InGameState.PUTT_STEP_3);
		}
		else if( !CommonDataCenter.m_shot_progressed )
		{
			// 오토 모드 샷에서 결과가 오기전에 끝나는 버그에 대한 처리					
			SetState(InGameState.PUTT_STEP_3);			
		} 
		else 
		{			
			// The ball predictor is activated once per stay in this state; the exit handlers clear
			// isPuttingGuide so it comes back next time.
			if (!isPuttingGuide)
			{
                isPuttingGuide = true;

				PuttingBallPredictor.Activate();
			}
			
			// 오토 플레이 상태
			if (ShotInfo.is_shot != 0) 
			{
                // A replayed shot waits while the skill production UI is showing, then goes
                // straight to the hit without using the gauge.
                if (InGameUIGlobal.instance.SkillProduction.gameObject.activeSelf == true)
                    return;

				SetState(InGameState.BEFORE_PUTT_ROLLING);
			} 
			else 
			{
				if( puttingGridFlag )
					PuttingGrid.NeedToUpdateMesh ();

				// 수동 플레이 상태
				if (m_drag_pressed) 
				{
					PuttingBallPredictor.Deactivate();
					
					// Holding the drag builds up m_rotate_amount (scaled by zoom in top view),
					// which is capped at PUTT_ROTATE_AMOUNT degrees and turned into radians with
					// pi/180; left is positive and right is negative.
					float rotate_amount = 0.0f;
					
					if (m_is_left)
					{
						
						if ( CameraManager.GetState() == eCameraState.TopViewPutt)
						{
							m_rotate_amount += Time.deltaTime * ROTATE_ACCEL * CameraManager.camera.orthographicSize / 35.0f;
						}
						else
						{
							m_rotate_amount += Time.deltaTime;
						}
						
						rotate_amount = Mathf.Min (m_rotate_amount, PUTT_ROTATE_AMOUNT) * 0.017453292f;
					} 
					else 
					{
						if ( CameraManager.GetState() == eCameraState.TopViewPutt)
						{
							m_rotate_amount += Time.deltaTime * ROTATE_ACCEL * CameraManager.camera.orthographicSize / 35.0f;
						}
						else
						{
							m_rotate_amount += Time.deltaTime;
						}
						rotate_amount = -Mathf.Min (m_rotate_amount, PUTT_ROTATE_AMOUNT) * 0.017453292f;
					}
					
					if( Mathf.Abs( rotate_amount ) > 0.0f )
					{
						// Multiplying by 60 * deltaTime keeps the turn rate steady across frame
						// rates; at 60 fps an amount of 0.5 degrees turns about 0.0087 rad per
						// frame.
						ShotInfo.shot_angle += rotate_amount * 60 * Time.deltaTime;
						ArrangementMoveUpdate();
						
						if( Tutorial_Manager.Instance.is_tutorial == true && Tutorial_Processor.instance.GetState() == eTutorialState_Global.INGAME_STEP4_PUTTING_LEFTMOVE )
						{
							// In the tutorial's left-move step, the angle is clamped at 3.315 rad,
							// the button is released and the tutorial advances.
							if( ShotInfo.shot_angle >= 3.315f ) {
								ShotInfo.shot_angle = 3.315f;
								OnReleaseBtn_Rotate( true );
								Tutorial_Processor.instance.Process_Step();
							}
						}
					}
				}

                // While the rotate button is held, the aim is re-applied every frame.
                if (is_rotbtn_pressed)
                {
                    SetReadyToShotAngle();
                }
			}
		}
	}
	
	void OnExit_PUTT_STEP_1 () {
		if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide) {
			PuttingBallPredictor.Deactivate();
			isPuttingGuide = false;
		}
	}
	
	void OnEnter_PUTT_STEP_2 () {
		Physics.bounceThreshold = .1f;
		// The gauge is activated only when the camera drag is not moving upward.
		if( CameraDrag.delta.y <= 0f )
			InGameUI.ShotGauge.Activate ();
		InGameUI.OnMsg_PuttStep2();

		CameraManager.SendMessage( eCameraMessage.Transit_ReadyToPut );
	}
	
	void OnUpdate_PUTT_STEP_2 () {
		Physics.bounceThreshold = .1f;
		// A gauge stopped at 0 counts as a cancel and returns to aiming; a finished gauge sends
		// the shot.
		if (InGameUI.ShotGauge.gaugeValue == 0 && InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.Stop) {
			SetState(InGameState.PUTT_STEP_1);
		}
		else if (InGameUI.ShotGauge.GetActiveState() == ShotGauge_State.End) {
			SetState(InGameState.PUTT_STEP_3);
		}
	}

    void OnExit_PUTT_STEP_2()
    {
        Physics.bounceThreshold = .1f;
        InGameUI.ShotGauge.Deactivate();
        if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide)
        {
            PuttingBallPredictor.Deactivate();
            isPuttingGuide = false;
        }
    }
	
	void OnEnter_PUTT_STEP_3 () {
        Physics.bounceThreshold = .1f;

	    // In an auto game without auto putting, entering this state sends nothing.
	    if (AutoGameManager.Instance.GetAutoGameType() != eAutoGameType.NONE && isRunAutoPutting == false)
	        return ;
	        

		// If the shot progress has not arrived, a result is rebuilt locally and processed so the
		// flow does not stall. The fields are copied from the converted progress info.
		if( !CommonDataCenter.m_shot_progressed ) 
		{
			// 오토모드에서 결과값이 오기 전에 끝나는 버그 처리
			Shared.ShotProgress temp_sp = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);

			JALMETEC_PACKET.SC_DoShot do_shot = new JALMETEC_PACKET.SC_DoShot ();
			do_shot.error_info.error_code = eErrorCode.ERR_SUCCEED;
			do_shot.shot_angle = temp_sp.shot_angle;
			do_shot.power_gauge_amount = temp_sp.power_gauge_amount;
			do_shot.timing_value = temp_sp.timing_value;
			do_shot.hit_value = temp_sp.hit_value;
			do_shot.decided_shot_distance = temp_sp.decided_shot_distance;
			do_shot.is_perfect_shot = temp_sp.is_perfect_shot;
			do_shot.shot_club_number = temp_sp.shot_club_number;
			do_shot.landing_area_value = temp_sp.landing_area_value;
			
			ProcessDoShot (do_shot);

			// Setting m_shot_progressed makes this rebuild happen once, and the return skips
			// sending a packet for it.
			CommonDataCenter.m_shot_progressed = true;
			return;
		}
		
		// The distance is the gauge fraction of the maximum. A timing value outside [-1, 1] is
		// pulled toward zero by 1 and mapped onto a 12-degree range, so 1.25 gives 0.25, 3
		// degrees, about 0.052 rad; a value inside the range gives no timing angle.
		float decided_shot_distance = (float) shot_max_distance * InGameUI.ShotGauge.gaugeValue;
		float shot_timing_angle = 0.0f;
		int shot_angle_range = 12;
		float shot_timing_value = InGameUI.ShotGauge.timingValue;
		if (shot_timing_value < -1.0f || shot_timing_value > 1.0f) {
			if (shot_timing_value < 0.0f) {
				shot_timing_value = shot_timing_value + 1;
			} else if (shot_timing_value > 0.0f) {
				shot_timing_value = shot_timing_value - 1;
			}
			shot_timing_angle = (shot_angle_range * shot_timing_value) * 0.017453292f;
		} else {
			shot_timing_angle = 0.0f;
		}
		
		SendPK_CS_DO_SHOT((byte)Ball.RayCastGroundTagEnum_Static(), 
		                  current_angle,
		                  InGameUI.ShotGauge.gaugeValue, 
		                  InGameUI.ShotGauge.timingValue, 
		                  shot_timing_angle,
		                  decided_shot_distance, 
		                  false, 
		                  (byte)GameManager.selected_club_kind_detail, 
		                  0.0f);
		
	}
	
	void OnUpdate_PUTT_STEP_3 () {
        Physics.bounceThreshold = .1f;
		// Any nonzero reply is consumed once by resetting the slot; only 1 starts the hit, and
		// other codes keep the state waiting.
		if( PacketResult[3] != 0 ) {
			switch (PacketResult[3]) {
			case 1:
				{
					SetState(InGameState.BEFORE_PUTT_ROLLING);
				}
				break;
			default:
				break;
			}
			
			PacketResult[3] = 0;
		}		
	}
	
	void OnExit_PUTT_STEP_3 () {
		if (PuttingBallPredictor.gameObject.activeSelf || isPuttingGuide) {
			PuttingBallPredictor.Deactivate();
			isPuttingGuide = false;
		}
	}
	
	void OnEnter_BEFORE_PUTT_ROLLING () {
        Physics.bounceThreshold = .1f;

		RepositionClub(null);
		InGameUI.OnMsg_BeforePuttRolling();
		
		// The ball becomes solid again and is put to sleep before the hit animation starts.
		ball.collider.isTrigger = false;
		ball.rigidbody.Sleep();
		
		character.SetTransparency(1.0f);
		PuttingGrid.gameObject.SetActive(false);
		PuttingBallPredictor.Deactivate();
		isPuttingGuide = false;
		HoleCupEffect.Deactivate ();


		hit_anim = DecideShotAnim(0);
		hit_timing = NSUtils.GetAnimationHitTiming(hit_anim, character.character_code);
		character.PlayAnimation(hit_anim);
		int skill_index = CommonDataCenter.m_progressGameInfo.shot_init.used_skill_idx;
		// A skill effect is spawned only for a positive skill index.
		if (skill_index > 0 )
		{
			EffectGenerator.GenerateEffectByAnimation(
				skill_index,
				mainChar.transform.position,
				mainChar.transform.eulerAngles, null);
		}

		// The putting sound is delayed by hit_timing so that it matches the animation's hit frame.
		SoundManager.PlayEffectSound(eEffectSound.SHOT_PUTTING, hit_timing);
	}
	
	void OnUpdate_BEFORE_PUTT_ROLLING () {
		// Rolling starts only once the hit frame of the animation is reached.
		if (GetElapsedTimeInState() >= hit_timing) {
			SetState(InGameState.PUTT_ROLLING);
		}
	}
	
	void OnExit_BEFORE_PUTT_ROLLING () {
	}
	
	void OnEnter_PUTT_ROLLING () {
		fElapsedTime_SLOMO = 0.0f;
        Physics.bounceThreshold = .1f;

		InGameUI.OnMsg_PuttRolling();
		InGameUI.OnMsg_ShowShotText(eShotType.MAX);
		
		ball.SendMessage(eBallMessage.Transit_Put_Rolling);
		CameraManager.SendMessage(eCameraMessage.Transit_Put_Rolling);
	}
	
	void OnUpdate_PUTT_ROLLING () {		

		// A 0.5 s grace period lets the ball start moving before a sleeping ball counts as
		// stopped.
		if (GetElapsedTimeInState() > 0.5f) {
			if (ball.rigidbody.IsSleeping() || ball.rigidbody.isKinematic || ball.isHoleIn) {
				SetState(InGameState.PUTT_ROLLING_END);
			}
		}

		Vector3 ballToelapsedTime = ball.transform.position - Ground.HOLECUP_POSITION;
		ballToelapsedTime.y = 0;
		// This is the squared horizontal distance to the cup, so it is compared against
		// AUTOZOOM_DIST in squared units.
		float mag = ballToelapsedTime.sqrMagnitude;
		if (!GameManager.instance.isRunAutoPutting ) {
			if (startSlowMo==false && isSlowMo==false && mag < (CameraManager.AUTOZOOM_DIST)){
				fElapsedTime_SLOMO = 0.0f;

				Vector3 vel = ball.rigidbody.velocity;
				vel.y = 0.0f;
				vel.Normalize();
				Vector3 toHole = (ball.transform.position-Ground.HOLECUP_POSITION);
				toHole.y = 0.0f;
				toHole.Normalize();
				// t is 0 when the ball heads straight along the line to the hole; above 0.025
				// (about 12.8 degrees off) the frame returns early, which also skips updating
				// saveDistance.
				float t = (1.0f-System.Math.Abs(Vector3.Dot (toHole, vel)));
				if (t > 0.025) return;
				float timeScale = 0.3f;
				isSlowMo = true;
				startSlowMo = true;
				Time.timeScale=timeScale;
                InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
				InGameUI.Effect_SlowMotion.SetActive(true);
			}
			else if (startSlowMo==true && isSlowMo==true) {
				fElapsedTime_SLOMO += Time.deltaTime;
				if (saveDistance<= mag || mag < 0.1f || fElapsedTime_SLOMO> 0.5f){
					fElapsedTime_SLOMO = 0.0f;
					float timeScale = 1.0f;
					Time.timeScale=timeScale;
					isSlowMo = false;
                    InGameUI.ShowSlowMotionLabel.gameObject.SetActive(false);
					InGameUI.Effect_SlowMotion.GetComponent<InGameUI_SlowEffect>().ScreenEffectOff();
				}
			}
			saveDistance = mag;
		}
	}

	/// <summary>
	/// Time scale and the slow-motion flags are always restored here; the theme BGM returns and the
	/// birdie loop stops when the shot was under par on the green.
	/// </summary>
	void OnExit_PUTT_ROLLING () {
		fElapsedTime_SLOMO = 0.0f;
		isSlowMo = false;
		startSlowMo = false;
		Time.timeScale=1.0f;
		InGameUI.ShowSlowMotionLabel.gameObject.SetActive (false);
		InGameUI.Effect_SlowMotion.SetActive (false);

		int strokesVersusPar = shot_number - mapinfo_par;
		if (strokesVersusPar < 0 && is_in_green )
		{
			SoundManager.StartBGM(m_ThemeSound);
			SoundManager.StopEffectSoundLoopFadeOut(eEffectSound.GREEN_BEFORE_BIRDIE_LOOP);
		}
	}
	
	void OnEnter_PUTT_ROLLING_END () {
        Physics.bounceThreshold = .1f;

		// If the ball is not holed and its tag matches none of the listed tags, the result stays
		// STILL_MOVING.
		eShotResultType shot_result = eShotResultType.STILL_MOVING;
		ball.CheckHolein(default(Vector3));
		
		
		InGameUI.OnMsg_PuttRollingEnd();
		
		bIsPastShotPutt = true;
		
		if (ball.isHoleIn) {
				
			// A holed ball is snapped 0.3 below the cup and frozen so that physics cannot move it
			// out again.
			ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0, 0.3f, 0);
			ball.rigidbody.isKinematic = true;

			shot_result = eShotResultType.HOLE_IN;
			bIsHoleInEffectNeeded = true;
		} else {
			string current_tag = ball.GetGroundTag();
			float distance = (Ball.GetBallPos() - Ground.HOLECUP_POSITION).magnitude;
			float height_diff = (Ball.GetBallPos().y - Ground.HOLECUP_POSITION.y);
			// Near misses count as holed: within 0.1, or within 0.3 while lower than the cup. For
			// example, 0.25 away and 0.02 below is holed, but 0.25 away and 0.01 above is not.
			if (distance < 0.1f || (distance < 0.3f && height_diff < 0)) {
				ball.transform.position = Ground.HOLECUP_POSITION - new Vector3(0, 0.3f, 0);
				ball.rigidbody.isKinematic = true;
				shot_result = eShotResultType.HOLE_IN;
			} else if (current_tag == "HoleCup") {
				shot_result = eShotResultType.HOLE_IN;
			} else if (current_tag == "Fairway") {
				shot_result = eShotResultType.FAIRWAY;
			} else if (current_tag == "Rough") {
				shot_result = eShotResultType.ROUGH;
			} else if (current_tag == "OB") {
				shot_result = eShotResultType.OB;
			} else if (current_tag == "Green") {
				shot_result = eShotResultType.GREEN;
			} else if (current_tag == "Bunker") {
                shot_result = eShotResultType.BUNKER;
			} else if (current_tag == "WaterHazard") {
                shot_result = eShotResultType.WATER_HAZARD;
			}
		}
		
		int strokesVersusPar = shot_number - mapinfo_par;
		if (shot_result == eShotResultType.HOLE_IN && strokesVersusPar < 0)
        {
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0);
			SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.HOLE_IN_BIRDIE, 0);
			character.CrossFadeAnimation(eAnimation.SHOT_HOLE_IN);
        }
		else if (shot_result == eShotResultType.HOLE_IN && strokesVersusPar == 0)
		{
            SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0);
            SoundManager.PlayCharacterVoiceSound(eCharacterVoiceSound.HOLE_IN_PAR, 0);
			character.CrossFadeAnimation(eAnimation.SHOT_HOLE_IN);
		}
		else if (shot_result == eShotResultType.HOLE_IN && strokesVersusPar > 0)
		{
			character.CrossFadeAnimation(eAnimation.SHOT_HOLE_IN_BAD);
			SoundManager.PlayEffectSound(eEffectSound.HOLE_IN, 0);
		}
		else {
			// Range with int arguments excludes 3, so one of the three miss animations is picked.
			int rand = UnityEngine.Random.Range(0, 3);
			if (rand == 0){
				character.CrossFadeAnimation( eAnimation.SHOT_MISS_1 );
			}
			else if (rand ==1 ){
				character.CrossFadeAnimation( eAnimation.SHOT_MISS_2 );
			}
			else if (rand ==2 )
			{
				character.CrossFadeAnimation( eAnimation.SHOT_MISS_3 );
			}
        }

        if (Tutorial_Manager.Instance.is_tutorial == true)
        {
            eTutorialState_Global currentStep = Tutorial_Processor.instance.GetState();
            if (currentStep == eTutorialState_Global.INGAME_STEP4_PUTTING_DECLINE_ROLLING)
            {
                Tutorial_Processor.instance.Process_Step();
            }
        }
				
		SendShotResult(shot_result);
	}

	/// <summary>The shot's result is kept and sent: the putt's end and the flight's end both end here.</summary>
	void SendShotResult(eShotResultType shot_result)
	{
		// The result is stored both statically and as a byte in ShotInfo. Only bunker, fairway,
		// green and rough update ShotLandType; hole-in, OB and water leave it unchanged.
		GameManager.shot_result = shot_result;
		ShotInfo.shot_result = (byte)shot_result;
		
		switch (shot_result)
		{
		case eShotResultType.BUNKER:
			instance.ShotLandType = eShotLandType.BUNKER;
			break;
		case eShotResultType.FAIRWAY:
			instance.ShotLandType = eShotLandType.FAIRWAY;
			break;
		case eShotResultType.GREEN:
			instance.ShotLandType = eShotLandType.GREEN;
			break;
		case eShotResultType.ROUGH:
			instance.ShotLandType = eShotLandType.ROUGH;
			break;
		default:
			break;
		}
		
        Flying_ItemManager.CheckTargetPoint_All();
		
		SendPK_CS_SHOT_RESULT(Ball.GetBallPos(), shot_result, Flying_ItemManager.GetEatList(), isDoCheatEnable);

		// The cheat flag goes out with this one result and is then cleared.
		if (isDoCheatEnable)
		{
			isDoCheatEnable = false;
		}
	}
	
	void OnUpdate_PUTT_ROLLING_END () {
		if( PacketResult[4] != 0 )
		{
            switch (PacketResult[4]) {
                case 1:
                case 2:
                    // A reply of 1 or 2 moves on to the result screen, but in social battles the
                    // move waits until isShotNotiRecv is set; unlike PacketResult[3], this slot is
                    // not reset here.
                    if (CommonDataCenter.m_BattleGameType == BattleGameType.SOCIAL && !isShotNotiRecv)
                        return;

                    SetState(InGameState.SHOT_RESULT);
                    break;

                default: 
                    break;
            }
		}
	}
	
	void OnExit_PUTT_ROLLING_END () {
        // Each effect is deactivated only if it exists, so states that never created it can leave
        // safely.
        if (digdugLineEF != null)
            digdugLineEF.Deactivate();

        if (blackholeRingEF != null)
            blackholeRingEF.Deactivate();

        if (backspinLineEF != null)
            backspinLineEF.Deactivate();
	}
	#endregion
}
