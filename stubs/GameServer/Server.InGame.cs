// Plain stand-in for the game's servers: the requests of a hole in play (the shot, its result, the skills, the stage's end and the retire).
using System;
using System.Collections.Generic;
using JALMETEC_PACKET;
using Shared;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The stage game in play: the step, each hole's par and strokes, the skills left.</summary>
		public class StageGame
		{
			public int game_idx;
			public readonly Dictionary<int, int> pars = new Dictionary<int, int>();
			public readonly Dictionary<int, int> strokes = new Dictionary<int, int>();
			public int skillsLeft = 2;
			public readonly List<UsedSkillInfo> usedSkills = new List<UsedSkillInfo>();
			public int shots;
		}

		public StageGame Stage { get; private set; } = new StageGame();

		void HandleInGame()
		{
			Handle<CS_DoShot>("GAME/StageDoShot.aspx", DoShot);
			Handle<CS_DoShot>("GAME/BattleDoShot.aspx", DoShot);
			Handle<CS_UseSkillGlobal>("GAME/UseSkill.aspx", UseSkill);
			Handle<CS_StageShotResult>(PACKET_URL.STAGE_SHOT_RESULT, ShotResult);
			Handle<CS_EndStageGame>(PACKET_URL.END_STAGE_GAME, EndStageGame);
			Handle<CS_RetireStageGame>(PACKET_URL.RETIRE_STAGE_GAME, RetireStageGame);
		}

		/// <summary>
		/// The shot's outcome from what it sent: the decided distance, shortened by the lie (rough 0.85,
		/// bunker 0.7) and by a mis-hit (timing beyond ±1: 0.7, and the ball curves by the hit angle),
		/// lengthened by a perfect shot (1.05), and scattered within the landing area.
		/// </summary>
		SCPacket DoShot(CS_DoShot r)
		{
			float distance = r.decided_shot_distance, angle = r.shot_angle;
			eShotResultType lie = (eShotResultType)r.shot_ground;
			if (lie == eShotResultType.ROUGH) distance *= 0.85f;
			else if (lie == eShotResultType.BUNKER) distance *= 0.7f;
			if (Math.Abs(r.timing_value) > 1f)
			{
				distance *= 0.7f;
				angle += (float)Math.Sin(r.hit_value) * 0.15f;
			}
			else if (r.is_perfect_shot != 0)
				distance *= 1.05f;
			if (r.landing_area_value > 0f && distance > 0f)
			{
				var random = new Random(r.hole_number * 1000 + r.shot_number);
				float radius = r.landing_area_value * 0.5f;
				distance += (float)(random.NextDouble() * 2 - 1) * radius;
				angle += (float)(random.NextDouble() * 2 - 1) * radius / distance;
			}
			Stage.shots++;
			return new SC_DoShot
			{
				packet_sequence = r.packet_sequence,
				shot_angle = angle,
				power_gauge_amount = r.power_gauge_amount,
				timing_value = r.timing_value,
				hit_value = r.hit_value,
				decided_shot_distance = Math.Max(0f, distance),
				is_perfect_shot = r.is_perfect_shot,
				shot_club_number = r.shot_club_number,
				landing_area_value = r.landing_area_value,
			};
		}

		SCPacket UseSkill(CS_UseSkillGlobal r)
		{
			if (Stage.skillsLeft <= 0)
				return new SC_UseSkillGlobal { packet_sequence = r.packet_sequence, error_info = Error(eErrorCode.ERR_EXCEED_AVAILABLE_SKILL_COUNT) };
			Stage.skillsLeft--;
			Stage.usedSkills.Add(new UsedSkillInfo { play_order = Stage.shots + 1, skill_index = r.skillIndex });
			return new SC_UseSkillGlobal { packet_sequence = r.packet_sequence, usableSkillCount = Stage.skillsLeft };
		}

		/// <summary>A shot's end: a holed ball scores the hole; the step's missions are counted again.</summary>
		SCPacket ShotResult(CS_StageShotResult r)
		{
			Stage.game_idx = r.game_idx;
			Stage.pars[r.hole_number] = r.par;
			if ((eShotResultType)r.shot_result == eShotResultType.HOLE_IN)
				Stage.strokes[r.hole_number] = r.shot_number;
			return Result(r.packet_sequence);
		}

		/// <summary>The stage's end: the missions' final state and the experience won (10 a hole, 20 a mission); a game played;
		/// a completed stage's step is kept cleared with each mission cleared in it.</summary>
		SCPacket EndStageGame(CS_EndStageGame r)
		{
			SC_StageModeShotResult reply = Result(r.packet_sequence);
			List<StageMissionUnitProgress> cleared = reply.missionProgress.missions.FindAll(m => m.isClear);
			reply.bonus_exp = 10 * Stage.strokes.Count + 20 * cleared.Count;
			Player.exp += reply.bonus_exp;
			Player.playCount++;
			if (reply.mission_complete)
			{
				Global_StageStep step = Player.clearedSteps.Find(s => s.index == Stage.game_idx);
				if (step == null)
					Player.clearedSteps.Add(step = new Global_StageStep { index = Stage.game_idx, isClear = true });
				step.AddMissions(cleared.ConvertAll(m => new Global_StageMission { id = m.id, isClear = true }));
			}
			Stage = new StageGame();
			return reply;
		}

		/// <summary>
		/// The step's missions, counted from the holes played: the first (essential) is to hole every
		/// hole of the step, the second to be at or under par on each, the third a birdie or better.
		/// </summary>
		SC_StageModeShotResult Result(long sequence)
		{
			var reply = new SC_StageModeShotResult { packet_sequence = sequence };
			StageStepInfo step = Global_StageTable.Instance.GetStepInfo(Stage.game_idx);
			if (step == null)
				return reply;
			bool all = Stage.strokes.Count >= step.baseInfo.map.Count, atPar = all, birdie = false;
			foreach (KeyValuePair<int, int> hole in Stage.strokes)
			{
				atPar &= hole.Value <= Stage.pars[hole.Key];
				birdie |= hole.Value < Stage.pars[hole.Key];
			}
			for (int i = 0; i < step.mission.Count; ++i)
			{
				bool clear = i == 0 ? all : i == 1 ? atPar : birdie;
				var unit = new StageMissionUnitProgress { id = step.mission[i].index, isClear = clear };
				unit.missions.Add(new StageMissionMinUnitProgress { mission = step.mission[i].mission, progressCnt = Stage.strokes.Count });
				reply.missionProgress.missions.Add(unit);
			}
			reply.mission_complete = all;
			return reply;
		}

		SCPacket RetireStageGame(CS_RetireStageGame r)
		{
			var reply = new SC_RetireStageGame
			{
				packet_sequence = r.packet_sequence,
				resentlyStageIndex = r.game_idx,
				resentlyStageResult = false,
				totalPlayCount = ++Player.playCount,
				gameSeq = Player.playCount,
				playMode = eGameMode.StageModeGame,
				usedSkills = Stage.usedSkills,
			};
			Stage = new StageGame();
			return reply;
		}
	}
}
