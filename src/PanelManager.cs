using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates the scene's panels from their prefabs under a name, and finds, shows, hides and
/// removes them by that name. Panels belong to the scene they were made in.
/// </summary>
public static class PanelManager
{
	static Dictionary<string, UIPanel> s_panels = new Dictionary<string, UIPanel>();

	public static UIPanel CreatePanel( GameObject prefab, string panelName, bool isPopup, eCameraType cameraType )
	{
		GameObject go = (GameObject)Object.Instantiate( prefab );
		go.name = panelName;
		UIPanel panel = go.GetComponent<UIPanel>();
		if ( panel == null )
			panel = go.AddComponent<UIPanel>();
		// Pop-ups are drawn above the UI, and each new one above the ones before it.
		panel.depth = ( cameraType == eCameraType.POPUP ? 1000 : 0 ) + s_panels.Count;
		s_panels[ panelName ] = panel;
		// A panel comes up as its prefab is; the scene's loader hides the ones that wait to be shown.
		go.SetActive( true );
		return panel;
	}

	/// <summary>The panel of that name, made by CreatePanel or held by the scene; null when none.</summary>
	public static UIPanel GetPanel( string panelName )
	{
		UIPanel panel;
		if ( s_panels.TryGetValue( panelName, out panel ) && panel != null )
			return panel;
		foreach ( UIPanel scenePanel in Resources.FindObjectsOfTypeAll<UIPanel>() )
		{
			if ( scenePanel.name == panelName )
				return scenePanel;
		}
		return null;
	}

	/// <summary>Registers a panel already in the scene under the name.</summary>
	public static void SetPanel( UIPanel panel, string panelName )
	{
		s_panels[ panelName ] = panel;
	}

	public static void ShowPanel( string panelName, bool show = true )
	{
		UIPanel panel = GetPanel( panelName );
		if ( panel != null )
			panel.gameObject.SetActive( show );
	}

	public static bool PanelVisible( string panelName )
	{
		UIPanel panel = GetPanel( panelName );
		return panel != null && panel.gameObject.activeInHierarchy;
	}

	public static void RemovePanel( string panelName )
	{
		UIPanel panel = GetPanel( panelName );
		s_panels.Remove( panelName );
		if ( panel != null )
			Object.Destroy( panel.gameObject );
	}

	/// <summary>The scene's panels go with it.</summary>
	public static void OnSceneChanging()
	{
		s_panels.Clear();
	}
}
