// Interim, issue 11: only what SceneChanger calls of src/Panel_SelectStep.cs, which the build leaves out yet. Delete this file when Panel_SelectStep.cs comes in.
using UnityEngine;

public class Panel_SelectStep : MonoBehaviour
{
	public void OnBtn_Close()
	{
		gameObject.SetActive(false);
	}
}
