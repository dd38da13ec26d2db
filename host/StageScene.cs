using UnityEngine;

/// <summary>
/// Builds Scene_GameChoice, the stage map, as the Unity player would load it: the top menu, the map with its licence node
/// and line prefabs, the step panel of a licence with its step button prefab, and the panels and popups the two open.
/// </summary>
public static class StageScene
{
	public const string NAME = "Scene_GameChoice";

	public static StageGlobal_Main Build()
	{
		Scenes.BuildTopMenu();
		Scenes.LobbyPanel<Panel_ChallengeModeLevel>( "Panel_ChallengeModeLevel" );
		Scenes.LobbyPanel<Popup_License>( "Popup_License" );
		Scenes.LobbyPanel<Popup_GetLicense>( "Popup_GetLicense" );
		Scenes.LobbyPanel<Popup_ResourceDownload>( "Panel_ResourceDownload" );
		Scenes.LobbyPanel<Panel_TotalHelp>( "Panel_TotalHelp" );
		MailPanels.MailBox();
		MailPanels.AchievementList();
		// The club skin carousel, with its card prefab and the popups it opens.
		var clubSkin = Scenes.LobbyPanel<Panel_ClubSkinChange>( "Panel_ClubSkinChange" );
		var skinCard = Prefab( "ClubSkinCard" );
		Scenes.Fill( skinCard.AddComponent<ClubSkinCard>() );
		clubSkin.Prefab_ClubSkinCard = skinCard;
		Scenes.LobbyPanel<Popup_BuyClubSkin>( "Popup_BuyClubSkin" );
		Scenes.LobbyPanel<Popup_ClubSkinSkillInfo>( "Popup_ClubSkinSkillInfo" );
		Scenes.LobbyPanel<Popup_ShopNew>( "Popup_ShopNew" );
		Scenes.LobbyPanel<UIPanel>( "Panel_ChallengeMode" );
		new GameObject( "StoryScriptManager" ).AddComponent<StoryScriptManager>();

		// The step panel: its step button prefab is a button that drags the strip's camera.
		var stepGo = new GameObject( "Panel_ClassicMode" );
		stepGo.SetActive( false );
		stepGo.AddComponent<UIPanel>();
		var step = stepGo.AddComponent<Panel_SelectStep>();
		var stepButton = Prefab( "Btn_Step" );
		Scenes.Fill( stepButton.AddComponent<Btn_Step>() );
		stepButton.AddComponent<UIButton>();
		stepButton.AddComponent<UIDragCamera>();
		step.Btn_Step = stepButton;
		step.Obj_ViewCamera = Child( stepGo, "Obj_ViewCamera" );
		step.Obj_ViewCamera.AddComponent<UIDraggableCamera>();
		Scenes.Fill( step );
		step.Mission.MissionSlot = Slots<MissionSlot>( step.Mission.gameObject, 3 );
		// A slot's text, stars and clear marks stand inside its mission, which an empty slot hides.
		foreach ( MissionSlot slot in step.Mission.MissionSlot )
			foreach ( Component part in new Component[] { slot.Text_Desc, slot.Text_Star, slot.Obj_Clear.transform, slot.EF_Clear.transform } )
				part.transform.SetParent( slot.Obj_Mission.transform );
		step.MissionSlot = step.Mission.MissionSlot;
		step.PopUp_InputBotSeq.Input_BotSeq = Slots<UIInput>( step.PopUp_InputBotSeq.gameObject, 3 );
		step.PopUp_InputBotSeq.gameObject.SetActive( false );

		// The map: a licence node prefab whose picture is a button, and the line prefab joining the nodes.
		var mainGo = new GameObject( "Panel_StageGlobal_Main" );
		mainGo.SetActive( false );
		mainGo.AddComponent<UIPanel>();
		var main = mainGo.AddComponent<StageGlobal_Main>();
		var holeGo = Prefab( "Hole_Item" );
		var hole = holeGo.AddComponent<StageGlobal_HoleItemNew>();
		hole.sprite_HoleImg = Child( holeGo, "sprite_HoleImg" ).AddComponent<UISprite>();
		hole.sprite_HoleImg.gameObject.AddComponent<UIButton>();
		hole.sprite_HoleImg.gameObject.AddComponent<BoxCollider>();
		Scenes.Fill( hole );
		hole.tween_position.enabled = false;
		main.Hole_Item = hole;
		Scenes.Fill( main );
		mainGo.SetActive( true );
		return main;
	}

	/// <summary>A prefab: an object kept out of the scene, that the scene's objects clone.</summary>
	static GameObject Prefab( string name )
	{
		var go = new GameObject( name );
		Resources.Register( "Prefabs/" + name, go );
		return go;
	}

	static GameObject Child( GameObject parent, string name )
	{
		var go = new GameObject( name );
		go.transform.SetParent( parent.transform );
		return go;
	}

	static T[] Slots<T>( GameObject parent, int count ) where T : Component
	{
		var slots = new T[ count ];
		for ( int i = 0; i < count; i++ )
		{
			slots[ i ] = Child( parent, typeof( T ).Name + i ).AddComponent<T>();
			Scenes.Fill( slots[ i ] );
		}
		return slots;
	}
}
