using UnityEngine;

/// <summary>
/// The loading screens that live across scenes: the full loading panel shown while a scene
/// changes, and the small busy indicator shown while requests wait (counted, so nested waits
/// keep it up until the last one ends).
/// </summary>
public class LoadingPanelManager : SingletonMonoBehaviour<LoadingPanelManager>
{
	public GameObject loadingPanel;
	public GameObject loadingMini;
	public GameObject loadingTransparent;

	readonly System.Collections.Generic.HashSet<string> m_transparentIDs = new System.Collections.Generic.HashSet<string>();

	int m_loadingCount = 0;

	public override void Init()
	{
		DontDestroyOnLoad( this );
		loadingPanel = MakePanel( "Panel_Loading" );
		loadingMini = MakePanel( "Panel_LoadingMini" );
		loadingTransparent = MakePanel( "Panel_LoadingTransparent" );
	}

	GameObject MakePanel( string panelName )
	{
		GameObject go = new GameObject( panelName );
		go.transform.SetParent( transform );
		go.AddComponent<UIPanel>();
		go.SetActive( false );
		return go;
	}

	public static void Show()
	{
		Instance.loadingPanel.SetActive( true );
	}

	public static void Hide()
	{
		Instance.loadingPanel.SetActive( false );
	}

	/// <summary>The loading screen with a game tip, while the hole is set up.</summary>
	public static void ShowLoadingTip()
	{
		Show();
	}

	public static void HideLoadingTip()
	{
		Hide();
	}

	public static void ShowLoadingMini()
	{
		Instance.m_loadingCount++;
		Instance.loadingMini.SetActive( true );
	}

	public static void HideLoadingMini()
	{
		if ( Instance.m_loadingCount > 0 )
			Instance.m_loadingCount--;
		if ( Instance.m_loadingCount == 0 )
			Instance.loadingMini.SetActive( false );
	}

	public static int GetLoadingCount()
	{
		return Instance.m_loadingCount;
	}

	/// <summary>Takes every loading screen down.</summary>
	public static void Initialize()
	{
		Instance.m_loadingCount = 0;
		Instance.loadingMini.SetActive( false );
		Instance.loadingPanel.SetActive( false );
	}

	/// <summary>A see-through panel that blocks touches while any caller (by id) waits.</summary>
	public static void ShowTransparent( string id )
	{
		Instance.m_transparentIDs.Add( id );
		Instance.loadingTransparent.SetActive( true );
	}

	public static void HideTransparent( string id )
	{
		Instance.m_transparentIDs.Remove( id );
		Instance.loadingTransparent.SetActive( Instance.m_transparentIDs.Count > 0 );
	}
}
