using UnityEngine;

/// <summary>
/// The settings panel of the lobby.
/// </summary>
public class Panel_MainSetting : MonoBehaviour
{
	public const string KEY_SETTING_LANGUAGE = "KEY_SETTING_LANGUAGE";

	public void Hide()
	{
		gameObject.SetActive( false );
	}
}
