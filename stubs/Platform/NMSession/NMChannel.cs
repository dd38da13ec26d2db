// Stand-in for the platform SDK's NMChannel: the sign-in channels a player can link.
public enum NMChannel
{
	EveryFenreto,
	Facebook,
	AppleGameCenter,
	GooglePlus,
}
