using UnityEngine;

/// <summary>
/// The in-game popup of a PVP game's progress; it learns when the game's results are in.
/// </summary>
public class InGame_Popup_PVPProgress : MonoBehaviour
{
	public bool m_IsPVPEnd = false;

	public void SetPVPEnd(bool isEnd)
	{
		m_IsPVPEnd = isEnd;
	}
}
