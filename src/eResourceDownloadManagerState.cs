/// <summary>
/// The steps of the resource patch, one state message each (ResourceDownloadManager.strStateMesage), END last.
/// </summary>
public enum eResourceDownloadManagerState
{
	INIT,
	TABLE,
	READY,
	CLUB,
	BALL,
	BAG,
	COSTUME,
	CHARACTER,
	ANIMATION,
	IMAGE,
	GROUND,
	SOUND,
	END,
}
