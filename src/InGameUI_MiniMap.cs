/*
 * A slide-out panel that wraps a MiniMap, keeps a static reference to itself, and toggles its open
 * button.
 */
using UnityEngine;

public class InGameUI_MiniMap : Animation_InGamePopup {

	public static InGameUI_MiniMap instance;

	public MiniMap miniMap;

	public GameObject Btn_Open;

	void Awake()
	{
		instance = this;
		Set_Position (true);
	}

	void Destory()
	{
		instance = null;
	}

	public void OnBtn_Open()
	{
		if (is_going_out)
		{
            SoundManager.PlayEffectSound(eEffectSound.HIDE_EXTEND_MENU);
		}
		else
		{
			SoundManager.PlayEffectSound(eEffectSound.SHOW_EXTEND_MENU);
		}

		OnBtn_Move (null);
	}

	/// <summary>
	/// Runs the MiniMap's init, coordinate and image steps in this order.
	/// </summary>
	public void Set_MinimapImg()
	{
		miniMap.InitMinimapImg ();
		miniMap.SetCoordinate ();
		miniMap.SetMinimapImg ();
	}

	public void Set_Btn_Open_Active(bool is_active)
	{
		Btn_Open.SetActive (is_active);
	}
	
}
