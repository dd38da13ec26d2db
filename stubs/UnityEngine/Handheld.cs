// Stand-in for the Unity engine's Handheld: the system's busy indicator, which shows nothing here.
namespace UnityEngine
{
	public static class Handheld
	{

		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}
