using UnityEngine;
using Shared;

/// <summary>
/// One mission row: its title, description, icon, progress against the goal, reward, and the
/// cleared and rewarded marks.
/// </summary>
public class UIWrapContentCell_Achievement : MonoBehaviour
{
	public UILabel Label_Title;
	public UILabel Label_Desc;
	public UILabel Label_Progress;
	public UILabel Label_Reward;
	public UISprite Sprite_Icon;
	public GameObject Obj_Cleared;
	public GameObject Obj_Rewarded;

	public AchievementInfo cellInfo { get; private set; }

	public void SetCellInfoFromAchievementInfo(AchievementInfo info)
	{
		cellInfo = info;

		Label_Title.text = Localization.Get(info.title);
		// goalCount fills the {0} of the localized description.
		Label_Desc.text = string.Format(Localization.Get(info.description), info.goalCount);
		// Progress is capped at the goal, so 12 of 10 shows as 10/10.
		Label_Progress.text = string.Format("{0}/{1}", Mathf.Min(info.progressCount, info.goalCount), info.goalCount);
		Sprite_Icon.spriteName = info.iconName;

		ItemInfo item_info = Global_ItemTable.GetItemInfo(info.rewardItemIndex);
		// An unknown reward item leaves the name blank; for example, " X 5".
		Label_Reward.text = string.Format("{0} X {1}", item_info != null ? Localization.Get(item_info.item_name) : string.Empty, info.rewardItemQty);

		// The cleared mark shows only while the reward is unclaimed. Once the reward is claimed,
		// only the rewarded mark shows.
		Obj_Cleared.SetActive(info.isCleared && info.isRewarded == false);
		Obj_Rewarded.SetActive(info.isRewarded);
	}
}
