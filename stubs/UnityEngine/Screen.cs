// Stand-in for the Unity engine's Screen: the size of the (absent) display, settable by the host and tests.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
