// Stand-in for the Unity engine's SystemInfo: the device's description, taken from the machine it runs on.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get; set; } = System.Environment.MachineName;
		public static string deviceUniqueIdentifier { get; set; } = System.Environment.MachineName;
	}
}
