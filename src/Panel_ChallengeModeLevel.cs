using UnityEngine;
using Shared;

/// <summary>
/// The level list of a challenge, opened from the stage map.
/// </summary>
public class Panel_ChallengeModeLevel : MonoBehaviour
{
	public UILabel Text_Title;
	public UISprite Sprite_Main;

	public void InitMain(ChallengeInfo challengeInfo)
	{
		Text_Title.text = Localization.Get(challengeInfo.name);
		Sprite_Main.spriteName = challengeInfo.mainImg;
	}
}
