// Stand-in for the Unity engine's Handheld: the system's busy indicator, kept as a flag.
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool activityIndicatorShown { get; private set; }

		public static void StartActivityIndicator() { activityIndicatorShown = true; }
		public static void StopActivityIndicator() { activityIndicatorShown = false; }
	}
}
