using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The in-game interface: its pop-ups and its back button.
/// </summary>
public class InGameUIGlobal : MonoBehaviour
{
	public static InGameUIGlobal instance = null;

	public List<GameObject> m_popups = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public bool isPopupActive()
	{
		return m_popups.Exists(x => x.activeSelf);
	}

	/// <summary>Closes the last opened pop-up.</summary>
	public void ClosePopup()
	{
		GameObject popup = m_popups.FindLast(x => x.activeSelf);
		if (popup != null)
			popup.SetActive(false);
	}

	/// <summary>Asks whether to leave the game.</summary>
	public void OnBtn_Back()
	{
		PanelManager.ShowPanel("InGame_Popup_ExitGame", true);
	}
}
