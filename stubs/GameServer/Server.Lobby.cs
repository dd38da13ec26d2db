// Plain stand-in for the game's servers: the lobby's requests, the day's attendance and the counts behind the badges.
using System;
using JALMETEC_PACKET;
using Shared;

namespace GameServer
{
	public partial class Server
	{
		void HandleLobby()
		{
			Handle<CS_SocialAttendance>("SOCIAL/Attendance.aspx", Attendance);
			Handle<CS_CheckNewIcon>("LOBBY/CheckNewIcon.aspx", r => new SC_CheckNewIcon(r.packet_sequence) { mailCount = Player.mails.Count, missionCompleteCount = Player.missionCompleteCount });
		}

		/// <summary>Counts today once; a new month starts the count over.</summary>
		SCPacket Attendance(CS_SocialAttendance r)
		{
			DateTime today = DateTime.Today;
			eErrorCode code = eErrorCode.ERR_SOCIAL_ATTENDANCE_ALREADY_TAKEN;
			if (Player.lastAttendanceDay != today)
			{
				if (Player.lastAttendanceDay.Year != today.Year || Player.lastAttendanceDay.Month != today.Month)
					Player.attendanceCount = 0;
				Player.attendanceCount++;
				Player.lastAttendanceDay = today;
				code = eErrorCode.SUCCESS;
			}
			return new SC_SocialAttendance(r.packet_sequence) { error_info = Error(code), userType = Player.attendanceUserType, accruedCnt = Player.attendanceCount };
		}
	}
}
