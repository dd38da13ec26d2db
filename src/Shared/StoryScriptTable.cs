using System.Collections.Generic;
using System.Linq;

namespace Shared
{
	/// <summary>
	/// The lines of the stage mode's stories (show type, game or licence index, text key), in
	/// file order, by the story's show type and index.
	/// </summary>
	public class StoryScriptTable : DataRowTable<StoryScriptTable, KeyValuePair<string, string>>
	{
		private static Dictionary<string, List<string>> m_stories = new Dictionary<string, List<string>>();

		protected override string FileName { get { return "StoryScript.txt"; } }

		protected override KeyValuePair<string, string> ReadRow(string[] split)
		{
			return new KeyValuePair<string, string>(split[1] + split[2], split[3]);
		}

		public override void ApplyTable()
		{
			m_stories = rows.GroupBy(row => row.Key).ToDictionary(group => group.Key, group => group.Select(row => row.Value).ToList());
		}

		/// <summary>The text keys of a story's lines, or null when there is no such story.</summary>
		public static List<string> GetLines(eStoryScriptShowType type, int index)
		{
			List<string> lines = null;
			m_stories.TryGetValue(type.ToString() + index, out lines);
			return lines;
		}
	}
}
