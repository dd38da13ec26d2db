// Stand-in for the platform SDK's NMChannelConnectOptionType: what a failed channel connect offers the player.
public enum NMChannelConnectOptionType
{
	CreateChannelConnection,
	LoadChannelConnection,
}
