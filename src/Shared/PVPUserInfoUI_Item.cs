using System.Collections.Generic;

namespace Shared
{
	/// <summary>
	/// A player of a match as the score rows show him: slot, himself or not, holes played and his shots.
	/// </summary>
	public class PVPUserInfoUI_Item
	{
		public int slotNum;
		public bool self;
		public bool game_clear;
		public bool is_give_up;
		public int playHoleCount;
		public List<SC_UserShotResultNotify> shotResultNotifyQueue = new List<SC_UserShotResultNotify>();
		public int[] count = new int[constants.MAX_HOLE_SINGLE_GAME];
		public int[] score = new int[constants.MAX_HOLE_SINGLE_GAME];
		public int m_TotalPlayingTimeSecs;

		/// <summary>The points of the first holes.</summary>
		public int GetPointResult(int holeCount)
		{
			int sum = 0;
			for (int i = 0; i < holeCount && i < score.Length; ++i)
				sum += score[i];
			return sum;
		}

		public int GetTotalScore()
		{
			return GetPointResult(playHoleCount);
		}

		/// <summary>Where the player stands on the hole after the shots: holed (more for fewer shots), else nearer the cup is more.</summary>
		public int GetShotPoint(int hole, int shots)
		{
			SC_UserShotResultNotify last = shotResultNotifyQueue.FindLast(x => x.holenum == hole && x.shotnum <= shots);
			if (last == null)
				return int.MinValue;
			if (last.ground == eShotResultType.HOLE_IN)
				return 100000 - last.shotnum;
			float dx = last.epos.x - Ground.HOLECUP_POSITION.x, dz = last.epos.z - Ground.HOLECUP_POSITION.z;
			return -(int)(UnityEngine.Mathf.Sqrt(dx * dx + dz * dz) * 10f);
		}
	}
}
