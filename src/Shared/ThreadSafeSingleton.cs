namespace Shared
{
	/// <summary>
	/// One instance per table type, made on first use under a lock.
	/// </summary>
	public class ThreadSafeSingleton<T> where T : class, new()
	{
		static readonly object s_lock = new object();
		static T s_instance = null;

		public static T Instance
		{
			get
			{
				lock (s_lock)
				{
					if (s_instance == null)
						s_instance = new T();
					return s_instance;
				}
			}
		}
	}
}
