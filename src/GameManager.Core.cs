using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;
using LitJson;

/// <summary>
/// GameManager's fields, its state and message tables, the setup of the hole (INIT, GAME_SETTING),
/// the end of a shot (FLYING_END, SHOT_RESULT), the other player's shot scene, the retire, and the
/// helpers the other parts call.
/// </summary>
public partial class GameManager : StateMachine<InGameState, InGameMessage>
{
	const float PUTT_ROTATE_AMOUNT = 3.0f;
	const float ROTATE_ACCEL = 3.0f;

	public static GameManager instance;
	public static ShotPredictor shotPredictor;
	public static Club selected_club;
	public static eClubDetailType selected_club_kind_detail;
	public static int select_club_group;
	public static Vector3 shot_start_pos;
	public static Vector3 recommended_dest;
	public static float shot_max_distance;
	public static eShotLandType shot_land_type;
	public static eShotResultType shot_result;
	public static int skill_gauge_value;
	public static int used_skill_idx;
	public static int used_buff_idx;
	public static int shot_count;
	public static byte shot_number;
	public static int hole_index;
	public static float gauge_full_time = 1.0f;
	public static bool on_replay_loading_panel;
	public static CourseInfo course_info;

	public static ShotProgress shot_info { get { return instance.ShotInfo; } }
	public static float current_angle { get { return instance.ShotInfo.shot_angle; } }

	// The scene's objects.
	public InGameUIGlobal InGameUI;
	public ShotPredictor ShotPredictor;
	public CameraManager CameraManager;
	public PuttingGrid PuttingGrid;
	public PuttingBallPredictor PuttingBallPredictor;
	public HoleCupEffect HoleCupEffect;
	public HoleGuideCone holeGuideCone;
	public PvpUserEffectManager pvpUserEffectManager;
	public Ball ball;
	public Character character;
	public MainChar mainChar;
	public GameObject eventObject;
	public GameObject splash_EF;
	public GameObject warnningEffect;
	public ParticleEffectManager backspinLineEF;
	public ParticleEffectManager digdugLineEF;
	public ParticleEffectManager blackholeRingEF;
	public Material[] BallTrailMat = new Material[4];
	public string m_ThemeSound = "BGM_InGame";

	public ShotProgress ShotInfo = new ShotProgress();
	public InGameUserMeta userData;
	public List<InGameUserMeta> pvpUserData = new List<InGameUserMeta>();
	public int[] PacketResult = new int[6];
	public IInGameProcessor m_Processor;
	public HoleScoreList score_list_before_this_hole = new HoleScoreList();
	public bool isRunAutoPutting;
	public bool isPuttingGuide;
	public bool isVsMode;

	Action[] m_InGameMsgFunc;
	Dictionary<InGameState, Action> m_OnEnterFunc;
	Dictionary<InGameState, Action> m_OnExitFunc;
	Dictionary<InGameState, Action> m_OnUpdateFunc;

	FaceMaker.Face face;
	List<Vector3> pointList = new List<Vector3>();
	Vector3 shot_direction;
	Vector3 normal_avg;
	Vector3 bone_putter_position, bone_putter_eulerAngle, bone_putter_scale;
	string _nextScene;
	int gameIndex;
	public static int hole_number;
	int mapinfo_par;
	int target_score;
	int target_number;
	int voiceState;
	int niceshot_state;
	int niceshot_flying_state;
	byte cur_pvp_user_order;
	byte cur_pvp_user_max_order;
	int cur_pvp_scene_shot_max_count;
	eAnimation hit_anim;
	float hit_timing;
	float timing_value;
	float state_update_time;
	public float shot_max_distance_full;
	float m_rotate_amount;
	float m_deincreasing_time;
	float saveDistance;
	float fElapsedTime_SLOMO;
	bool is_perfect_shot;
	bool is_in_green;
	bool is_start_green;
	bool is_order_draw_pass;
	/// <summary>Set by the camera when its PVP intro has played.</summary>
	public bool is_pvp_intro_end;
	bool is_my_current_hole_end;
	bool is_character_enter;
	bool bPVPUpdateCheck;
	bool bRewindFlag;
	bool bCoinLoaded;
	bool bShotPosCheatMode;
	bool isDoCheatEnable;
	bool isShotSend;
	bool isShotNotiRecv;
	bool isTimeOver;
	bool puttCancelFlag;
	bool puttingGridFlag;
	bool is_rotbtn_pressed;
	bool m_is_left;
	public bool m_drag_pressed;
	bool m_is_rotating;
	bool m_is_shot_update;
	bool m_is_in_mapview;
	bool m_ball_ready;
	bool m_topview_Putt;
	bool isSlowMo;
	bool startSlowMo;
	bool bIsPastShotPutt;
	bool bIsHoleInEffectNeeded;
	bool genEventEffect;

	Vector3 RecommendedDestination { set { recommended_dest = value; } }
	eShotLandType ShotLandType { set { shot_land_type = value; } }

	public static InGameUIGlobal GetInGameUI()
	{
		return InGameUIGlobal.instance;
	}

	public static void SendMessageStatic(InGameMessage message)
	{
		instance.SendMessage(message);
	}

	/// <summary>The ability of the player's equipment of that kind (the abilities the skills add included).</summary>
	public static float myAbility(eAbility ability)
	{
		return CommonDataCenter.GetAbility(ability);
	}

	/// <summary>Fills the state and message tables, then enters the first state.</summary>
	public void Initialize(InGameState state, bool isReplay)
	{
		instance = this;
		shotPredictor = ShotPredictor;
		on_replay_loading_panel = isReplay;

		m_InGameMsgFunc = new Action[(int)InGameMessage.MAX];
		m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_ROTATE_LEFT] = () => OnPressBtn_Rotate(true);
		m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT] = () => OnReleaseBtn_Rotate(true);
		m_InGameMsgFunc[(int)InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT] = () => OnPressBtn_Rotate(false);
		m_InGameMsgFunc[(int)InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT] = () => OnReleaseBtn_Rotate(false);
		m_InGameMsgFunc[(int)InGameMessage.ON_BTN_SHOT_CANCEL] = OnBtn_ShotCancel;
		m_InGameMsgFunc[(int)InGameMessage.ON_ITEM_OR_SKILL_USED] = OnItemOrSkillUsed;

		m_OnEnterFunc = new Dictionary<InGameState, Action>();
		m_OnExitFunc = new Dictionary<InGameState, Action>();
		m_OnUpdateFunc = new Dictionary<InGameState, Action>();
		// Every handler is found by its name, OnEnter_/OnUpdate_/OnExit_ followed by the state.
		foreach (InGameState s in Enum.GetValues(typeof(InGameState)))
		{
			AddHandler(m_OnEnterFunc, "OnEnter_", s);
			AddHandler(m_OnUpdateFunc, "OnUpdate_", s);
			AddHandler(m_OnExitFunc, "OnExit_", s);
		}

		Initialize(state);
	}

	void AddHandler(Dictionary<InGameState, Action> table, string prefix, InGameState state)
	{
		System.Reflection.MethodInfo m = typeof(GameManager).GetMethod(prefix + state, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);
		if (m != null)
			table[state] = (Action)Delegate.CreateDelegate(typeof(Action), this, m);
	}

	void OnDestroy()
	{
		if (m_eventBonuses != null)
			m_eventBonuses.ForEach(CommonDataCenter.RemoveAbility);
		if (instance == this)
			instance = null;
	}

	#region INIT, GAME_SETTING

	/// <summary>
	/// Sets the hole up from the map table and from the game data the stage start left: the course,
	/// the par, the shot's start and number, the wind, the club and the flying objects.
	/// </summary>
	private void OnEnter_INIT()
	{
		InGameUI.gameObject.SetActive(true);
		gameIndex = CommonDataCenter.m_GlobalStageModeData.game_idx;
		GlobalMapInfo map = CommonDataCenter.Provider.CurrentMapInfo();
		course_info = new CourseInfo(CommonDataCenter.Provider.GetMapIndices(0, -1));
		hole_index = hole_number = CommonDataCenter.Provider.CurrentHoleOrder;
		mapinfo_par = map.par;

		Ground.Init(map);
		Flying_ItemManager.Init(map.index);

		// The stored game info and this shot share the start, the wind and the skills.
		ShotInfo = ShotProgress_Secure.SecureToOrigin(CommonDataCenter.m_progressGameInfo);
		ShotInfo.shot_init = CommonDataCenter.m_progressGameInfo.shot_init;
		ShotInfo.is_shot = 0;
		shot_number = Math.Max((byte)1, CommonDataCenter.m_progressHoleScore.shot_number);
		shot_count = shot_number - 1;
		CommonDataCenter.m_progressHoleScore.shot_number = shot_number;
		ShotInit init = ShotInfo.shot_init;
		shot_start_pos = (init.start_x == 0f && init.start_z == 0f) ? Ground.TEE_POSITION : Ground.IntersectPoint(init.start_x, init.start_z);
		SetShotStart(shot_start_pos);
		is_in_green = is_start_green = Ground.IsInGreen(shot_start_pos);

		userData = new InGameUserMeta { slotNum = 0, currentOrder = 1, isMe = true, character = character, mainChar = mainChar, ball = ball.gameObject };
		pvpUserData.Clear();
		pvpUserData.Add(userData);

		MissionDataCenter.InitMissionInfo(gameIndex);
		InGameUI.MissionInfo.InitMissionUI();
		InGameUI.ClubChanger.SelectTool((byte)(is_start_green ? eClubDetailType.PUTT_LONG : eClubDetailType.DRIVER), false);
		PacketResult = new int[6];
		// The stage's processor stays across the return to the stage map, which reads whether the step was completed.
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.STAGE)
			(StageModeProcessor.instance ?? new GameObject("StageModeProcessor").AddComponent<StageModeProcessor>()).mission_complete = false;
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
		{
			m_Processor = new PVPInGameProcessor();
			InitPvpUsers();
		}
		SetState(InGameState.GAME_SETTING);
	}

	/// <summary>
	/// The other players of the match get a character and a ball of their own, hidden until their shots are shown,
	/// and the turn order is drawn. The match's packets that nothing else handles wait for the game from now on.
	/// </summary>
	void InitPvpUsers()
	{
		foreach (PVPUserInfoUI_Item item in CommonDataCenter.m_PVPUserInfoUI_ItemList)
		{
			if (item.self)
			{
				userData.slotNum = item.slotNum;
				continue;
			}
			InGameUserMeta other = new InGameUserMeta { slotNum = item.slotNum, character = new GameObject("Character_" + item.slotNum).AddComponent<Character>(), ball = new GameObject("Ball_" + item.slotNum) };
			other.SetMetaActive(false);
			pvpUserData.Add(other);
		}
		GetUsersShotOrder();
		PVPConnector.RemoveProcessCallBack(CommonDataCenter.PvpPacketProcessFunc);
		PVPConnector.AddProcessCallBack(CommonDataCenter.PvpPacketProcessFunc);
	}

	private void OnEnter_GAME_SETTING()
	{
		ball.gameObject.SetActive(false);
		SoundManager.StartBGM(m_ThemeSound);
	}

	/// <summary>The objects of the hole are in place one frame after the setting; the intro follows.</summary>
	private void OnUpdate_GAME_SETTING()
	{
		SetState((CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP || isVsMode) ? InGameState.INTRO_PVP : InGameState.INTRO);
	}

	#endregion

	#region FLYING_END, SHOT_RESULT

	/// <summary>The ball rests: its lie is the shot's result, which is shown and sent.</summary>
	private void OnEnter_FLYING_END()
	{
		ball.rigidbody.Sleep();
		eShotResultType result = Ball.RayCastGroundTagEnum_Static();
		if (NSUtils.GetDistance2D(Ball.GetBallPos(), Ground.HOLECUP_POSITION) < Ball.HOLE_RADIUS)
			result = eShotResultType.HOLE_IN;

		InGameUI.OnMsg_ShotResult(result);
		SendShotResult(result);
	}

	/// <summary>
	/// The result goes on once the server has taken the shot (1, or 2 with a mission completed), as the
	/// putt's end does; a refused result (-1) leaves no reply to go on with, so the state waits.
	/// </summary>
	private void OnUpdate_FLYING_END()
	{
		if ((PacketResult[4] == 1 || PacketResult[4] == 2) && GetElapsedTimeInState() >= 1.0f)
			SetState(InGameState.SHOT_RESULT);
	}

	/// <summary>
	/// After the result: a holed ball ends the hole (the next hole of the step, or the stage's end);
	/// otherwise the next shot starts where the ball lies, or again from the last start after OB or water.
	/// </summary>
	private void OnEnter_SHOT_RESULT()
	{
		PacketResult[4] = 0;
		// A skill serves one shot: its bonus is taken back.
		if (InGameUI_SkillChanger.instance != null)
			InGameUI_SkillChanger.instance.Reset_Skill();
		EffectGenerator.DestroyAllEffect();
		InGameUI.HideAllUI();

		if (shot_result == eShotResultType.HOLE_IN)
		{
			score_list_before_this_hole.SetScore(hole_number, shot_number);
			InGameUI.OnMsg_HoleEnd(shot_number, mapinfo_par);
			return;
		}

		if (shot_result != eShotResultType.OB && shot_result != eShotResultType.WATER_HAZARD)
			SetShotStart(Ball.GetBallPos());
		++shot_number;
		++shot_count;
		CommonDataCenter.m_progressHoleScore.shot_number = shot_number;
		ShotInfo.shot_init.shot_number = shot_number;
		ShotInfo.shot_init.used_skill_idx = 0;
		ShotInfo.is_shot = 0;
		is_in_green = Ground.IsInGreen(shot_start_pos);
		InGameUI.ClubChanger.SelectTool((byte)(is_in_green ? eClubDetailType.PUTT_LONG : eClubDetailType.DRIVER), false);
	}

	private void OnUpdate_SHOT_RESULT()
	{
		if (GetElapsedTimeInState() < 2.0f)
			return;

		bool isPvp = CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP;
		if (shot_result != eShotResultType.HOLE_IN)
		{
			// In PVP the players whose turn comes after this shot are shown before the next one.
			InGameUserMeta next = isPvp && GetUsersShotOrder(true) ? GetUserData(cur_pvp_user_order + 1, true) : null;
			if (next != null && !next.isMe)
			{
				++cur_pvp_user_order;
				SetState(InGameState.PVP_USER_SHOT_SCENE);
				return;
			}
			SetState(is_in_green ? InGameState.READY_TO_PUTT : InGameState.READY_TO_SHOT);
			return;
		}

		// A PVP hole ends once the server has scored it (the player's end-hole notice).
		if (isPvp && CommonDataCenter.m_PVPUserInfoUI_ItemList.Find(x => x.self).playHoleCount < hole_number)
			return;
		UIPanel resultPanel = PanelManager.GetPanel("InGameUI_StageResult");
		if (PacketResult[2] == 0)
		{
			PacketResult[2] = 1;
			// A PVP hole shows the standings, which are the next hole's tee order (slots, best first); their Next leaves
			// it for the next hole from its tee, or for the lobby after the last.
			if (isPvp)
			{
				InGame_Popup_PVPProgress progress = PanelManager.GetPanel("InGame_PVPProgress").GetComponent<InGame_Popup_PVPProgress>();
				progress.Activate(() => { ResetShotStart(); ExitGame(); }, InGame_Popup_PVPProgress.Popup_Type.Hole_End);
				CommonDataCenter.m_PVPPrevGradeList.Clear();
				for (int i = 0; i < progress.ranking.Count; ++i)
					CommonDataCenter.m_PVPPrevGradeList[i] = progress.ranking[i].slotNum;
				return;
			}
			if (CommonDataCenter.Provider.CurrentHoleOrder < CommonDataCenter.Provider.TotalHoleCount)
			{
				LoadHole(CommonDataCenter.m_GlobalStageModeData.maplist_idx + 1);
				return;
			}
			// The last hole: the stage's end is sent, unless a bot's play is being recorded (its box sends it).
			resultPanel.GetComponent<InGameUI_StageResult>().SetData(m_lastShotResult);
			if (CommonDataCenter.isEditingBotData)
				resultPanel.gameObject.SetActive(true);
			else
				SendPK_CS_END_STAGE_GAME(m_lastShotResult);
		}
		// The result screen closed without a replay: the game is left.
		else if (PacketResult[2] == 2 && !resultPanel.gameObject.activeSelf && !on_replay_loading_panel)
		{
			PacketResult[2] = 3;
			ExitGame();
		}
	}

	/// <summary>
	/// A map of the step from its first shot on the tee: the scene loads again with that hole's data.
	/// The next hole (SHOT_RESULT) and the replay from the result screen (InGameUIGlobal) go through here;
	/// the holes before it count as finished.
	/// </summary>
	public static void LoadHole(int maplistIdx)
	{
		CommonDataCenter.Provider.FinishHoleCount = maplistIdx;
		CommonDataCenter.m_GlobalStageModeData.maplist_idx = maplistIdx;
		CommonDataCenter.m_progressHoleScore.Reset(maplistIdx);
		ResetShotStart();
		SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
	}

	/// <summary>The next hole's first shot is from the tee.</summary>
	static void ResetShotStart()
	{
		CommonDataCenter.m_progressGameInfo.shot_init.start_x = CommonDataCenter.m_progressGameInfo.shot_init.start_y = CommonDataCenter.m_progressGameInfo.shot_init.start_z = 0f;
		CommonDataCenter.m_progressGameInfo.shot_init.shot_number = 1;
	}

	void SetShotStart(Vector3 pos)
	{
		shot_start_pos = pos;
		ShotInfo.shot_init.start_x = pos.x;
		ShotInfo.shot_init.start_y = pos.y;
		ShotInfo.shot_init.start_z = pos.z;
	}

	#endregion

	#region PVP_USER_SHOT_SCENE, RETIRE

	/// <summary>Another player's shot: it is replayed from the shot notice the server sent.</summary>
	private void OnEnter_PVP_USER_SHOT_SCENE()
	{
		InGameUserMeta user = GetUserData(cur_pvp_user_order, true);
		PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList.Find(x => x.slotNum == user.slotNum);
		SC_UserShotResultNotify shot = item.shotResultNotifyQueue.FindLast(x => x.holenum == CommonDataCenter.Provider.CurrentHoleOrder);
		if (shot != null && user.ball != null)
		{
			user.SetMetaActive(true);
			user.ball.transform.position = TypeCast.Cast(shot.epos);
		}
		InGameUI.HideAllUI();
	}

	private void OnUpdate_PVP_USER_SHOT_SCENE()
	{
		if (GetElapsedTimeInState() < 2.0f)
			return;
		GetUserData(cur_pvp_user_order, true).SetMetaActive(false);
		if (cur_pvp_user_order < cur_pvp_user_max_order)
		{
			++cur_pvp_user_order;
			if (!GetUserData(cur_pvp_user_order, true).isMe)
			{
				SetState(InGameState.PVP_USER_SHOT_SCENE);
				return;
			}
		}
		SetState(is_in_green ? InGameState.READY_TO_PUTT : InGameState.READY_TO_SHOT);
	}

	/// <summary>The player gives the game up: the retire is sent and its reply leaves the game.</summary>
	private void OnEnter_RETIRE()
	{
		InGameUI.HideAllUI();
		JALMETEC_PACKET.CS_RetireStageGame packet = new JALMETEC_PACKET.CS_RetireStageGame();
		packet.game_idx = gameIndex;
		string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + JALMETEC_PACKET.PACKET_URL.RETIRE_STAGE_GAME, json, RetireHoleResponseFunc, false, true);
	}

	#endregion

	#region Packets

	JALMETEC_PACKET.SC_StageModeShotResult m_lastShotResult;

	/// <summary>
	/// Sends where the ball came to rest, its lie and the coins it took; the reply updates the missions. In PVP the
	/// shot goes to the PVP server (the last hole's hole-in ends the player's game), whose reply the game reads.
	/// </summary>
	public void SendPK_CS_SHOT_RESULT(Vector3 pos, eShotResultType result, List<int> eatList, bool isCheat)
	{
		PacketResult[4] = 0;
		if (CommonDataCenter.GameModeGlobal == eGameModeGlobal.PVP)
		{
			isShotNotiRecv = false;
			CharacterInstanceDetail detail = CommonDataCenter.GetCharacterDetail();
			byte endGame = (byte)(result == eShotResultType.HOLE_IN && CommonDataCenter.Provider.CurrentHoleOrder >= CommonDataCenter.Provider.TotalHoleCount ? 1 : 0);
			PVPConnector.Instance.SendUserShotResult(shot_start_pos, pos, is_in_green ? eShotResultType.GREEN : eShotResultType.FAIRWAY, result, eShotType.NORMALSHOT, used_buff_idx, ShotInfo.shot_init.used_skill_idx, 0,
				detail.base_club_instance.item_index, (int)selected_club_kind_detail, detail.ball_instance.item_index, 0, endGame, new List<int> { shot_number }, isCheat);
			return;
		}
		JALMETEC_PACKET.CS_StageShotResult packet = new JALMETEC_PACKET.CS_StageShotResult();
		packet.hole_number = (byte)CommonDataCenter.Provider.CurrentHoleOrder;
		packet.shot_number = shot_number;
		packet.shot_result = (byte)result;
		packet.end_x = pos.x;
		packet.end_y = pos.y;
		packet.end_z = pos.z;
		packet.eat_coins = eatList;
		packet.is_cheat = (byte)(isCheat ? 1 : 0);
		packet.game_idx = gameIndex;
		packet.par = mapinfo_par;
		string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + JALMETEC_PACKET.PACKET_URL.STAGE_SHOT_RESULT, json, ShotResultResponseFunc, false, true);
	}

	IEnumerator ShotResultResponseFunc(WWW www)
	{
		yield return www;
		if (www.error != null)
			yield break;

		JALMETEC_PACKET.SC_StageModeShotResult packet = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_StageModeShotResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
		{
			PacketManager.Instance.SendErrorReport(packet.error_info);
			PacketResult[4] = -1;
			yield break;
		}
		m_lastShotResult = packet;
		MissionDataCenter.UpdateMissionProgress(packet.missionProgress);
		InGameUI.SetMissionProgress();
		PacketResult[4] = packet.mission_complete ? 2 : 1;
	}

	/// <summary>Ends the stage: the server sums the holes and the missions, and the result screen shows it.</summary>
	public void SendPK_CS_END_STAGE_GAME(JALMETEC_PACKET.SC_StageModeShotResult shotResult, List<PVPServer.RoomUserInfo> botData = null)
	{
		JALMETEC_PACKET.CS_EndStageGame packet = new JALMETEC_PACKET.CS_EndStageGame();
		packet.game_idx = gameIndex;
		packet.botData = botData;
		string json = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + JALMETEC_PACKET.PACKET_URL.END_STAGE_GAME, json, EndStageGameResponseFunc, false, true);
	}

	IEnumerator EndStageGameResponseFunc(WWW www)
	{
		yield return www;
		if (www.error != null)
			yield break;

		JALMETEC_PACKET.SC_StageModeShotResult packet = JsonMapper.ToPacketObject<JALMETEC_PACKET.SC_StageModeShotResult>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		if (packet.error_info.error_code != eErrorCode.ERR_SUCCEED)
		{
			PacketManager.Instance.SendErrorReport(packet.error_info);
			yield break;
		}
		CommonDataCenter.m_shot_progressed = true;
		CommonDataCenter.m_playGameCount++;
		if (StageModeProcessor.instance != null)
			StageModeProcessor.instance.mission_complete = packet.mission_complete;
		if (packet.mission_complete)
		{
			GlobalStageModeData stageData = CommonDataCenter.m_GlobalStageModeData;
			int licenceIdx = GlobalStageModeData.transfer_gameidx(gameIndex, GlobalStageModeData.StageGameDigit.LICENSE);
			bool stepWasCleared = stageData.get_step_info(gameIndex) != null;
			List<StageMissionUnitProgress> cleared = packet.missionProgress.missions.FindAll(m => m.isClear);
			stageData.set_step_clear(new Global_StageStep { index = gameIndex, missions = cleared.ConvertAll(m => new Global_StageMission { id = m.id, isClear = true }) });
			// The licence is won when its last step is cleared for the first time: it counts for the licences it opens, and
			// the stage map shows its card.
			if (!stepWasCleared && stageData.get_license_info(licenceIdx).steps.Count == Global_StageTable.Instance.GetLicenceInfo(licenceIdx).step.Count)
			{
				++stageData.aquired_license;
				StageGlobal_Main.SetLicensePopup(true);
			}
		}
		UIPanel panel = PanelManager.GetPanel("InGameUI_StageResult");
		InGameUI_StageResult result = panel.GetComponent<InGameUI_StageResult>();
		result.SetData(packet);
		result.InitStageResult();
		panel.gameObject.SetActive(true);
		PacketResult[2] = 2;
	}

	/// <summary>
	/// In PVP the match's packets that nothing else handled are read (the shot's reply, the players' shots and finished
	/// holes), and the game is given up once its time is over.
	/// </summary>
	void LateUpdate()
	{
		if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP)
			return;
		while (CommonDataCenter.m_PvpPacketQueue.Count > 0)
			ProcessPvpPacket(CommonDataCenter.m_PvpPacketQueue.Dequeue());
		if (!isTimeOver && DateTime.Now >= CommonDataCenter.m_PVPLimitDateTime)
		{
			isTimeOver = true;
			RetirePVPGameOverTime();
		}
	}

	void ProcessPvpPacket(NetLib.Packet packet)
	{
		switch ((PVPServer.ePVPCommand)packet.m_SUB)
		{
			case PVPServer.ePVPCommand.PVPCMD_USER_SHOT_RESULT_RES:
				PVPServer.SC_PVPResult result = JsonMapper.ToPacketObject<PVPServer.SC_PVPResult>(packet.m_Message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
				PacketResult[4] = result.m_ErrorCode == PVPServer.ePVPErrorCode.NO_ERROR ? 1 : -1;
				break;
			case PVPServer.ePVPCommand.PVPCMD_USER_SHOT_RESULT_NOTI:
				SC_UserShotResultNotify shot = JsonMapper.ToPacketObject<SC_UserShotResultNotify>(packet.m_Message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
				PVPUserInfoUI_Item shooter = CommonDataCenter.m_PVPUserInfoUI_ItemList.Find(x => x.slotNum == shot.slotnum);
				shooter.shotResultNotifyQueue.Add(shot);
				isShotNotiRecv |= shooter.self;
				break;
			case PVPServer.ePVPCommand.PVPCMD_USER_END_HOLE_NOTI:
				PVPServer.SC_UserEndHoleNotiAll hole = JsonMapper.ToPacketObject<PVPServer.SC_UserEndHoleNotiAll>(packet.m_Message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
				PVPUserInfoUI_Item player = CommonDataCenter.m_PVPUserInfoUI_ItemList.Find(x => x.slotNum == hole.m_RoomSlotNumber);
				player.score[hole.m_CurrentHoleCount] = hole.m_HoleScore;
				player.count[hole.m_CurrentHoleCount] = hole.m_ShotScore;
				player.playHoleCount = Math.Max(player.playHoleCount, hole.m_CurrentHoleCount + 1);
				break;
		}
	}

	#endregion

	#region Helpers

	/// <summary>A player's data, by turn order (byOrder) or by slot.</summary>
	public InGameUserMeta GetUserData(int key, bool byOrder)
	{
		return pvpUserData.Find(x => (byOrder ? x.currentOrder : x.slotNum) == key);
	}

	/// <summary>The shot's camera and swing from the confirmed shot: perfect, nice or plain.</summary>
	private InGameState DecideShotCamState()
	{
		ShotInfo.is_shot = 1;
		is_perfect_shot = ShotInfo.is_perfect_shot == 1;
		timing_value = ShotInfo.timing_value;
		if (selected_club.model_type == eClubModelType.PUTTER)
			return InGameState.BEFORE_PUTT_ROLLING;
		if (is_perfect_shot)
			return InGameState.PERFECT_SHOT;
		if (NSUtils.IsNiceShotTiming(timing_value) && shot_land_type == eShotLandType.TEESHOT)
			return InGameState.NICESHOT_STOP;
		return InGameState.BEFORE_FLYING;
	}

	/// <summary>Turns the character, the ball and the aim to the shot angle.</summary>
	public static void SetReadyToShotAngle()
	{
		GameManager gm = instance;
		Quaternion rot = Quaternion.Euler(0f, current_angle * Mathf.Rad2Deg, 0f);
		gm.shot_direction = NSUtils.CalcLandingPosFromDistance(Vector3.zero, 1f, current_angle);
		if (gm.character != null)
		{
			gm.character.transform.position = shot_start_pos + NSUtils.RotateVectorYAxis(new Vector3(-0.6f, 0f, 0f), current_angle);
			gm.character.transform.rotation = rot;
		}
		if (gm.ball != null)
			gm.ball.transform.rotation = rot;
		if (shotPredictor != null && shotPredictor.gameObject.activeSelf)
			shotPredictor.UpdatePredictor();
	}

	private bool UpdateReturnCheck()
	{
		return false;
	}

	private void ArrangementMoveUpdate()
	{
		PvpCharacterArrangement(false, shot_start_pos);
	}

	/// <summary>The other players stand back from the one who shoots.</summary>
	private void PvpCharacterArrangement(bool isInit, Vector3 pos)
	{
		int n = 0;
		foreach (InGameUserMeta user in pvpUserData)
		{
			if (user.isMe || user.character == null)
				continue;
			++n;
			user.character.transform.position = pos + NSUtils.RotateVectorYAxis(new Vector3(-2f * n, 0f, 3f), current_angle);
		}
	}

	private void RepositionClub(GameObject x = null)
	{
		if (mainChar != null)
			mainChar.RepositionClub();
	}

	List<AbilityHelper.AbilityBonus> m_eventBonuses;

	/// <summary>
	/// The stage's events are skills the course imposes: each adds its bonus once for the hole, with its
	/// banner (the bonuses come off when the hole's scene goes).
	/// </summary>
	private void Activate_Skill(ref List<int> events)
	{
		if (events == null || m_eventBonuses != null)
			return;
		m_eventBonuses = new List<AbilityHelper.AbilityBonus>();
		foreach (int skill in events)
		{
			Global_SkillInfo info = Global_SkillTable.GetInfo(skill)[0];
			AbilityHelper.AbilityBonus bonus = new AbilityHelper.AbilityBonus((eEnchantBonusType)info.option_cd, info.option_value);
			CommonDataCenter.AddAbility(bonus);
			m_eventBonuses.Add(bonus);
			InGameUIGlobal.instance.SkillProductionStart(skill, info.skill_lv);
		}
	}

	private void OnPressBtn_Rotate(bool isLeft)
	{
		m_is_left = isLeft;
		m_drag_pressed = true;
		is_rotbtn_pressed = true;
		m_rotate_amount = 0f;
	}

	private void OnReleaseBtn_Rotate(bool isLeft)
	{
		m_drag_pressed = false;
		is_rotbtn_pressed = false;
		m_rotate_amount = 0f;
	}

	private void OnBtn_ShotCancel()
	{
		InGameState state = GetState();
		if (state == InGameState.SHOT_STEP_2)
		{
			character.PlayShotAnimation(ShotState.SHOT_CANCEL);
			SetState(InGameState.SHOT_STEP_1);
		}
		else if (state == InGameState.PUTT_STEP_2)
		{
			puttCancelFlag = true;
			SetState(InGameState.PUTT_STEP_1);
		}
	}

	private void OnItemOrSkillUsed()
	{
		InGameUI_SkillChanger.instance.Apply_Skill(ShotInfo.shot_init.used_skill_idx);
		InGameUI.ShotGauge.UpdateShotGaugeValue();
		ShotPredictor.SetLandingArea(0, false);
	}

	/// <summary>
	/// The cheat panel's values, when set, drive the shot (the gauge and the reach take theirs when the
	/// panel is confirmed; the landing area's size is held here) and are reported with its result.
	/// </summary>
	private void DoCheat()
	{
		if (!CheatWorld.is_cheat)
			return;
		isDoCheatEnable = true;
		float area = CheatWorld.Get_Value(CheatWorld.Cheat_Type.Landing_Area);
		if (area >= 0f && ShotPredictor.landingAreaValue != area * 0.2f)
		{
			ShotPredictor.landingAreaValue = area * 0.2f;
			ShotPredictor.landingArea.transform.localScale = new Vector3(area * 0.2f, area * 0.2f, 1f);
		}
	}

	/// <summary>Auto-play: the shot was sent by AutoGameManager; wait for its reply.</summary>
	public void AutoShot()
	{
		SetState(InGameState.SHOT_STEP_3);
	}

	public void AutoPutt()
	{
		SetState(InGameState.PUTT_STEP_3);
	}

	#endregion
}
