/*
 * Drives the putting power gauge. While active, Update sweeps GaugeValue up and down over real
 * time, and the setter moves the fill bar, arrow and effects to match. Init resets the gauge and
 * places the recommended-power marker from the ball-to-cup distance. Activate starts the sweep,
 * and Deactivate freezes it, shows the percent and stops the sweep sound. playGaugeSoundState is
 * shared by Update and Deactivate: 0 means no sweep sound, 1 the rising one, 2 the falling one.
 * Start or Init must capture the arrow and effect positions before the setter writes them.
 */
using UnityEngine;

public class InGameUI_PuttGauge : MonoBehaviour {

	public UISprite Gauge_Bar;
    public GameObject Power_Arrow;
    public GameObject Recommending_Pos;
    public GameObject HoleCup_Pin;

    public UILabel Power_Percent;

    public Transform Putting_Gauge_Effect;
    public Transform Putting_Select_Effect;

    Vector3 Power_Arrow_Position;
    Vector3 Putting_Effect_Position;

    /// <summary>
    /// Arrow x above which a falling sweep cancels the shot.
    /// </summary>
    readonly float gauge_right_end = 245.0f;

    float _value;
	/// <summary>
	/// The setter clamps to 0–1 and maps the value to arrow x = 251 - 564 * value, so 0 gives 251,
	/// 0.5 gives -31 and 1 gives -313. Only x changes; y and z come from the positions cached in
	/// Start or Init.
	/// </summary>
	public float GaugeValue {
		get {
			return _value;
		}
		set {
			_value = Mathf.Clamp01(value);
            float arrow_x = 251.0f - 564.0f * _value;
            Gauge_Bar.fillAmount = _value;
            Power_Arrow_Position.x = arrow_x;
            Putting_Effect_Position.x = arrow_x;
            Power_Arrow.transform.localPosition = Power_Arrow_Position;
            Putting_Gauge_Effect.localPosition = Putting_Effect_Position;

            // The select effect follows the arrow only at quality level 2 or lower, the same
            // levels at which Deactivate shows it.
            if (CommonDataCenter.graphicQualityLevel <= 2)
            {
                Putting_Select_Effect.localPosition = Putting_Effect_Position;
            }
		}
	}

    bool isActivated;
    /// <summary>
    /// Measured in real time, so the sweep ignores Time.timeScale.
    /// </summary>
    float activatedTime;

    int playGaugeSoundState;

	void Start () {
        Power_Arrow_Position = Power_Arrow.gameObject.transform.localPosition;
        Putting_Effect_Position = Putting_Gauge_Effect.localPosition;
        GaugeValue = 0f;

        isActivated = false;
	}

    void Update()
    {
        if (isActivated)
        {
            float elapsedTime = Time.realtimeSinceStartup - activatedTime;
            // Elapsed time divided by the full-sweep time gives whole sweeps and a fraction; even
            // counts rise and odd counts fall. With a 1 s sweep, 2.3 s gives count 2 and value
            // 0.3, while 1.3 s gives count 1 and value 0.7.
            int zigzagCount = (int)(elapsedTime / GameManager.gauge_full_time);
            float reminder = (elapsedTime / GameManager.gauge_full_time) - zigzagCount;

            if (zigzagCount % 2 == 0) GaugeValue = reminder;
            else GaugeValue = 1f - reminder;

            #region --- Gauge Sound
            // The sound changes once per direction change. A rising sweep starts the rising sound
            // from state 0, or from state 2 after pausing the falling one.
            if (zigzagCount % 2 == 0)
            {
                if (playGaugeSoundState == 0)
                {
                    InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0f, false);
                    playGaugeSoundState = 1;
                }
                else if (playGaugeSoundState == 2)
                {
                    InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
                    InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0f, false);
                    playGaugeSoundState = 1;
                }
            }
            else
            {
                if (playGaugeSoundState == 1)
                {
                    InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
                    InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN, 0f, false);
                    playGaugeSoundState = 2;
                }

                // A falling sweep pushes x past 245 once the value drops below 6/564, about
                // 0.0106, so the shot cancels when the gauge nearly empties.
                if (Power_Arrow.transform.localPosition.x > gauge_right_end)
                {
                    Cancel_Shot();
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// Positions are read again from the transforms before the objects are hidden. The marker uses
    /// the distance ratio clamped to 0–1, so a ratio of 0.5 gives x = 251 - 282 + 10 = -21. The
    /// marker is hidden when the distance reaches the maximum.
    /// </summary>
    public void Init()
    {
        GaugeValue = 0f;
        isActivated = false;
        Power_Arrow_Position = Power_Arrow.gameObject.transform.localPosition;
        Power_Arrow.SetActive(false);

        Putting_Effect_Position = Putting_Gauge_Effect.localPosition;
        Putting_Gauge_Effect.gameObject.SetActive(false);
        Putting_Select_Effect.gameObject.SetActive(false);

        Power_Percent.text = "0%";

        float distClubHole = NSUtils.GetDistance2D(Ground.HOLECUP_POSITION, GameManager.shot_start_pos);
        float ratio = Mathf.Clamp01(distClubHole / GameManager.shot_max_distance);
        Vector3 pos = Recommending_Pos.transform.localPosition;
        float x = 251.0f - 564.0f * ratio + 10.0f;
        pos.x = x > 610f ? 610.0f : x;
        Recommending_Pos.transform.localPosition = pos;
        Recommending_Pos.gameObject.SetActive(distClubHole < GameManager.shot_max_distance);
    }

    public void Activate()
    {
        isActivated = true;
        // Recording the start time makes every sweep begin at 0 and rise.
        activatedTime = Time.realtimeSinceStartup;
        Power_Arrow.SetActive(true);

        Putting_Select_Effect.gameObject.SetActive(false);

        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
    }

    public void Deactivate()
    {
        isActivated = false;
        Putting_Gauge_Effect.gameObject.SetActive(false);
        // The percent is truncated, so 0.678 shows as "67%".
        Power_Percent.text = ((int)(GaugeValue * 100)).ToString() + "%";

        if (CommonDataCenter.graphicQualityLevel <= 2)
        {
            Putting_Select_Effect.gameObject.SetActive(true);
        }

        #region --- Gauge Sound
        // Pauses whichever sweep sound is playing and resets the state to 0, so the next rising
        // sweep starts its sound again.
        if (playGaugeSoundState == 1)
        {
            InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
            playGaugeSoundState = 0;
        }
        else if (playGaugeSoundState == 2)
        {
            InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_DOWN);
            playGaugeSoundState = 0;
        }
        #endregion

        SoundManager.PlayEffectSound(eEffectSound.SHOT_BUTTON_START);
    }
    
    #region --- Rotation Button Event
    /// <summary>
    /// The rotation buttons only forward press and release messages to GameManager.
    /// </summary>
    public void OnPress_Btn_RotateLeft()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_LEFT);
    }
    public void OnRelease_Btn_RotateLeft()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_LEFT);
    }
    public void OnPress_Btn_RotateRight()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_PRESS_BTN_ROTATE_RIGHT);
    }
    public void OnRelease_Btn_RotateRight()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_RELEASE_BTN_ROTATE_RIGHT);
    }
    #endregion

    #region --- Cancel_Shot
    /// <summary>
    /// After the cancel message, Init clears isActivated, which stops the sweep in Update, and
    /// returns the gauge to zero.
    /// </summary>
    void Cancel_Shot()
    {
        GameManager.SendMessageStatic(InGameMessage.ON_BTN_SHOT_CANCEL);
        Init();
    }
    #endregion
}
