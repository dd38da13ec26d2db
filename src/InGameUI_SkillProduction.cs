/*
 * Plays a banner that announces a skill. StartProduction resolves the icon, name and level, and
 * ProductionSetting slides the banner in from x -1000 to -1 while fading it in and turns on a
 * blocking object. Update then moves one phase each second: at Out it slides the banner to 999
 * while fading it out, and at End it hides the blocker and deactivates the object. A full run
 * takes about three seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class InGameUI_SkillProduction : MonoBehaviour 
{
	public enum eSkillProduction
	{
		In = 0,
		Stay,
		Out,

		/// <summary>
		/// End is the idle state; in it, Update only makes sure the blocker is off.
		/// </summary>
		End
	}

	public UISprite	sprite_SkillIcon;
    public UILabel label_SkillName;
	public TweenPosition tweenPosition;
	public TweenAlpha tweenAlpha;
	public GameObject blockObj;

	float fDelta;

	/// <summary>
	/// These are the start, resting and exit x positions of the banner tween.
	/// </summary>
	readonly float[] productionPosition = { -1000f, -1f, 999f };

	/// <summary>
	/// The component starts idle, so nothing plays until ProductionSetting sets In.
	/// </summary>
	eSkillProduction skillProduction = eSkillProduction.End;

	void Start () 
	{
		tweenPosition.enabled = false;
		tweenAlpha.enabled = false;
	}

	void OnDisable()
	{
		blockObj.SetActive(false);
	}

	void Update()
	{
		if (skillProduction == eSkillProduction.End)
		{
			if (blockObj.activeSelf)
			{
				blockObj.SetActive(false);
			}

			return;
		}

		fDelta += Time.deltaTime;

		// Starting at In at time 0, the phase turns to Stay at 1 s, to Out at 2 s and to End at 3
		// s; Stay starts no tween.
		if (fDelta >= 1f)
		{
			fDelta = 0f;
			skillProduction += 1;

			if (skillProduction == eSkillProduction.Out)
			{
				tweenPosition.from.x = productionPosition[1];
				tweenPosition.to.x = productionPosition[2];
				tweenPosition.ResetToBeginning();
				tweenPosition.enabled = true;
				tweenPosition.PlayForward();
				
				tweenAlpha.from = 1;
				tweenAlpha.to = 0;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
				tweenAlpha.PlayForward();
			}
			else if (skillProduction == eSkillProduction.End)
			{
				blockObj.SetActive(false);

				// Turning the object off stops Update, so it has to be activated again before the
				// next banner plays.
				gameObject.SetActive(false);

			}
		}
	}

	public void StartProduction(int skillIndex = 0, int skillLevel = 0)
	{

		string sprName = string.Empty;
		string sprText = string.Empty;

		int spriteLevel = 1;

		Global_SkillInfo skillInfo = null;

		// Index 0 uses the changer's current selection, 507 uses a fixed icon and name key at
		// level 1, and any other index takes the table's first level entry.
		if (skillIndex == 0)
		{
			if (InGameUI_SkillChanger.instance)
			{
				if (InGameUI_SkillChanger.instance.m_selected_skill != null)
				{
					skillInfo = InGameUI_SkillChanger.instance.m_selected_skill;
				}
			}
		}
		else if( skillIndex == 507 )
		{
			sprName = "skill_10";
			sprText = "ALL_NAME_SKILL_BOOM_SHOT";
			spriteLevel = 1;
		}
		else
		{
			List<Shared.Global_SkillInfo> sinInfos = Shared.Global_SkillTable.GetInfo(skillIndex);
			skillInfo = sinInfos[0];
		}

		if (skillInfo != null)
		{
			sprName = skillInfo.skill_icon;
			sprText = skillInfo.skill_name;

			// A skillLevel of 0 falls back to the skill info's own level; e.g. a level-2 info with
			// no level passed reads "Lv.2".
			if (skillLevel == 0)
			{
				spriteLevel = skillInfo.skill_lv;
			}
			else
			{
				spriteLevel = skillLevel;
			}
		}

		ProductionSetting(sprName, sprText, spriteLevel);
	}
		

	void ProductionSetting(string skillIcon, string skillName, int skillLevel)
	{
		blockObj.SetActive(true);
		skillProduction = eSkillProduction.In;

		tweenPosition.from.x = productionPosition[0];
		tweenPosition.to.x = productionPosition[1];
		tweenPosition.ResetToBeginning();
		tweenPosition.enabled = true;
		tweenPosition.PlayForward();
		
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();

		sprite_SkillIcon.spriteName = skillIcon;
		label_SkillName.text = string.Format("{0} Lv.{1}", Localization.Get(skillName), skillLevel);
	}
}
