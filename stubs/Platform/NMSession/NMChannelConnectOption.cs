// Stand-in for the platform SDK's NMChannelConnectOption: one choice offered when a channel is already linked to another player.
public class NMChannelConnectOption
{
	public NMChannelConnectOptionType Type;
	public NMChannel Channel;
	public string PlayerID = string.Empty;
}
