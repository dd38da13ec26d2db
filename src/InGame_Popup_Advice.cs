using UnityEngine;

/// <summary>
/// The in-game help popup: advice on the shot, by the lie.
/// </summary>
public class InGame_Popup_Advice : MonoBehaviour
{
	public UILabel label_Advice;

	public void Activate()
	{
		gameObject.SetActive(true);
		if (label_Advice != null)
			label_Advice.text = Localization.Get("INGAME_ADVICE_" + GameManager.shot_land_type);
	}

	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
