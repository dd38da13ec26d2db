using System.Text.RegularExpressions;

/// <summary>
/// Turns an HTML page into plain text for a label: line breaks for br, p, div, li and headings, tags dropped,
/// entities decoded, runs of blank lines cut to one.
/// </summary>
public class HtmlToText
{
	public string Convert( string html )
	{
		string text = Regex.Replace( html, @"<(script|style|head)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase );
		text = Regex.Replace( text, @"<(br|/p|/div|/li|/h\d)\s*/?>", "\n", RegexOptions.IgnoreCase );
		text = Regex.Replace( text, @"<[^>]*>", string.Empty );
		text = Regex.Replace( text, @"[ \t\r]*\n[ \t\r\n]*\n", "\n\n" );
		return System.Net.WebUtility.HtmlDecode( text ).Trim();
	}
}
