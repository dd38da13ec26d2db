using UnityEngine;
using Shared;

/// <summary>
/// The shot gauge. It rises to full in gauge_full_time and falls back; the first tap decides the power.
/// For a swing the second tap, timed against the impact (gauge_full_time after the power), decides the
/// timing: 0 is perfect, ±1 the edge of the nice-shot zone, beyond ±1 a mis-hit; with no second tap it
/// ends as a mis-hit. A putt ends at the first tap. Falling back to zero is a cancel.
/// </summary>
public class ShotGauge : MonoBehaviour
{
	public const float PERFECT_ZONE = 0.1f;
	public const float TIMING_WINDOW = 0.15f;
	public const float MIN_GAUGE = 0.01f;

	public UISprite gaugeBar;
	public float shot_time = 0.3f;
	public float timingValue;
	public bool isPerfectShot;

	ShotGauge_Type m_type;
	ShotGauge_State m_state = ShotGauge_State.Stop;
	float m_gauge;
	float m_time;
	bool m_active;

	public float gaugeValue
	{
		get { return m_gauge; }
		set { m_gauge = Mathf.Clamp01(value); }
	}

	public ShotGauge_State GetActiveState()
	{
		return m_state;
	}

	public bool IsInDecreasing()
	{
		return m_state == ShotGauge_State.Increasing && m_time > GameManager.gauge_full_time;
	}

	public void Init(ShotGauge_Type type)
	{
		m_type = type;
		m_state = ShotGauge_State.Stop;
		m_gauge = 0f;
	}

	public void Activate()
	{
		gameObject.SetActive(true);
		m_active = true;
		m_state = ShotGauge_State.Increasing;
		m_time = 0f;
		// The gauge starts at its least power; only a gauge that has risen and fallen back reads zero.
		m_gauge = MIN_GAUGE;
		timingValue = 0f;
		isPerfectShot = false;
		InGameUI_ShotGauge.Play_Gauge_Sound(eEffectSound.POWER_GAUGE_UP, 0f, true);
	}

	public void Deactivate()
	{
		m_active = false;
		InGameUI_ShotGauge.Pause_Gauge_Sound(eEffectSound.POWER_GAUGE_UP);
	}

	/// <summary>The player's tap: the power, then (for a swing) the timing.</summary>
	public void OnPress_Shot()
	{
		if (!m_active)
			return;
		if (m_state == ShotGauge_State.Increasing && m_gauge > 0f)
		{
			m_state = m_type == ShotGauge_Type.PUTT ? ShotGauge_State.End : ShotGauge_State.Decide_Power;
			m_time = 0f;
		}
		else if (m_state == ShotGauge_State.Decide_Power)
		{
			SetTiming((m_time - GameManager.gauge_full_time) / NiceShotWindow());
		}
	}

	void SetTiming(float timing)
	{
		timingValue = Mathf.Clamp(timing, -2f, 2f);
		isPerfectShot = Mathf.Abs(timingValue) <= PERFECT_ZONE;
		m_state = ShotGauge_State.End;
	}

	/// <summary>The club's nice-shot zone, in seconds either side of the impact.</summary>
	float NiceShotWindow()
	{
		float zone = TIMING_WINDOW * (1f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_NICE_SHOT_ZONE_LENGTH) * 0.01f);
		if (CheatWorld.is_cheat && CheatWorld.Get_Value(CheatWorld.Cheat_Type.NiceShot_Zone) >= 0f)
			zone = CheatWorld.Get_Value(CheatWorld.Cheat_Type.NiceShot_Zone);
		return zone;
	}

	void Update()
	{
		if (!m_active)
			return;
		m_time += Time.deltaTime;
		if (m_state == ShotGauge_State.Increasing)
		{
			float t = m_time / GameManager.gauge_full_time;
			m_gauge = t <= 1f ? Mathf.Max(MIN_GAUGE, t) : Mathf.Max(0f, 2f - t);
			if (m_gauge <= 0f && m_type == ShotGauge_Type.PUTT)
				m_state = ShotGauge_State.Stop;
		}
		else if (m_state == ShotGauge_State.Decide_Power && m_time > GameManager.gauge_full_time + NiceShotWindow() * 2f)
		{
			SetTiming(2f);
		}
		if (gaugeBar != null)
			gaugeBar.fillAmount = m_gauge;
	}

	/// <summary>The club's reach and the gauge's speed, from the base club, the bonuses and the cheat panel.</summary>
	public void UpdateShotGaugeValue()
	{
		Club club = GameManager.selected_club;
		if (club == null)
			return;
		Global_BaseClubItemInfo info = Global_BaseClubItemTable.GetGlobalBaseClubItemInfo(club.item_index);
		float distance = info.driving_distance * (1f + CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_INC_DISTANCE_METER) * 0.01f);
		float speed = info.power_gauge_speed * (1f - CommonDataCenter.GetBonusVars(eEnchantBonusType.GB_DEC_POWER_GAUGE_SPEED) * 0.01f);
		if (CheatWorld.is_cheat)
		{
			if (CheatWorld.Get_Value(CheatWorld.Cheat_Type.Distance) >= 0f)
				distance = CheatWorld.Get_Value(CheatWorld.Cheat_Type.Distance);
			if (CheatWorld.Get_Value(CheatWorld.Cheat_Type.Gauge_Speed) > 0f)
				speed = CheatWorld.Get_Value(CheatWorld.Cheat_Type.Gauge_Speed);
		}
		GameManager.shot_max_distance = distance;
		GameManager.instance.shot_max_distance_full = distance;
		GameManager.gauge_full_time = 1f / Mathf.Max(0.1f, speed);
	}
}
