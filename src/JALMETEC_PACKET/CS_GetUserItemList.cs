namespace JALMETEC_PACKET
{
	/// <summary>
	/// Requests the items the player owns of one kind (eGlobal_ItemType).
	/// </summary>
	public class CS_GetUserItemList : CSPacket
	{
		public System.Byte itemType;
	}
}
