using UnityEngine; 
namespace Shared
{
	/// <summary>
	/// Codes are grouped in tens. Each block's round value is the base kind, and its variants
	/// follow at +1, +2 and so on.
	/// </summary>
	public enum eUsageTypeCode
	{
		UNDEFINED = 0,

		PURCHASE = 10,     //상점에서의 구매
		NORMAL = 11,     //장착하지 않는 아이템 사용
		PASSIVE = 12,     //획득타입 아이템을 항상 쓰는 타입으로 변환 Level이 필요한 경우 = Level up
		RANDOMBOX = 13,

		EXCHANGE = 30,
		EXCHANGE_GOLD = 31, // 금화 교환
		EXCHANGE_TOKEN_BALL = 32, // 토큰볼 교환,
		EXCHANGE_FRIENDPOINT = 33, // 우정포인트 교환

		LOTTO = 40, // 강화
		EQUIP_LOTTO = 41, // 장착 아이템 강화
		FRIENDPOINT_LOTTO = 42, // 우정포인트로 강화.

		LEVELUP = 50, // 레벨업
		CADDIE_LEVELUP = 51, // 캐디 레벨업

		ENCHANT = 60,
		ENCHANT_CLUBSET = 61,

		/// <summary>
		/// COUNT is 62, one past ENCHANT_CLUBSET. It is not the number of codes.
		/// </summary>
		COUNT = 62,
	}
}
