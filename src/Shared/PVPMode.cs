namespace Shared
{
	/// <summary>
	/// The PVP lobby's start buttons.
	/// </summary>
	public enum PVPMode
	{
		SwingMatch_3 = 0,
		SwingMatch_9,
		Social,
		Practice,
	}
}
