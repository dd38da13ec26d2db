/*
 * On a click, opens in the system browser whatever link lies under the last touch point on this
 * object's label.
 */
using UnityEngine;
using System.Security;

public class OpenURLOnClick : MonoBehaviour
{
    void OnClick()
    {
        UILabel lb = GetComponent<UILabel>();
        if (lb != null)
        {
            string url = lb.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }
    }
}
