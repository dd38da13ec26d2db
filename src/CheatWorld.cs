/*
 * Debug panel that edits one static float per Cheat_Type through the labels array. OK parses the
 * labels into values and turns is_cheat on; Reset clears them. Other code reads the values through
 * Get_Value.
 */
using UnityEngine;

public class CheatWorld : MonoBehaviour 
{
	public UILabel[]		labels;

	public enum Cheat_Type
	{
		Distance, Landing_Area, NiceShot_Zone, Gauge_Speed, Panelty_Down,

		Putting_Guide, Auto_Putting,

		MAX,
	}

	/// <summary>
	/// Static, so every panel and every caller of Get_Value share one array; -1 marks an entry as
	/// unset, though entries start at 0 until Reset or OK writes them.
	/// </summary>
	public static float[]		values = new float[(int)Cheat_Type.MAX];
	public static bool			is_cheat = false;

	public void Activate() {
		this.gameObject.SetActive (true);
	}

	public static float Get_Value(Cheat_Type t) {
		return values[(int)t];
	}

	public void OnBtn_Cancel() {
		this.gameObject.SetActive (false);
	}

	public void OnBtn_Reset() {
		// labels must have at least MAX entries, since the same index addresses both arrays.
		for (int i=0 ; i<values.Length ; i++) {
			labels[i].text = "-";
			values[i] = -1.0f;
		}
		is_cheat = false;
	}

	public void OnBtn_OK() {
		for (int i=0 ; i<values.Length ; i++) {
			// A "-" means unset; at the first entry that does not parse, a popup names its 1-based
			// position and the method returns, with earlier entries already written and is_cheat
			// unchanged.
			if (labels[i].text.Equals("-"))
				values[i] = -1.0f;
			else if (!float.TryParse (labels[i].text, out values[i])) {
				PopupManager.ViewPopup1(string.Format("{0}번째 값이 이상합니다.", i+1), null, PopupColorType.Blue, false);
				return;
			}
		}

		is_cheat = true;
		// After commit, the shot gauge and landing area are refreshed so the new values apply at
		// once.
		GameManager.GetInGameUI ().ShotGauge.UpdateShotGaugeValue ();
		GameManager.instance.ShotPredictor.SetLandingArea (0, false);

		this.gameObject.SetActive (false);
	}

}
