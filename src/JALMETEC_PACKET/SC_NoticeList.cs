/*
 * Server reply listing notices together with a language code, defaulting to "ko_kr", and
 * push-preference flags.
 */
using Shared;
using System;
using System.Collections.Generic;

namespace JALMETEC_PACKET
{
	public class SC_NoticeList : SCPacket
	{
		/// <summary>
		/// Has no initializer, so it is false by default, while the other three allow flags start
		/// true.
		/// </summary>
		public bool allowNightlyPush;
        public ErrorInfo error_info = new ErrorInfo();
		public string langCd = "ko_kr";
        public bool allowPush = true;
        public bool allowPVPInvite = true;
        public bool allowFriendInvite = true;

        /// <summary>
        /// Starts as an empty list, so readers can iterate it without a null check.
        /// </summary>
        public System.Collections.Generic.List<NoticeInfo> notices = new System.Collections.Generic.List<NoticeInfo>();
        
        public SC_NoticeList( System.Int64 _seq)
		{
            packet_sequence = _seq;
		}
        public SC_NoticeList()
        {
        }
	}
}
