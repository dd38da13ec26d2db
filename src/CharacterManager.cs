using UnityEngine;

/// <summary>
/// Holds the player's loaded character models across scenes.
/// </summary>
public class CharacterManager : SingletonMonoBehaviour<CharacterManager>
{
	public override void Init()
	{
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>Drops the loaded characters.</summary>
	public static void Clear()
	{
		if ( IsInit )
			Destroy( Instance.gameObject );
	}
}
