using UnityEngine; 
namespace Shared
{
	/// <summary>
	/// 유저 포인트 재화들의 구분자
	/// </summary>
	public enum eWealthPointDetail
	{
		/// <summary>
		/// There is no member at 0, so a default value matches no named point kind.
		/// </summary>
		GOLD = 1,
		TROPHY = 2,
		FRIEND_POINT = 3,
		EXP = 4,
	}
}
