// Stand-in for the Unity engine's UnityEngine.iOS namespace; the game imports it and calls nothing in it.
namespace UnityEngine.iOS
{
	public static class Device
	{
	}
}
