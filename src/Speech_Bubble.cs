/*
 * Chat bubble driven by a state machine in Update. Either Init overload sets the contents, shrinks
 * the bubble to 0.1 scale and sets state 1. Speech_Animation then pops it up; state 2 holds it for
 * floting_time; state 3 fades every widget. The bubble then restores full alpha and deactivates
 * itself. One overload shows tab-separated emoticon sprite names, the other a win streak.
 */
using UnityEngine;

public class Speech_Bubble : MonoBehaviour {


	public UISprite background;
	public UISprite[] Emoticon;
	public UILabel Text_WinCtn;


	/// <summary>
	/// Built lazily by whichever Init runs first; holds the four widgets that fade together.
	/// </summary>
	private UIWidget[] Widget_Array;

	/// <summary>
	/// 0 idle, 1 pop animation, 2 hold, 3 fade out.
	/// </summary>
	private byte state = 0;
	private byte ani_state = 0;
	private float time = 0f;
	private float floting_time = 2f;

	private Vector3 Emoticon1_pos = new Vector3(-1f, -4f, 0f);

	/*******************************************************************************************/


	void Update () 
	{
		switch(state)
		{
			case 1:
				Speech_Animation();
			break;

			case 2:
				time += Time.deltaTime;
				if(time > floting_time)
				{
					state = 3;
					time = 0;
				}
			break;

			case 3:
				// Alpha falls by about 1 per second; it is set back to 1 before deactivating, so
				// the next show starts opaque.
				if(background.alpha < 0)
				{
					for (int i = 0; i < Widget_Array.Length; i++)
						Widget_Array[i].alpha = 1f;

					state = 0;
					this.gameObject.SetActive(false);
				}
				else
				{
					for (int i = 0; i < Widget_Array.Length; i++)
						Widget_Array[i].alpha -= Time.deltaTime;
				}
			break;
		}
	}

	/*******************************************************************************************/

	public void Init(string message)
	{
		if(Widget_Array == null)
		{
			Widget_Array = new UIWidget[]{background, Emoticon[0], Emoticon[1], Text_WinCtn};
		}

		for (int i = 0; i < Widget_Array.Length; i++)
			Widget_Array[i].alpha = 1f;

		// The message must contain a tab; field 0 is an optional first emoticon and field 1 a
		// second one.
		string[] message_array = message.Split('\t');

		// A first field containing "play_icon" picks the alternate bubble background.
		if(message_array[0].Contains("play_icon"))
		{
			background.spriteName = "icon_chat_box4";
		}
		else
		{
			background.spriteName = "icon_chat_box3";
		}
		background.MakePixelPerfect();

		// With two emoticons, the first is right-pivoted at Emoticon1_pos beside the second; with
		// only one, it is centered at (0, -4).
		if(message_array[1] != string.Empty)
		{
			if(message_array[0] != string.Empty)
			{
				Emoticon[0].spriteName = message_array[0];
				Emoticon[0].pivot = UIWidget.Pivot.Right;
				Emoticon[0].MakePixelPerfect();
				Emoticon[0].transform.localPosition = Emoticon1_pos;

				// The name after its first 8 characters must be numeric, or the conversion throws;
				// values above 6 are scaled down to 0.9.
				if(System.Convert.ToInt16(message_array[0].Remove(0, 8)) > 6)
					Emoticon[0].transform.localScale *= 0.9f;

				Emoticon[0].gameObject.SetActive(true);
			}
			else
			{
				Emoticon[0].gameObject.SetActive(false);
			}

			Emoticon[1].spriteName = message_array[1];
			Emoticon[1].MakePixelPerfect();

			if(System.Convert.ToInt16(message_array[1].Remove(0, 8)) > 6)
				Emoticon[1].transform.localScale *= 0.9f;

			Emoticon[1].gameObject.SetActive(true);
		}
		else
		{
			if(message_array[0] != string.Empty)
			{
				Emoticon[0].spriteName = message_array[0];
				Emoticon[0].pivot = UIWidget.Pivot.Center;
				Emoticon[0].MakePixelPerfect();
				Emoticon[0].transform.localPosition = new Vector3(0f, -4f, 0f);
				Emoticon[0].gameObject.SetActive(true);
			}
			else
			{
				Emoticon[0].gameObject.SetActive(false);
			}

			Emoticon[1].gameObject.SetActive(false);
		}

		Emoticon[0].enabled = true;
		Emoticon[1].enabled = true;

		if(Text_WinCtn != null)
		{
			Text_WinCtn.text = string.Empty;
		}

		state = 1;
		time = 0f;
		
		// Starting at 0.1 scale gives the pop animation room to grow.
		this.gameObject.transform.localScale = Vector3.one * 0.1f;
		this.gameObject.SetActive(true);
	}

	public void Init(int WinCtn)
	{
		// Streaks under 3 are ignored; emoticons are disabled, not deactivated, and the message
		// overload enables them again.
		if(WinCtn < 3) return;

		if(Widget_Array == null)
		{
			Widget_Array = new UIWidget[]{background, Emoticon[0], Emoticon[1], Text_WinCtn};
		}

		if(Text_WinCtn != null)
		{
			Text_WinCtn.text = string.Format("{0}연승중", WinCtn);
		}

		Emoticon[0].enabled = false;
		Emoticon[1].enabled = false;

		state = 1;
		time = 0f;
		
		this.gameObject.transform.localScale = Vector3.one * 0.1f;
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Step 0 advances on the next frame, step 1 grows toward 1.5 until x exceeds 1.3, step 2
	/// shrinks toward 0.8 until x is below 1, and step 3 snaps to 1 and hands over to the hold
	/// state.
	/// </summary>
	public void Speech_Animation()
	{
		switch(ani_state)
		{
			case 0: 
				ani_state = 1; 
			break;

			case 1: 
				this.gameObject.transform.localScale = Vector3.Slerp(this.gameObject.transform.localScale, Vector3.one * 1.5f, Time.deltaTime * 10f);

				if(this.gameObject.transform.localScale.x > 1.3f)
				{
					ani_state = 2;
				}
			break;

			case 2: 
				this.gameObject.transform.localScale = Vector3.Slerp(this.gameObject.transform.localScale, Vector3.one * 0.8f, Time.deltaTime * 5f);

				if(this.gameObject.transform.localScale.x < 1)
				{
					ani_state = 3;
				}
			break;

			case 3: 
				this.gameObject.transform.localScale = Vector3.one;
				ani_state = 0; 
				state = 2;
				break;
		}
	}
}
