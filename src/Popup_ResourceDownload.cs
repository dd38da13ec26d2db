using UnityEngine;

/// <summary>
/// Downloads the maps of a stage.
/// </summary>
public class Popup_ResourceDownload : MonoBehaviour
{
	public int m_remainedMapNum = 0;
	public bool m_isPaused = false;

	public int get_remained_map_num()
	{
		return m_remainedMapNum;
	}

	/// <summary>
	/// Only sets the flag; nothing here clears it.
	/// </summary>
	public void Download_Map_Pause()
	{
		m_isPaused = true;
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}

	public void Activate()
	{
		gameObject.SetActive(true);
	}
}
