using System;
using UnityEngine;

/// <summary>
/// The popup shown while a ranked match is being found; its cancel button withdraws from the
/// matching and closes it.
/// </summary>
public class PVP_Popup_Match : MonoBehaviour
{
	Action cancelAction;

	public void SetData(Action onCancel)
	{
		cancelAction = onCancel;
	}

	public void OnClick_Cancel()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		if (cancelAction != null)
			cancelAction();
		gameObject.SetActive(false);
	}
}
