using UnityEngine;

/// <summary>
/// Sends the BI logs (FenretoLog) to the log service at GameServerInfo.LogAddress: one POST of the log as JSON,
/// named by its type, sent without waiting for an answer.
/// </summary>
public class FenretoLogManager : Singleton<FenretoLogManager>
{
	void Send( object log )
	{
		WWWForm form = new WWWForm();
		form.AddField( "playerID", NMSession.GetInstance().GetPlayerID() );
		form.AddField( "log", LitJson.JsonMapper.ToJson( log ) );
		new WWW( GameServerInfo.LogAddress + log.GetType().Name, form );
	}

	public void SendLog_ACCOUNT_PATCH_START( FenretoLog.LOG_ACCOUNT_PATCHSTART log )
	{
		Send( log );
	}

	public void SendLog_GAME_GAMEEND( FenretoLog.LOG_GAME_GAMEEND log )
	{
		Send( log );
	}

	public void SendLog_ACCOUNT_PATCH_END( FenretoLog.LOG_ACCOUNT_PATCHEND log )
	{
		Send( log );
	}

	public void SendLog_GAME_GAMESTART( FenretoLog.LOG_GAME_GAMESTART log )
	{
		Send( log );
	}
}
