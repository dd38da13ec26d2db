// Interim, issue 9: only what the stage map calls of src/Panel_MailBox.cs, which the build leaves out yet. Delete this file when Panel_MailBox.cs comes in.
using UnityEngine;

public class Panel_MailBox : MonoBehaviour
{
	public void ShowMailBox()
	{
		gameObject.SetActive(true);
	}
}
