using UnityEngine;
using Shared;

/// <summary>
/// The card of a licence just won; closing it lets the stage map go on to its open effects.
/// </summary>
public class Popup_GetLicense : MonoBehaviour
{
	public UILabel Text_Name;
	public UISprite Sprite_License;

	StageGlobal_Main m_main;

	public void InitCard(StageThemeInfo theme_info, StageLicenceInfo licence_info)
	{
		Text_Name.text = string.Format("{0} {1}", Localization.Get(theme_info.name_key), GlobalStageModeData.get_gameidx_number(licence_info.index, GlobalStageModeData.StageGameDigit.LICENSE));
		Sprite_License.spriteName = licence_info.license_img;
	}

	public void Show(StageGlobal_Main main)
	{
		m_main = main;
		gameObject.SetActive(true);
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
		m_main.Callback_HoleOpenEffect();
	}
}
