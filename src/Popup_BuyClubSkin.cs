using UnityEngine;
using System;

/// <summary>
/// Confirms a club-skin purchase, telling which of the skin's requirements (stars, gear score to
/// equip it) the player still lacks.
/// </summary>
public class Popup_BuyClubSkin : MonoBehaviour
{
	public GameObject GameObject_NotEnoughStar;
	public GameObject GameObject_NotEnoughGearScore;

	Action okAction;
	Action cancelAction;

	public void ShowPopup(bool isEnoughStageStar, bool isEnoughGearScore, Action onOK, Action onCancel)
	{
		okAction = onOK;
		cancelAction = onCancel;

		GameObject_NotEnoughStar.SetActive(!isEnoughStageStar);
		GameObject_NotEnoughGearScore.SetActive(!isEnoughGearScore);
		gameObject.SetActive(true);
	}

	public void OnButton_OK()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
		if (okAction != null)
		{
			okAction();
		}
	}

	public void OnButton_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
		if (cancelAction != null)
		{
			cancelAction();
		}
	}
}
