using UnityEngine;

/// <summary>
/// The help panel, framed in the colour of the screen it is opened from.
/// </summary>
public class Panel_TotalHelp : MonoBehaviour
{
	public PopupColorType colorType;
	public UILabel Label_Help;

	public void Activate(PopupColorType type)
	{
		colorType = type;
		gameObject.SetActive(true);
	}

	/// <summary>Shows the help of a category at the given page.</summary>
	public void SetCategory(Shared.eTotalHelpCategory category, int page)
	{
		Label_Help.text = Localization.Get(string.Format("HELP_{0}_{1}", category, page));
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
