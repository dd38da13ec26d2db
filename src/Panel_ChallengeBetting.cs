using UnityEngine;

/// <summary>
/// The bet of a challenge's first map: the player confirms and the panel closes.
/// </summary>
public class Panel_ChallengeBetting : MonoBehaviour
{
	public UILabel label_Desc;

	public void InitPopup()
	{
		gameObject.SetActive(true);
		if (label_Desc != null)
			label_Desc.text = Localization.Get("CHALLENGE_BETTING_DESC");
	}

	public void OnBtn_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
