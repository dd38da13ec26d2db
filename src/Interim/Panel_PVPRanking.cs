// Interim, issue 13: only what the lobby calls of Panel_PVPRanking, which no branch has yet. Delete this file when Panel_PVPRanking comes in.
using UnityEngine;

public class Panel_PVPRanking : MonoBehaviour
{
	public bool isRankingRequested = false;

	public void GetRanking(bool isRefresh)
	{
		isRankingRequested = isRefresh;
		gameObject.SetActive(true);
	}
}
