using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Plays the stories of the stage mode: the lines of a story (StoryScript.txt: DATAROW, show
/// type, game or licence index, text key) are shown one at a time, each tap on OnBtn_Next goes
/// on, and the callback runs after the last line, or at once when there is no such story.
/// </summary>
public class StoryScriptManager : SingletonMonoBehaviour<StoryScriptManager>
{
	public UILabel Text_Story;
	public bool isFirstVisit = false;

	Dictionary<string, List<string>> m_stories = new Dictionary<string, List<string>>();
	List<string> m_lines = null;
	int m_line = 0;
	Action m_callback = null;

	public override void Init()
	{
		string path = Path.Combine(Application.dataPath, "Data", "StoryScript.txt");
		if (!File.Exists(path)) return;

		foreach (string line in File.ReadAllLines(path))
		{
			string[] split = line.Split('\t');
			if (split[0] != "DATAROW") continue;

			string key = split[1] + split[2];
			if (!m_stories.ContainsKey(key))
				m_stories.Add(key, new List<string>());
			m_stories[key].Add(split[3]);
		}
	}

	public bool isStoryExist(eStoryScriptShowType type, int index)
	{
		return m_stories.ContainsKey(type.ToString() + index);
	}

	/// <summary>
	/// Readies the story and its callback; false when there is no such story.
	/// </summary>
	public bool InitStory(eStoryScriptShowType type, int index, Action callback)
	{
		m_callback = callback;
		m_stories.TryGetValue(type.ToString() + index, out m_lines);
		m_line = 0;
		return m_lines != null;
	}

	public void ShowStory(eStoryScriptShowType type, int index)
	{
		if (m_lines == null)
		{
			EndStory();
			return;
		}
		Text_Story.text = Localization.Get(m_lines[m_line]);
		Text_Story.gameObject.SetActive(true);
	}

	public bool IsStoryActive()
	{
		return m_lines != null;
	}

	public void OnBtn_Next()
	{
		if (m_lines == null) return;

		m_line++;
		if (m_line < m_lines.Count)
		{
			Text_Story.text = Localization.Get(m_lines[m_line]);
			return;
		}
		Text_Story.gameObject.SetActive(false);
		EndStory();
	}

	void EndStory()
	{
		m_lines = null;
		Action callback = m_callback;
		m_callback = null;
		if (callback != null)
			callback();
	}
}
