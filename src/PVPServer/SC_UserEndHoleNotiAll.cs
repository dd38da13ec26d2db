namespace PVPServer
{
	/// <summary>
	/// A player finished a hole: his score, shots and gains.
	/// </summary>
	public class SC_UserEndHoleNotiAll
	{
		public int m_EndHoleUserCode;
		public int m_RoomSlotNumber;
		public int m_CurrentHoleCount;
		public int m_CurrentMapIndex;
		public int m_HoleScore;
		public int m_ShotScore;
		public int m_GainGold;
		public int m_GainExp;
	}
}
