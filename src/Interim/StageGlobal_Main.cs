// Interim, issue 11: only what the mailbox calls of src/StageGlobal_Main.cs, which the build leaves out yet. Delete this file when StageGlobal_Main.cs comes in.
using UnityEngine;

public class StageGlobal_Main : MonoBehaviour
{
	public UISprite Sprite_NewLocker;

	public void ShowNewLockerIcon(bool isNewLocker, Shared.eGlobal_ItemType itemType = Shared.eGlobal_ItemType.MAX)
	{
		Sprite_NewLocker.gameObject.SetActive(isNewLocker);
	}
}
