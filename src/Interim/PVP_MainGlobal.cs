// Interim, issue 13: only what SceneChanger calls of src/PVP_MainGlobal.cs, which the build leaves out yet. Delete this file when PVP_MainGlobal.cs comes in.
using UnityEngine;

public class PVP_MainGlobal : MonoBehaviour
{
	public static PVP_MainGlobal instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void OnClick_Back()
	{
		SceneChanger.instance.LoadBeforeScene();
	}

	public eFriendlyMatchState m_FriendlyState = eFriendlyMatchState.Nothing;

	/// <summary>Shows the friendly match room (with friends or challengers) or the lobby again.</summary>
	public void CallBack_Friendly(bool show, eFriendlyMatchState state)
	{
		m_FriendlyState = state;
		PanelManager.ShowPanel("PVP_FriendlyMatch", show);
		if (show && PVP_FriendlyMatch.instance != null)
			PVP_FriendlyMatch.instance.SetMatchState(state);
	}
}
