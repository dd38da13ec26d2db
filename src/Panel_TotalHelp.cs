using UnityEngine;

/// <summary>
/// The help panel, framed in the colour of the screen it is opened from.
/// </summary>
public class Panel_TotalHelp : MonoBehaviour
{
	public PopupColorType colorType;

	public void Activate(PopupColorType type)
	{
		colorType = type;
		gameObject.SetActive(true);
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
