// Interim, issue 13: only what SceneChanger calls of src/PVP_MainGlobal.cs, which the build leaves out yet. Delete this file when PVP_MainGlobal.cs comes in.
using UnityEngine;

public class PVP_MainGlobal : MonoBehaviour
{
	public static PVP_MainGlobal instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void OnClick_Back()
	{
		SceneChanger.instance.LoadBeforeScene();
	}
}
