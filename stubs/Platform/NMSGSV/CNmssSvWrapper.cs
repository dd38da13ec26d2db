// Stand-in for the anti-tamper SDK's store of protected numbers: plain values kept under handles, no protection.
using System.Collections.Generic;

namespace NMSGSV
{
	public static class CNmssSvWrapper
	{
		static readonly object s_lock = new object();
		static readonly Dictionary<long, long> s_longs = new Dictionary<long, long>();
		static readonly Dictionary<long, double> s_doubles = new Dictionary<long, double>();
		static long s_nextHandle = 0;

		public static long ctsvar(int type)
		{
			lock (s_lock)
			{
				long handle = ++s_nextHandle;
				s_longs[handle] = 0;
				s_doubles[handle] = 0;
				return handle;
			}
		}

		public static void rlsvar(long handle)
		{
			lock (s_lock)
			{
				s_longs.Remove(handle);
				s_doubles.Remove(handle);
			}
		}

		static bool Store<T>(Dictionary<long, T> values, long handle, System.Func<T, T> change)
		{
			lock (s_lock)
			{
				T value;
				if (!values.TryGetValue(handle, out value))
					return false;
				values[handle] = change(value);
				return true;
			}
		}

		static T Read<T>(Dictionary<long, T> values, long handle)
		{
			lock (s_lock)
			{
				T value;
				values.TryGetValue(handle, out value);
				return value;
			}
		}

		public static long getnvl(long handle) { return Read(s_longs, handle); }
		public static bool setnvl(long handle, long value) { return Store(s_longs, handle, v => value); }
		public static bool nvlad(long handle, long value) { return Store(s_longs, handle, v => v + value); }
		public static bool nvlsu(long handle, long value) { return Store(s_longs, handle, v => v - value); }

		public static float getfvl(long handle) { return (float)Read(s_doubles, handle); }
		public static bool setfvl(long handle, float value) { return Store(s_doubles, handle, v => value); }
		public static bool fvlad(long handle, float value) { return Store(s_doubles, handle, v => (float)v + value); }
		public static bool fvlsu(long handle, float value) { return Store(s_doubles, handle, v => (float)v - value); }

		public static double getdvl(long handle) { return Read(s_doubles, handle); }
		public static bool setdvl(long handle, double value) { return Store(s_doubles, handle, v => value); }
		public static bool dvlad(long handle, double value) { return Store(s_doubles, handle, v => v + value); }
		public static bool dvlsu(long handle, double value) { return Store(s_doubles, handle, v => v - value); }
	}
}
