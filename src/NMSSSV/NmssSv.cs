/*
 * Wraps six numeric types as objects whose value sits behind a native handle: each constructor
 * asks CNmssSvWrapper for a handle with its own type code, each method passes that handle to the
 * matching wrapper call, and the finalizer releases it. The four integer classes share one set of
 * wrapper calls and narrow on get, while float and double use their own calls.
 */
using NMSGSV;

namespace NMSSSV
{
	public class NmssSvByte
	{
		public NmssSvByte()
		{
			m_handle = CNmssSvWrapper.ctsvar(1);
		}
		/// <summary>
		/// Release happens only in the finalizer, so the handle stays held until the garbage
		/// collector finalizes the object.
		/// </summary>
		~NmssSvByte()
		{
			CNmssSvWrapper.rlsvar(m_handle);
		}
		
		public byte get() 
		{ 
			// A stored value outside byte range loses its high bits in the default unchecked
			// context, e.g. 300 reads back as 44.
			return (byte)CNmssSvWrapper.getnvl(m_handle); 
		}
		
		public bool set(byte value)
		{ 
			// Returns the wrapper's success flag unchanged; a false result is not turned into an
			// exception.
			return CNmssSvWrapper.setnvl(m_handle, value); 
		}
		
		public bool add(byte value) 
		{
			return CNmssSvWrapper.nvlad(m_handle, value); 
		}
		
		public bool sub(byte value) 
		{
			return CNmssSvWrapper.nvlsu(m_handle, value); 
		}
		
		long m_handle;
	};
	
	public class NmssSvShort
	{
		public NmssSvShort()
		{
			m_handle = CNmssSvWrapper.ctsvar(2);
		}
		~NmssSvShort()
		{
			CNmssSvWrapper.rlsvar(m_handle);
		}
		
		public short get() 
		{ 
			// Keeps only the low 16 bits, as the byte getter keeps 8.
			return (short)CNmssSvWrapper.getnvl(m_handle); 
		}
		
		public bool set(short value)
		{ 
			return CNmssSvWrapper.setnvl(m_handle, value); 
		}
		
		public bool add(short value) 
		{
			return CNmssSvWrapper.nvlad(m_handle, value); 
		}
		
		public bool sub(short value) 
		{
			return CNmssSvWrapper.nvlsu(m_handle, value); 
		}
		
		long m_handle;
	};
	
	public class NmssSvInt
	{
		public NmssSvInt()
		{
			m_handle = CNmssSvWrapper.ctsvar(3);
		}
		~NmssSvInt()
		{
			CNmssSvWrapper.rlsvar(m_handle);
		}
		
		public int get() 
		{ 
			return (int)CNmssSvWrapper.getnvl(m_handle); 
		}
		
		public bool set(int value)
		{ 
			return CNmssSvWrapper.setnvl(m_handle, value); 
		}
		
		public bool add(int value) 
		{
			return CNmssSvWrapper.nvlad(m_handle, value); 
		}
		
		public bool sub(int value) 
		{
			return CNmssSvWrapper.nvlsu(m_handle, value); 
		}
		
		long m_handle;
	};
	
	public class NmssSvLong
	{
		public NmssSvLong()
		{
			m_handle = CNmssSvWrapper.ctsvar(5);
		}
		~NmssSvLong()
		{
			CNmssSvWrapper.rlsvar(m_handle);
		}
		
		public long get() 
		{ 
			// No narrowing here, unlike the smaller integer getters.
			return CNmssSvWrapper.getnvl(m_handle); 
		}
		
		public bool set(long value)
		{ 
			return CNmssSvWrapper.setnvl(m_handle, value); 
		}
		
		public bool add(long value) 
		{
			return CNmssSvWrapper.nvlad(m_handle, value); 
		}
		
		public bool sub(long value) 
		{
			return CNmssSvWrapper.nvlsu(m_handle, value); 
		}
		
		long m_handle;
	};
	
	public class NmssSvFloat
	{
		public NmssSvFloat()
		{
			m_handle = CNmssSvWrapper.ctsvar(6);
		}
		~NmssSvFloat()
		{
			CNmssSvWrapper.rlsvar(m_handle);
		}
		
		public float get() 
		{ 
			// Uses the float-specific wrapper calls rather than the integer ones.
			return CNmssSvWrapper.getfvl(m_handle); 
		}
		
		public bool set(float value)
		{ 
			return CNmssSvWrapper.setfvl(m_handle, value); 
		}
		
		public bool add(float value) 
		{
			return CNmssSvWrapper.fvlad(m_handle, value); 
		}
		
		public bool sub(float value) 
		{
			return CNmssSvWrapper.fvlsu(m_handle, value); 
		}
		
		long m_handle;
	};
	
	public class NmssSvDouble
	{
		public NmssSvDouble()
		{
			m_handle = CNmssSvWrapper.ctsvar(7);
		}
		~NmssSvDouble()
		{
			CNmssSvWrapper.rlsvar(m_handle);
		}
		
		public double get() 
		{ 
			return CNmssSvWrapper.getdvl(m_handle); 
		}
		
		public bool set(double value)
		{ 
			return CNmssSvWrapper.setdvl(m_handle, value); 
		}
		
		public bool add(double value) 
		{
			return CNmssSvWrapper.dvlad(m_handle, value); 
		}
		
		public bool sub(double value) 
		{
			return CNmssSvWrapper.dvlsu(m_handle, value); 
		}
		
		long m_handle;
	};
}
