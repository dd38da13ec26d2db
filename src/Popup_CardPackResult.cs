using UnityEngine;

/// <summary>
/// The cards of an opened card pack, turned one by one.
/// </summary>
public class Popup_CardPackResult : MonoBehaviour
{
	public int m_closedCardCount = 0;

	public bool isAllOpen()
	{
		return m_closedCardCount == 0;
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
