/// <summary>
/// Leaves a PVP game: a time-out or a retire gives the game up on the PVP server and goes back to the
/// lobby, where the results come; a finished hole goes on to the next one, the last one (or one left for a named scene,
/// after the match's end) to the lobby, where the game no longer reads the match's packets.
/// </summary>
public class PVPInGameProcessor : IInGameProcessor
{
	public void ExitGame(string nextScene, int result)
	{
		if (nextScene == "TimeOut" || result == 1)
		{
			PVPConnector.Instance.SendRetireGame();
		}
		else if (nextScene == null && CommonDataCenter.Provider.FinishHoleCount < CommonDataCenter.Provider.TotalHoleCount)
		{
			SceneChanger.instance.LoadLevel("Scene_InGameGlobal");
			return;
		}
		PVPConnector.RemoveProcessCallBack(CommonDataCenter.PvpPacketProcessFunc);
		CommonDataCenter.m_PvpPacketQueue.Clear();
		CommonDataCenter.TransitScenePVPMode();
	}
}
