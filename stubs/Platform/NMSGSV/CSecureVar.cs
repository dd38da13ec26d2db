// Stand-in for the anti-tamper SDK's CSecureVar<T>: a value kept behind Get/Set; no protection is faked.
namespace NMSGSV
{
	public class CSecureVar<T>
	{
		T m_value;

		public T Get() { return m_value; }
		public void Set(T value) { m_value = value; }
	}
}
