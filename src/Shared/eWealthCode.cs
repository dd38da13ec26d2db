using UnityEngine; 
namespace Shared
{
	/// <summary>
	/// 유저 재화의 타입 구분자
	/// </summary>
	public enum eWealthCode
	{
		/// <summary>
		/// UNDEFINED at 0 keeps an unset kind apart from the four real ones.
		/// </summary>
		UNDEFINED = 0,
		CHARACTER = 1,
		ITEMS = 2,
		POINTS = 3,		//금화, 트로피, 우정포인트
		TICKETS = 4,	//뽑기권
	}
}
