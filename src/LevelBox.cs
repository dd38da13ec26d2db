using UnityEngine;

/// <summary>
/// The player's nickname, level, experience bar and grade marks.
/// </summary>
public class LevelBox : MonoBehaviour
{
	public UILabel Label_NickName;
	public UILabel Label_Level;
	public UISlider Slider_Exp;
	public UISprite Sprite_Grade;
	public UISprite Sprite_GradeLevel;

	/// <summary>grade is { grade index, level within the grade } as NSUtils.GetGrade gives it.</summary>
	public void SetLevelBox(string nickName, int level, int exp, int[] grade)
	{
		Label_NickName.text = nickName;
		Label_Level.text = string.Format("Lv.{0}", level);
		int prevExp = Shared.UserInfo.GetPrevLevelExpByExp(exp);
		int nextExp = Shared.UserInfo.GetNextLevelExpByExp(exp);
		Slider_Exp.value = nextExp > prevExp ? (float)(exp - prevExp) / (nextExp - prevExp) : 1f;
		Sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[grade[0]];
		Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[grade[1]];
	}
}
