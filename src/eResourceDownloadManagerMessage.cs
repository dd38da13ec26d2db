/// <summary>
/// What the login driver and the resource requests tell the resource patch.
/// </summary>
public enum eResourceDownloadManagerMessage
{
	RESOURCE_START,
	RESOURCE_NETWORK_DISCONNECTED,
}
