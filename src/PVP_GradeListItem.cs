/*
 * Fills one row of the grade list from the sprite names and texts the caller supplies. A
 * rewardIndex of 0 hides the reward icon, a rewardQty of 0 hides the quantity label, and the clear
 * mark shows only for cleared grades.
 */
using Shared;
using UnityEngine;

public class PVP_GradeListItem : MonoBehaviour
{
	public UISprite sprite_Grade;

	public UISprite sprite_GradeLevel;

	public UISprite sprite_RewardIcon;

	public UILabel text_GradeName;

	public UILabel text_Desc;

	public UILabel text_RewardQty;

	public GameObject clearObj;

	private void Start()
	{
	}

	public void SetData(string spriteName, string levelName, string gradeName, string desc, int rewardIndex, int rewardQty, bool clear)
	{
		sprite_Grade.spriteName = spriteName;
		sprite_GradeLevel.spriteName = levelName;
		if (rewardIndex != 0)
		{
			sprite_RewardIcon.gameObject.SetActive(true);
			sprite_RewardIcon.spriteName = NSUtils.GetSpriteName_TypeIconBig(rewardIndex);
		}
		else
		{
			sprite_RewardIcon.gameObject.SetActive(false);
		}
		text_GradeName.text = gradeName;
		text_Desc.text = desc;
		if (rewardQty != 0)
		{
			text_RewardQty.gameObject.SetActive(true);
			// 1500 is shown as "X 1,500", using the current culture's group separator.
			text_RewardQty.text = string.Format("X {0:n0}", rewardQty);
		}
		else
		{
			text_RewardQty.gameObject.SetActive(false);
		}
		if (clear)
		{
			clearObj.gameObject.SetActive(true);
		}
		else
		{
			clearObj.gameObject.SetActive(false);
		}
	}
}
