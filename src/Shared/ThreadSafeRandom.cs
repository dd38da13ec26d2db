namespace Shared
{
	/// <summary>
	/// Random numbers that may be drawn from any thread.
	/// </summary>
	public class ThreadSafeRandom
	{
		public int Next(int maxValue)
		{
			return System.Random.Shared.Next(maxValue);
		}
	}
}
