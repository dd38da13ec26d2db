/*
 * On a click, looks up the link under the touch point on this object's label as a localization key
 * and shows its text in a centered yellow popup.
 */
using UnityEngine;
using System.Security;

public class OpenURLPopupOnClick : MonoBehaviour
{
    void OnClick()
    {
        UILabel lb = GetComponent<UILabel>();
        if (lb != null)
        {
            string url = lb.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (!string.IsNullOrEmpty(url))
            {
                PopupManager.ViewPopupTextBox(string.Empty, Localization.Get(url), null, PopupColorType.Yellow, UIWidget.Pivot.Center, 18);
            }
        }
    }
}
