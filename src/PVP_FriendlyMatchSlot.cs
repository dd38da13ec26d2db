/*
 * Runs one invite slot's ten-second countdown. InviteStart records the slot and starts the count,
 * and Update lowers the shown number once per accumulated second. At zero it reports the end to
 * the PVP_FriendlyMatch singleton. InviteEnd and OnDisable both reset the countdown, and only
 * OnDisable also forgets the slot.
 */
using JALMETEC_PACKET;
using Shared;
using UnityEngine;

public class PVP_FriendlyMatchSlot : MonoBehaviour
{
	public UILabel label_SlotState;

	public UIButton button_Slot;

	private UIButtonScale buttonScale;

	private bool isInviteStart;

	private float fDelta;

	private int inviteCount = 10;

	private int inviteSlot = -1;

	private void Awake()
	{
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
		// Stays disabled until SetData enables it.
		button_Slot.enabled = false;
		buttonScale = button_Slot.gameObject.GetComponent<UIButtonScale>();
	}

	private void OnDisable()
	{
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
		isInviteStart = false;
		fDelta = 0f;
		inviteCount = 10;
		inviteSlot = -1;
	}

	private void Update()
	{
		if (!isInviteStart)
		{
			return;
		}
		fDelta += Time.deltaTime;
		if (fDelta >= 1f)
		{
			// The timer is reset to zero rather than reduced by one second, so time past the
			// second is dropped. The first tick after InviteStart's 10 shows 9.
			fDelta = 0f;
			inviteCount--;
			label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_BEING_INVITED"), inviteCount);
			if (inviteCount <= 0)
			{
				isInviteStart = false;
				if (PVP_FriendlyMatch.instance != null)
				{
					// The slot reported is the one stored last by InviteStart or SetData.
					PVP_FriendlyMatch.instance.InviteEnd(inviteSlot, false);
				}
			}
		}
	}

	public void InviteStart(int slot)
	{
		inviteSlot = slot;
		isInviteStart = true;
		fDelta = 0f;
		inviteCount = 10;
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_BEING_INVITED"), 10);
	}

	public void InviteEnd()
	{
		label_SlotState.text = string.Format(Localization.Get("PVP_FRIENDLY_INVITE_FRIENDS"));
		isInviteStart = false;
		fDelta = 0f;
		inviteCount = 10;
	}

	public void SetData(int slot, bool buttonEnable)
	{
		inviteSlot = slot;
		if (buttonEnable)
		{
			button_Slot.enabled = true;
			button_Slot.SetState(UIButtonColor.State.Normal, true);
			if (buttonScale != null)
			{
				buttonScale.enabled = true;
			}
		}
		else
		{
			button_Slot.enabled = false;
			button_Slot.SetState(UIButtonColor.State.Disabled, true);
			if (buttonScale != null)
			{
				buttonScale.enabled = false;
			}
		}
	}

	public void OnClick_Invite()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		if (PVP_FriendlyMatch.instance != null)
		{
			// Sends the stored slot. After OnDisable this is -1 until SetData or InviteStart sets
			// it again.
			PVP_FriendlyMatch.instance.InviteFriend(inviteSlot);
		}
	}
}
