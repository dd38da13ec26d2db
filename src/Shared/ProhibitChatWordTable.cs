namespace Shared
{
	/// <summary>
	/// The words chat may not show: each is replaced by as many asterisks, whatever its case.
	/// </summary>
	public class ProhibitChatWordTable : DataRowTable<ProhibitChatWordTable, string>
	{
		protected override string FileName { get { return "ProhibitChatWord.txt"; } }

		protected override string ReadRow(string[] split)
		{
			return split[1];
		}

		public static string GetFilteredString(string text)
		{
			foreach (string word in Instance.rows)
				text = System.Text.RegularExpressions.Regex.Replace(text, System.Text.RegularExpressions.Regex.Escape(word), new string('*', word.Length), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			return text;
		}
	}
}
