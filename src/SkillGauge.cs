using UnityEngine;

public class SkillGauge : MonoBehaviour 
{
	public UISprite		GaugeBar;

	//게이지의 값이 꽉찾음을 표현하기 위한 이펙트. 게이지가 꽉차면 활성화된다.
	public GameObject	Effects;

	void Update () 
	{
		GaugeBar.fillAmount = (float) GameManager.skill_gauge_value / (float) Shared.constants.SKILL_GAUGE_MAX_AMOUNT;

		// The full-gauge effect is toggled only when its state changes, not every frame.
		bool active = GameManager.skill_gauge_value >= Shared.constants.SKILL_GAUGE_MAX_AMOUNT;
		if(Effects.activeSelf != active)
			Effects.SetActive(active);
	}
}
