using UnityEngine;

/// <summary>
/// A character being made from its bundle: once the bundle has opened, Update makes the
/// character's object (shown or hidden as asked) and the request is ready to work.
/// </summary>
public class CharacterLoadingRequest
{
	public AssetBundleCreateRequest abcr;
	public Character character;
	bool isActive;

	public CharacterLoadingRequest( AssetBundleCreateRequest request, bool isActive )
	{
		abcr = request;
		this.isActive = isActive;
	}

	public void Update()
	{
		if ( character != null || abcr == null || !abcr.isDone )
			return;
		character = new GameObject( "Character" ).AddComponent<Character>();
		character.gameObject.SetActive( isActive );
	}

	public bool IsReadyToWork()
	{
		return character != null;
	}

	public void Destroy()
	{
		if ( character != null )
			Object.Destroy( character.gameObject );
		character = null;
	}
}
