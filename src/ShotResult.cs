/*
 * Shows where a shot landed as a sprite, with an optional localized info message, and plays
 * nice/perfect shot effects with sounds. Enabling the object resets everything to hidden; OnIntro
 * rearms the first-green message.
 */
using UnityEngine;

public class ShotResult : MonoBehaviour 
{
	public UISprite		sprite_ShotResult;
	public UISprite		sprite_InfoMessage;
	public UILabel		label_InfoMessage;
	
	//샷 연출 이펙트
	public GameObject niceShotEF; 
	public GameObject perfectShotEF; 
	
	/// <summary>
	/// Only the first green landing after OnIntro may show the info message.
	/// </summary>
	bool			isFirstGreen = true;

	/// <summary>
	/// Every enable starts hidden, so sprites and effects from an earlier shot do not carry over.
	/// </summary>
	void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		sprite_ShotResult.gameObject.SetActive(false);
		sprite_InfoMessage.gameObject.SetActive(false);
		niceShotEF.SetActive(false);
		perfectShotEF.SetActive(false);
	}

	public void OnIntro()
	{
		isFirstGreen = true;
	}

	public void ShowResult(Shared.eShotResultType result)
	{
		this.gameObject.SetActive(true);

		string spriteName = string.Empty;
		bool showInfo = true;

		switch(result)
		{
		case Shared.eShotResultType.FAIRWAY:
			spriteName = "fairway";
			break;
		case Shared.eShotResultType.ROUGH:
			spriteName = "rough";
			break;
		case Shared.eShotResultType.BUNKER:
			spriteName = "bunker";
			break;
		case Shared.eShotResultType.WATER_HAZARD:
			spriteName = "water_hazard";
			break;
		case Shared.eShotResultType.OB:
			spriteName = "ob";
			break;
		case Shared.eShotResultType.GREEN:
			// Green shows its message only on the first landing, and not even then in a stage-mode
			// putting mission.
			if (isFirstGreen)
			{
				if (CommonDataCenter.GameMode == Shared.eGameMode.StageModeGame && StageModeProcessor.IsPuttingMission())
				{
					showInfo = false;
				}
			}
			else
			{
				showInfo = false;
			}
			spriteName = "green";
			isFirstGreen = false;

			break;
		case Shared.eShotResultType.HOLE_IN:
			spriteName = "hole_in";
			showInfo = false;
			break;
		case Shared.eShotResultType.SUCCESS:
			spriteName = "success";
			showInfo = false;
			break;
		case Shared.eShotResultType.FAILED:
			spriteName = "failure";
			showInfo = false;
			break;
		}
		sprite_ShotResult.spriteName = spriteName;
		sprite_ShotResult.MakePixelPerfect();
		sprite_ShotResult.transform.localScale *= 1.5f;
		sprite_ShotResult.gameObject.SetActive(true);

		// When showInfo is false, the info sprite is not hidden here; it relies on the earlier
		// Init having hidden it.
		if (showInfo)
		{
			sprite_InfoMessage.gameObject.SetActive(true);
			// The key is built from the enum's integer value, e.g. 3 gives "SHOTRESULT_03".
			label_InfoMessage.text = Localization.Get(string.Format("SHOTRESULT_0{0}", (int)result));
		}
	}

	public void ShowShotEffect(Shared.eShotType type)
	{
		this.gameObject.SetActive(true);

		// Normal shots add nothing; effects turned on here stay active until Init runs again.
		switch(type)
		{
		case Shared.eShotType.NORMALSHOT:
			break;
		case Shared.eShotType.NICESHOT:
			SoundManager.PlayEffectSound(eEffectSound.NICE_SHOT, 0f);
			niceShotEF.SetActive(true);
			break;
		case Shared.eShotType.PERFECTSHOT:
			perfectShotEF.SetActive(true);
			SoundManager.PlayEffectSound(eEffectSound.PERFECT_SHOT, 0f);
			break;
		}
	}
}
