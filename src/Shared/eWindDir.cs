/*
 * Eight wind directions going clockwise from FRONT; MAX equals eight, the direction count.
 */
namespace Shared
{
	public enum eWindDir
	{
		FRONT,
		FRONT_RIGHT,
		RIGHT,
		BACK_RIGHT,
		BACK,
		BACK_LEFT,
		LEFT,
		FRONT_LEFT,
		MAX
	}
}
