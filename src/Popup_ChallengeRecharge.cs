using UnityEngine;

/// <summary>
/// Offers to recharge the challenge tries: confirm or close.
/// </summary>
public class Popup_ChallengeRecharge : MonoBehaviour
{
	private System.Action m_confrimFunc = null;
	private System.Action m_cancelFunc = null;

	public void InitPopup(System.Action confirmFunc, System.Action cancelFunc)
	{
		m_confrimFunc = confirmFunc;
		m_cancelFunc = cancelFunc;
	}

	public void OnBtn_Confirm() { Close(m_confrimFunc); }

	public void OnBtn_Close() { Close(m_cancelFunc); }

	void Close(System.Action func)
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

		if (func != null)
			func();

		// PopupManager names the panel's object with the panel name.
		PanelManager.RemovePanel(gameObject.name);
	}
}
