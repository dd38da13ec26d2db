using UnityEngine;
using Shared;

/// <summary>
/// The club buttons: the player picks a club kind (wood, iron, wedge, putter); the club in hand is the
/// base club of that kind, and the stance and the gauge follow it.
/// </summary>
public class InGameUI_ClubChanger : MonoBehaviour
{
	public static InGameUI_ClubChanger instance;

	public UILabel label_Club;
	Club m_selected;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public Club GetSelectedClub()
	{
		return m_selected;
	}

	/// <summary>Putting is for the green.</summary>
	public bool can_use_putter()
	{
		return Ground.IsInGreen(GameManager.shot_start_pos);
	}

	public static int GetClubGroup(eClubDetailType detail)
	{
		if (detail <= eClubDetailType.WOOD) return (int)eClubModelType.WOOD;
		if (detail <= eClubDetailType.IRON_SHORT) return (int)eClubModelType.IRON;
		if (detail <= eClubDetailType.WEDGE_LOB) return (int)eClubModelType.WEDGE;
		return (int)eClubModelType.PUTTER;
	}

	/// <summary>Takes the club of that detailed kind in hand ('isReplay': the club of a shot already played).</summary>
	public void SelectTool(byte clubNumber, bool isReplay)
	{
		eClubDetailType detail = (eClubDetailType)clubNumber;
		int group = GetClubGroup(detail);
		Global_BaseClubItemInfo info = null;
		foreach (Global_BaseClubItemInfo candidate in Global_BaseClubItemTable.GetAllInfos().Values)
			if (candidate.club_kind_cd == group && (info == null || candidate.item_index < info.item_index))
				info = candidate;
		m_selected = new Club { item_index = info.item_index, model_type = (eClubModelType)group, detail_type = detail, shot_vangle = group == (int)eClubModelType.WOOD ? 34f : group == (int)eClubModelType.IRON ? 40f : 50f, distance = info.driving_distance };
		GameManager.selected_club = m_selected;
		GameManager.selected_club_kind_detail = detail;
		GameManager.select_club_group = group;
		if (label_Club != null)
			label_Club.text = Localization.Get(Global_ItemTable.GetItemInfo(info.item_index).item_name);
		GameManager.GetInGameUI().ShotGauge.UpdateShotGaugeValue();
		GameManager.shotPredictor.SetLandingArea(0, false);
		GameManager.instance.SendMessage("SetCharStanceByClubModel", m_selected.model_type, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The club buttons (prefab events).</summary>
	public void OnBtn_Wood() { OnBtn_Club(eClubDetailType.DRIVER); }
	public void OnBtn_Iron() { OnBtn_Club(eClubDetailType.IRON_LONG); }
	public void OnBtn_Wedge() { OnBtn_Club(eClubDetailType.WEDGE_PITCHING); }
	public void OnBtn_Putter() { if (can_use_putter()) OnBtn_Club(eClubDetailType.PUTT_LONG); }

	void OnBtn_Club(eClubDetailType detail)
	{
		SoundManager.PlayEffectSound(eEffectSound.SELECT_CLUB_MENU);
		SelectTool((byte)detail, false);
		if (GameManager.shotPredictor != null && GameManager.shotPredictor.gameObject.activeSelf)
			GameManager.shotPredictor.SetLandingArea(0, true);
	}
}
