// Stand-in for the platform SDK's NMFacebook: the Facebook friends of the account linked to the session.
using System;
using System.Collections.Generic;

public static class NMFacebook
{
	/// <summary>The friends of the linked Facebook account (set by the host or a test; none by default).</summary>
	public static List<NMFacebookProfile> friends = new List<NMFacebookProfile>();

	/// <summary>A fresh launch: no friends until the host or a test sets them.</summary>
	internal static void Reset() { friends = new List<NMFacebookProfile>(); }

	/// <summary>Hands a copy of the friends to the callback; it fails while Facebook is not linked to the session.</summary>
	public static void RequestFriends(Action<NMResult, List<NMFacebookProfile>> callback)
	{
		NMResult result = new NMResult();
		if (!NMSession.GetInstance().connectedChannels.Contains(NMChannel.Facebook)) { result.Code = 1; result.Message = "Facebook is not connected"; }
		callback(result, result.IsSuccess() ? new List<NMFacebookProfile>(friends) : new List<NMFacebookProfile>());
	}
}
