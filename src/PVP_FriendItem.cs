/*
 * Drives one row of a friend list used to invite a friend to a PVP match. SetData fills in the
 * rank icons, nickname and connection sprite and records the row's index and invite slot.
 * ChangeButtonState switches the invite button between its invite look and its waiting look.
 * OnClick_Invite sends the invite and tells PVP_FriendlyMatch which row and slot are waiting.
 * InviteError shows a message and restores the button after four seconds.
 */
using UnityEngine;
using Shared;

public class PVP_FriendItem : MonoBehaviour
{
    public UISprite sprite_ConnectState;
    public UISprite sprite_Grade;
    public UISprite sprite_GradeLevel;
    public UILabel text_NickName;

    public UISprite sprite_InviteButton;
    public UILabel text_InviteDesc;
    public UILabel text_ErrorMessage;

    public GameObject invitingObj;

    UIButton inviteButton;
    int buttonIndex;
    /// <summary>
    /// Stays -1 until SetData runs; OnClick_Invite does nothing while the slot is -1.
    /// </summary>
    int inviteSlot = -1;
    int inviteIndex = -1;

    public USER_STATUS user_invite_status;


	#region INTERFACE

    void Awake()
    {
        // ChangeButtonState depends on this component, so Awake must run before SetData.
        inviteButton = sprite_InviteButton.gameObject.GetComponent<UIButton>();
        inviteIndex = -1;
        inviteSlot = -1;
    }

    void Start()
    {
    }

    public void SetData(int index, int slot, ePVPRank pvpRank, string nickName, USER_STATUS userState)
    {
        inviteIndex = index;
        inviteSlot = slot;

        if (pvpRank != ePVPRank.NONE)
        {
            // The rank packs grade and level as tens and units. Rank 23 gives grade 2, shown by
            // gradeIconNames[1], and level 3, shown by gradeLevelNames[3]. NONE leaves both
            // sprites unchanged.
            int grade = (int)pvpRank / 10;
            int gradeLevel = (int)pvpRank % 10;

            sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[grade - 1];
            sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[gradeLevel];
        }

        text_NickName.text = nickName;
        sprite_ConnectState.spriteName = userState == USER_STATUS.US_NONE ? "ob_31" : "ob_30";
        ChangeButtonState(userState);
    }

    public void ChangeButtonState(USER_STATUS userState)
    {
        user_invite_status = userState;
        // Statuses other than NONE, LOBBY and INVITE only update user_invite_status.
        switch (userState)
        {
            case USER_STATUS.US_NONE:
            case USER_STATUS.US_LOBBY:
                inviteButton.isEnabled = userState != USER_STATUS.US_NONE;  // if user_state is None, cannot invite
                inviteButton.disabledColor = new Color(0.5019608f, 0.5019608f, 0.5019608f);
                sprite_InviteButton.spriteName = "bt_19";
                text_InviteDesc.text = "INVITE";
                text_InviteDesc.gameObject.SetActive(true);
                invitingObj.SetActive(false);
                break;
            case USER_STATUS.US_INVITE:
                inviteButton.isEnabled = false;
                inviteButton.disabledColor = Color.white;
                sprite_InviteButton.spriteName = "bt_18";
                text_InviteDesc.gameObject.SetActive(false);
                invitingObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Listed error codes get a localized message; any other code still disables the button and
    /// starts the reset timer.
    /// </summary>
    public void InviteError(string errMessage)
    {
        switch (errMessage)
        {
            case "ERR_ROOM_ENTER_ALREADY":
            case "ERR_ROOM_USERLOGOUTED":
            case "ERR_ROOM_COULD_NOT_INVITE_BUSY":
            case "ERR_ROOM_SLOT_FULL":
            case "ERR_COULD_NOT_FOUND_USER":
            case "ERR_ROOM_NOTMASTER":
            case "ERR_INCORRECT_PARAM":
            case "ERR_STATE_NOT_ALLOW":
                {
                    text_ErrorMessage.text = Localization.Get(errMessage);
                    text_ErrorMessage.gameObject.SetActive(true);
                    break;
                }
        }

        inviteButton.isEnabled = false;
        // The coroutine is started by name, so the string must match _InviteError.
        StartCoroutine("_InviteError");
    }

    System.Collections.IEnumerator _InviteError()
    {
        yield return new WaitForSeconds(4);
        // Restores the clickable LOBBY look whatever the friend's actual status is.
        ChangeButtonState(USER_STATUS.US_LOBBY);
    }
	#endregion	// INTERFACE


	#region EVENT

    public void OnClick_Invite()
    {
        string nickName = text_NickName.text;
        if (inviteSlot == -1)
        {
            return;
        }

        // The nickname is read back from the label set in SetData.
        PVPConnector.Instance.SendFriendInvite(nickName, inviteSlot);
        ChangeButtonState(USER_STATUS.US_INVITE);
        if (PVP_FriendlyMatch.instance != null)
            PVP_FriendlyMatch.instance.SetInviteIndex(inviteIndex, inviteSlot);
    }
	#endregion	// EVENT
}
