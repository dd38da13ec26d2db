// Interim, issue 12: only what SceneChanger calls of src/InGameUI_StageResult.cs, which the build leaves out yet. Delete this file when InGameUI_StageResult.cs comes in.
using UnityEngine;

public class InGameUI_StageResult : MonoBehaviour
{
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
