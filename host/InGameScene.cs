using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds what Scene_InGameGlobal holds, as the Unity player would load it: the course objects (the
/// game manager, the camera, the ball, the character, the aim and putting helpers) and the scene's
/// loader with the prefabs of its panels (the in-game UI holds the putt gauge). Art is a blank placeholder: objects, colliders and named
/// animation clips of set lengths.
/// </summary>
public static class InGameScene
{
	public const string NAME = "Scene_InGameGlobal";

	/// <summary>The clips of the character's animations, with their lengths in seconds.</summary>
	static readonly Dictionary<Shared.eAnimation, float> s_clipLengths = new Dictionary<Shared.eAnimation, float>
	{
		{ Shared.eAnimation.SHOT_ENTER_1, 4f }, { Shared.eAnimation.SHOT_ENTER_2, 4f }, { Shared.eAnimation.SHOT_ENTER_3, 5.5f },
		{ Shared.eAnimation.SHOT_DRIVE, 2.5f }, { Shared.eAnimation.SHOT_DRIVE_2, 2.5f }, { Shared.eAnimation.SHOT_APPROACH, 2f },
		{ Shared.eAnimation.SHOT_APPROACH_2, 2f }, { Shared.eAnimation.SHOT_PUTTING_1, 1.5f }, { Shared.eAnimation.SHOT_PUTTING_2, 1.5f },
		{ Shared.eAnimation.SHOT_PUTTING_3, 1.5f },
	};

	public static GameManager Build()
	{
		var world = new GameObject( "InGameObjects" );
		var gmObject = Child( world, "GameManager", false );
		GameManager gm = Fill( gmObject.AddComponent<GameManager>(), new List<Component>() );

		var camera = gm.CameraManager.gameObject;
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		gm.CameraManager.introTarget = gm.holeGuideCone.transform;

		gm.ball.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		gm.ball.gameObject.AddComponent<SphereCollider>().radius = 0.021f;

		Animation animation = gm.character.gameObject.AddComponent<Animation>();
		foreach ( Shared.eAnimation anim in Enum.GetValues( typeof( Shared.eAnimation ) ) )
		{
			float length;
			if ( !s_clipLengths.TryGetValue( anim, out length ) ) length = 2f;
			animation.AddClip( new AnimationClip { name = anim.ToString(), length = length }, anim.ToString() );
		}
		gm.mainChar = gm.character.gameObject.AddComponent<MainChar>();
		gm.mainChar.putter_bone = Child( gm.character.gameObject, "Bone_Putter_L", true ).transform;
		gm.character.face = gm.character.gameObject.AddComponent<FaceMaker.FaceAnimator>();

		GameObject landingArea = gm.ShotPredictor.landingArea;
		landingArea.AddComponent<MeshRenderer>();
		// The aim marker: the player's touch finds it, the ball passes through it.
		landingArea.AddComponent<BoxCollider>().isTrigger = true;
		Child( landingArea, "Inner", true ).AddComponent<MeshRenderer>().gameObject.AddComponent<TweenScale>();
		Child( landingArea, "Arrow", true );
		gm.ShotPredictor.lineRenderer = gm.ShotPredictor.gameObject.AddComponent<LineRenderer>();
		gm.PuttingBallPredictor.line = gm.PuttingBallPredictor.gameObject.AddComponent<LineRenderer>();
		Child( gm.eventObject, "Event", true ).AddComponent<Animation>();
		gm.eventObject.SetActive( false );
		gm.warnningEffect = Prefab( typeof( ParticleEffectManager ), "WarningEffect" ).gameObject;
		Child( world, "CameraDrag", true ).AddComponent<CameraDrag>();
		gmObject.SetActive( true );

		var loaderObject = new GameObject( "Loader_InGame" );
		loaderObject.SetActive( false );
		var loader = loaderObject.AddComponent<Loader_InGame>();
		loader.GameManager = gm;
		foreach ( FieldInfo field in typeof( Loader_InGame ).GetFields() )
		{
			if ( field.FieldType == typeof( GameObject ) && field.Name.StartsWith( "pf" ) )
				field.SetValue( loader, Prefab( field.Name.Substring( 2 ) ) );
		}
		loaderObject.SetActive( true );
		return gm;
	}

	/// <summary>The components of each panel prefab, by the prefab field's name; the others are plain panels.</summary>
	static readonly Dictionary<string, Type> s_panelTypes = new Dictionary<string, Type>
	{
		{ "InGameUIGlobalPanel", typeof( InGameUIGlobal ) },
		{ "StageResult", typeof( InGameUI_StageResult ) },
		{ "PVPOrderDraw", typeof( InGameUI_PVPOrderDraw ) },
		{ "ChallengeBetting", typeof( Panel_ChallengeBetting ) },
		{ "Popup_MissionInfo", typeof( InGameUI_Popup_MissionInfo ) },
		{ "Popup_ChallengeMissionInfo", typeof( Panel_ChallengeMissionInfo ) },
		{ "Popup_Loading", typeof( InGame_Popup_Loading ) },
		{ "Popup_Equip", typeof( InGame_Popup_Equip ) },
		{ "Popup_Cheat", typeof( CheatWorld ) },
		{ "PopupExitGameGlobal", typeof( InGame_Popup_ExitGame ) },
		{ "PopupAdvice", typeof( InGame_Popup_Advice ) },
		{ "Popup_PVPProgress", typeof( InGame_Popup_PVPProgress ) },
	};

	static GameObject Prefab( string name )
	{
		Type type;
		if ( !s_panelTypes.TryGetValue( name, out type ) )
			type = typeof( UIPanel );
		return Prefab( type, name ).gameObject;
	}

	static Component Prefab( Type type, string name )
	{
		var go = new GameObject( name );
		go.SetActive( false );
		go.AddComponent<UIPanel>();
		Component c = go.GetComponent( type ) ?? go.AddComponent( type );
		Fill( c, new List<Component>() );
		if ( c is InGameUI_Popup_MissionInfo popup )
		{
			go.AddComponent<TweenScale>().onFinished.Add( new EventDelegate( popup, "FinishTweenScale" ) );
			go.AddComponent<TweenAlpha>();
		}
		if ( c is InGameUIGlobal ui )
		{
			var slow = ui.Effect_SlowMotion.AddComponent<InGameUI_SlowEffect>();
			slow.effectObject = Child( ui.Effect_SlowMotion, "Effect", true );
			slow.effectObject.AddComponent<MeshRenderer>();
			// The putt gauge with its turn buttons; its effects are plain children.
			var putt = Child( go, "PuttGauge", true ).AddComponent<InGameUI_PuttGauge>();
			putt.Putting_Gauge_Effect = Child( putt.gameObject, "Putting_Gauge_Effect", true ).transform;
			putt.Putting_Select_Effect = Child( putt.gameObject, "Putting_Select_Effect", true ).transform;
			Fill( putt, new List<Component>() );
		}
		Resources.Register( "Prefabs/InGame/" + name, go );
		return c;
	}

	/// <summary>An object of the scene with the component, its fields filled as the scene's are.</summary>
	public static T Make<T>( string name ) where T : Component
	{
		var go = new GameObject( name );
		go.SetActive( false );
		T c = Fill( go.AddComponent<T>(), new List<Component>() );
		go.SetActive( true );
		return c;
	}

	/// <summary>The number of elements the scene gives an array field, where it is not five.</summary>
	static readonly Dictionary<string, int> s_arraySizes = new Dictionary<string, int> { { "labelTexts", 2 }, { "btnObj", 2 }, { "starObjs", 3 }, { "labels", (int)CheatWorld.Cheat_Type.MAX } };

	/// <summary>
	/// Gives each public field of the component that names a component or a game object a child object
	/// of that name (arrays get five); a field of a type held above it points at that one.
	/// </summary>
	static T Fill<T>( T component, List<Component> above ) where T : Component
	{
		if ( above.Count > 4 )
			return component;
		above.Add( component );
		foreach ( FieldInfo field in component.GetType().GetFields( BindingFlags.Instance | BindingFlags.Public ) )
		{
			if ( field.Name == "InGameUI" || field.GetValue( component ) is UnityEngine.Object existing && existing )
				continue;
			Type t = field.FieldType;
			Component holder = above.Find( a => t.IsInstanceOfType( a ) );
			if ( holder != null )
				field.SetValue( component, holder );
			else if ( t == typeof( GameObject ) )
				field.SetValue( component, Child( component.gameObject, field.Name, true ) );
			else if ( typeof( Component ).IsAssignableFrom( t ) && !t.IsAbstract && t != typeof( Transform ) )
				field.SetValue( component, Fill( Child( component.gameObject, field.Name, true ).AddComponent( t ), above ) );
			else if ( t.IsArray && ( typeof( Component ).IsAssignableFrom( t.GetElementType() ) || t.GetElementType() == typeof( GameObject ) ) )
			{
				Type e = t.GetElementType();
				int count;
				Array array = Array.CreateInstance( e, s_arraySizes.TryGetValue( field.Name, out count ) ? count : 5 );
				for ( int i = 0; i < array.Length; i++ )
				{
					GameObject child = Child( component.gameObject, field.Name + i, true );
					array.SetValue( e == typeof( GameObject ) ? (object)child : Fill( child.AddComponent( e ), above ), i );
				}
				field.SetValue( component, array );
			}
		}
		above.Remove( component );
		return component;
	}

	static GameObject Child( GameObject parent, string name, bool active )
	{
		var go = new GameObject( name );
		go.transform.SetParent( parent.transform );
		go.SetActive( active );
		return go;
	}
}
