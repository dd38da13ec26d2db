// Interim, issue 7: only what the stage screens call of src/CommonTopMenuGlobal.cs, which the build leaves out yet. Delete this file when CommonTopMenuGlobal.cs comes in.
using UnityEngine;

public class CommonTopMenuGlobal : MonoBehaviour
{
	public static CommonTopMenuGlobal instance = null;

	public int Gold;
	public int TeePeg;
	public int Gem;

	void Awake()
	{
		instance = this;
	}

	public static void UpdateTopMenu()
	{
		if (instance == null) return;

		instance.Gold = CommonDataCenter.GetGOLD();
		instance.TeePeg = CommonDataCenter.GetTEEPEG();
		instance.Gem = CommonDataCenter.GetCASH();
	}
}
