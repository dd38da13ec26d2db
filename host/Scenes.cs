using UnityEngine;

/// <summary>
/// Builds what the game's scenes hold, as the Unity player would load them from the scene files.
/// </summary>
public static class Scenes
{
	public const string LOGIN = "Scene_Login";

	/// <summary>Registers every scene the host knows with the engine.</summary>
	public static void Register()
	{
		Engine.RegisterScene( LOGIN, () => BuildLogin() );
	}

	/// <summary>Scene_Login: the launch logo, a StartLogo with its FenretoBI animation.</summary>
	public static StartLogo BuildLogin()
	{
		var root = new GameObject( "StartLogo" );
		root.SetActive( false );
		var logo = root.AddComponent<StartLogo>();
		logo.sprite_KaKao = Widget<UISprite>( root, "Sprite_KaKao" );
		logo.sprite_KaKao.gameObject.SetActive( false );
		logo.texture_FenretoBackground = Widget<UITexture>( root, "Texture_FenretoBackground" );

		var biObject = new GameObject( "FenretoBI" );
		biObject.transform.SetParent( root.transform );
		biObject.SetActive( false );
		var bi = biObject.AddComponent<FenretoBI>();
		bi.m_sprite = Widget<UISprite>( biObject, "Sprite_BI" );
		bi.Sprite_BiText = Widget<UISprite>( biObject, "Sprite_BiText" );
		bi.m_spriteNames = new string[ 25 ];
		bi.m_playTime = new float[ 25 ];
		for ( int i = 0; i < bi.m_spriteNames.Length; i++ )
		{
			bi.m_spriteNames[ i ] = string.Format( "BI_{0:00}", i );
			bi.m_playTime[ i ] = 0.066f;
		}
		logo.m_Fenreto1 = bi;

		root.SetActive( true );
		return logo;
	}

	static T Widget<T>( GameObject parent, string name ) where T : Component
	{
		var go = new GameObject( name );
		go.transform.SetParent( parent.transform );
		return go.AddComponent<T>();
	}
}
