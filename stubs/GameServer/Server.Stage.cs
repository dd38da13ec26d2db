// Plain stand-in for the game's servers: the stage mode's requests (start a step, the all-clear reward) and the player's progress missions.
using System;
using System.Collections.Generic;
using System.Linq;
using JALMETEC_PACKET;
using PVPServer;
using Shared;

namespace GameServer
{
	public partial class Server
	{
		void HandleStage()
		{
			Handle<CS_StartStageGlobal>("GAME/StartStage.aspx", StartStage);
			Handle<CS_GiveLicenceAllClearReward>("GAME/GiveLicenceAllClearReward.aspx", GiveLicenceAllClearReward);
			Handle<CS_ProgressMissionInfoGet>("MISSION/ProgressMissionInfoGet.aspx", r => new SC_ProgressMissionInfoGet { m_ProgressMissionList = Player.progressMissions });
		}

		/// <summary>Spends the step's play tokens and deals the game: the same bots on each map (the requested ones, or the
		/// player's usual ones), the player first, and a random wind.</summary>
		SCPacket StartStage(CS_StartStageGlobal r)
		{
			StageStepInfo step = Global_StageTable.Instance.GetStepInfo(r.gameId);
			if (step == null)
				return new SC_StartStageGlobal { error_info = Error(eErrorCode.ERR_NOT_EXISTS_GAME_INDEX) };
			if (Player.teepeg < step.playToken)
				return new SC_StartStageGlobal { error_info = Error(eErrorCode.ERR_NOT_ENOUGH_PLAY_TOKEN) };

			Player.teepeg -= step.playToken;
			Player.gameSeq++;
			Stage = new StageGame { game_idx = r.gameId, skillsLeft = Player.stageSkillCount };
			List<int> bots = r.loadBotSeqs != null ? r.loadBotSeqs.Select(b => b.botSeq).ToList() : Player.stageBots;
			var reply = new SC_StartStageGlobal
			{
				usableSkillCount = Player.stageSkillCount,
				token = Player.teepeg,
				money = Player.gold,
				star = Player.star,
				gameSeq = Player.gameSeq,
				gameEnvironment = new GameEnvironment { wind_dir = (eWindDir)s_random.Next((int)eWindDir.MAX), wind_speed = (float)Math.Round(s_random.NextDouble() * 5.0, 1) },
			};
			for (int i = 0; i < step.baseInfo.map.Count; i++)
				reply.botDatas[i.ToString()] = bots.Select(seq => new RoomUserInfo { nick = "BOT_" + seq, bot = true }).ToList();
			for (int i = 0; i <= bots.Count; i++)
				reply.playerOrder.Add(i);
			return reply;
		}

		/// <summary>Given once, when every step of the licence is cleared.</summary>
		SCPacket GiveLicenceAllClearReward(CS_GiveLicenceAllClearReward r)
		{
			StageLicenceInfo licence = Global_StageTable.Instance.GetLicenceInfo(r.licenceIndex);
			if (licence == null || Player.allClearRewards.Contains(r.licenceIndex) || licence.step.Keys.Any(s => !Player.clearedSteps.Exists(c => c.index == s)))
				return new SC_GiveLicenceAllClearReward { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };

			Player.allClearRewards.Add(r.licenceIndex);
			return new SC_GiveLicenceAllClearReward();
		}
	}
}
