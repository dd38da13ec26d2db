using UnityEngine; 
namespace Shared
{
	/// <summary>
	/// 유저의 접속권한을 정의합니다.
	/// </summary>
	public enum eUserType
	{
		/// <summary>
		/// NORMAL is 0, while LOGABLE is 99 and TESTER 100, the highest right.
		/// </summary>
		NORMAL = 0,	//일반유저
		LOGABLE = 99,//로그를 찍을 수 있습니다.
		TESTER = 100//개발자 권한 - 로그 + 디버그 가능 로직 수행
	}
}
