using UnityEngine;

/// <summary>
/// The notice of what a new version brings, shown once per version in the PVP lobby.
/// </summary>
public class Popup_UpdateNotice : MonoBehaviour
{
	const string KEY_SHOWN_VERSION = "UPDATE_NOTICE_VERSION";

	public UILabel label_Notice;

	/// <summary>Opens the scene's notice unless this version's was already seen.</summary>
	public static void ShowPopup()
	{
		UIPanel panel = PanelManager.GetPanel("Popup_UpdateNotice");
		if (panel == null || DataManager.GetData_String(KEY_SHOWN_VERSION) == JALMETEC_PACKET.PACKET_CONFIG.m_clientVersion)
			return;

		DataManager.PutData_String(KEY_SHOWN_VERSION, JALMETEC_PACKET.PACKET_CONFIG.m_clientVersion);
		DataManager.Save();
		panel.GetComponent<Popup_UpdateNotice>().label_Notice.text = Localization.Get("PVP_UPDATE_NOTICE");
		panel.gameObject.SetActive(true);
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
