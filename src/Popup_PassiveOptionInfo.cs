/*
 * Shows a popup listing a club item's passive options. ShowPopup activates the popup, gives the
 * viewport the Camera on the popup's parent and then rebuilds the list, optionally for a raised
 * club level.
 */
using UnityEngine;

using Shared;

public class Popup_PassiveOptionInfo : MonoBehaviour
{
    public UIWrapContent_ClubPassive WrapContent_Passive;
    public UIViewport Viewport_PassiveWrapContent;

    #region Unity

    void Start()
    {

    }

    #endregion

    public void ShowPopup(Global_BaseClubItemInstance instance, int increasingClubLevel = 0)
    {
        gameObject.SetActive(true);

        // Expects the parent object to carry a Camera component.
        Viewport_PassiveWrapContent.sourceCamera = gameObject.transform.parent.gameObject.GetComponent<Camera>();
        WrapContent_Passive.UpdateList(instance, increasingClubLevel);
    }

    public void HidePopup()
    {
        gameObject.SetActive(false);
    }

    #region Event

    public void OnButton_Close()
    {
        SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
        HidePopup();
    }

    #endregion
}
