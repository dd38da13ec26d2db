using System;
using System.Collections.Generic;
using Shared;
using UnityEngine;

/// <summary>
/// Plays the stories of the stage mode: the lines of a story (StoryScriptTable, loaded with the
/// other tables) are shown one at a time, each tap on OnBtn_Next goes on, and the callback runs
/// after the last line, or at once when there is no such story.
/// </summary>
public class StoryScriptManager : SingletonMonoBehaviour<StoryScriptManager>
{
	public UILabel Text_Story;
	public bool isFirstVisit = false;

	List<string> m_lines = null;
	int m_line = 0;
	Action m_callback = null;

	public override void Init()
	{
		if (Text_Story == null)
		{
			Text_Story = new GameObject("Text_Story").AddComponent<UILabel>();
			Text_Story.transform.parent = transform;
			Text_Story.gameObject.SetActive(false);
		}
	}

	public bool isStoryExist(eStoryScriptShowType type, int index)
	{
		return StoryScriptTable.GetLines(type, index) != null;
	}

	/// <summary>
	/// Readies the story and its callback; false when there is no such story.
	/// </summary>
	public bool InitStory(eStoryScriptShowType type, int index, Action callback)
	{
		m_callback = callback;
		m_lines = StoryScriptTable.GetLines(type, index);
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

	/// <summary>The developers' story view: the story label is shown to be checked.</summary>
	public void ShowEditUI()
	{
		Text_Story.gameObject.SetActive(true);
	}
}
