namespace JALMETEC_PACKET
{
	/// <summary>
	/// Takes every mail of a tab (eMailCategory) that take-all can grant.
	/// </summary>
	public class CS_TakeMailAll : CSPacket
	{
		public System.Byte category;
	}
}
