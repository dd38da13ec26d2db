using UnityEngine;

namespace EvmeTia
{
	/// <summary>
	/// Debug log lines with the tag of the part that writes them.
	/// </summary>
	public static class DebugCustom
	{
		public static void LogWarning(string tag, string message)
		{
			Debug.LogWarning(string.Format("[{0}] {1}", tag, message));
		}
	}
}
