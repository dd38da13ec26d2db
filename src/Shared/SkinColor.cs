namespace Shared
{
	/// <summary>
	/// A skin colour as the beauty table gives it (0-255 per channel).
	/// </summary>
	public class SkinColor
	{
		public byte r;
		public byte g;
		public byte b;
	}
}
