/// <summary>
/// Colour names of the console's rich text.
/// </summary>
public enum eHTMLColor
{
	red,
}
