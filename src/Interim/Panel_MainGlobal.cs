// Interim, issue 8: only what the mailbox calls of src/Panel_MainGlobal.cs, which the build leaves out yet. Delete this file when Panel_MainGlobal.cs comes in.
using UnityEngine;

public class Panel_MainGlobal : MonoBehaviour
{
	public UISprite Sprite_NewLocker;

	public void ShowNewLockerIcon(bool isNewLocker, Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX)
	{
		Sprite_NewLocker.gameObject.SetActive(isNewLocker);
	}
}
