using System.Collections.Generic;
using Shared;

namespace JALMETEC_PACKET
{
	/// <summary>
	/// The running tours and the server's time.
	/// </summary>
	public class SC_GetTourList : SCPacket
	{
		public ErrorInfo error_info = new ErrorInfo();
		public System.DateTime server_time;
		public List<TourLiveInfo> tour_list = new List<TourLiveInfo>();
	}
}
