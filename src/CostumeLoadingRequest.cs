using UnityEngine;

/// <summary>
/// A costume being made from its bundle: once the bundle has opened, update makes the costume's
/// object (shown or hidden as asked) and the request is ready to work.
/// </summary>
public class CostumeLoadingRequest
{
	public AssetBundleCreateRequest abcr;
	public GameObject costumeGameObject;
	bool isActive;

	public CostumeLoadingRequest( AssetBundleCreateRequest request, bool isActive )
	{
		abcr = request;
		this.isActive = isActive;
	}

	public void update()
	{
		if ( costumeGameObject != null || abcr == null || !abcr.isDone )
			return;
		costumeGameObject = new GameObject( "Costume" );
		costumeGameObject.SetActive( isActive );
	}

	public bool IsReadyToWork()
	{
		return costumeGameObject != null;
	}

	public void Destroy()
	{
		if ( costumeGameObject != null )
			Object.Destroy( costumeGameObject );
		costumeGameObject = null;
	}
}
