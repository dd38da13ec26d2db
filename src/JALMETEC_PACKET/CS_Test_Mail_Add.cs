/*
 * Client request describing a test mail: type, item index, quantity and expiry.
 */
using Shared;
using System;

namespace JALMETEC_PACKET
{
	public class CS_Test_Mail_Add : CSPacket
	{
		public System.Int16			mailType;
		public System.Int32			itemIndex;
		public System.Int32			itemQty;
        /// <summary>
        /// Evaluated for each new instance, so the expiry is three days after the object was
        /// created, in UTC.
        /// </summary>
        public System.DateTime      expire = DateTime.UtcNow.AddDays(3);
        
	}
}
