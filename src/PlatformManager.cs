using UnityEngine;

/// <summary>
/// Tells which store platform the game runs on.
/// </summary>
public class PlatformManager : Singleton<PlatformManager>
{
	public ePlatform Platform
	{
		get
		{
			switch (Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				return ePlatform.APPLE;
			case RuntimePlatform.Android:
				return ePlatform.GOOGLE;
			default:
				return ePlatform.NONE;
			}
		}
	}
}
