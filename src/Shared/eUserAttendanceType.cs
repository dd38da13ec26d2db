using UnityEngine; 
namespace Shared
{
	/// <summary>
	/// 출석 보상상자의 타입을 정의합니다.
	/// </summary>
	public enum eUserAttendanceType
	{
		/// <summary>
		/// NEWBIE is 0, so a default value reads as a newbie box.
		/// </summary>
		NEWBIE,		// 신규
		NORMAL,     // 일반
		RETURN		// 리턴
	}
}
