// Stand-in for the Unity engine's Time: deterministic simulated time that the frame loop advances.
namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_unscaled, s_delta, s_fixedTime;
		static bool s_inFixed;

		public static float time => s_inFixed ? s_fixedTime : s_time;
		public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledTime => s_unscaled;
		/// <summary>
		/// Follows simulated unscaled time, not the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => s_unscaled;
		public static float fixedTime => s_fixedTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float unscaled)
		{
			frameCount++;
			s_unscaled += unscaled;
			s_delta = unscaled * timeScale;
			s_time += s_delta;
		}

		internal static void BeginFixed()
		{
			s_fixedTime += fixedDeltaTime;
			s_inFixed = true;
		}

		internal static void EndFixed() { s_inFixed = false; }

		internal static void Reset()
		{
			s_time = s_unscaled = s_delta = s_fixedTime = 0f;
			s_inFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
