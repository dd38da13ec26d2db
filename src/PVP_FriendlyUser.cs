/*
 * Shows one room member's card. Init fills the name, the level, grade icons derived from prize
 * money, one label per stat, and a status sprite and colour-tagged status text chosen by the
 * status type. SetReady and SetMaster later switch only the status parts. The master and guest-in
 * effects are hidden whenever the card is disabled.
 */
using Shared;
using UnityEngine;

public class PVP_FriendlyUser : MonoBehaviour
{
	public UISprite sprite_IsMe;

	public UISprite sprite_Grade;

	public UISprite Sprite_GradeLevel;

	public UISprite sprite_Info;

	public UILabel text_Info;

	public UILabel text_Level;

	public UILabel text_NickName;

	public UILabel text_Prize;

	public GameObject closeObj;

	public UILabel[] text_Values;

	public GameObject masterBox_EF;

	public GameObject guestIn_Ef;

	/// <summary>
	/// Indexed directly by the RoomStatusTextType value in Init, and by the fixed indexes 0 to 2 in
	/// SetMaster and SetReady.
	/// </summary>
	private readonly string[] roomStatusImageNames = new string[]
	{
		"bt_15",
		"bt_02",
		"bt_03",
		"bt_02"
	};

	private void Awake()
	{
	}

	private void OnDisable()
	{
		masterBox_EF.SetActive(false);
		guestIn_Ef.SetActive(false);
	}

	private void Update()
	{
	}

	public void Init(bool isMe, string name, int level, ePVPRank rank, int prize, int[] stats, RoomStatusTextType type)
	{
		if (isMe)
		{
			sprite_IsMe.gameObject.SetActive(true);
		}
		else
		{
			sprite_IsMe.gameObject.SetActive(false);
		}
		text_NickName.text = name;
		text_Level.text = string.Format("Level.{0}", level);
		GradeRangeItem gradeByPrizeMoney = BattleGradeRange.GetGradeByPrizeMoney(prize);
		if (gradeByPrizeMoney != null)
		{
			// The grade code is scaled down by ten, truncated, then made zero-based: a code of 25
			// gives 2.5, then 2, so icon index 1.
			int num = (int)((float)gradeByPrizeMoney.gradeCode * 0.1f) - 1;
			int gradeLevel = gradeByPrizeMoney.gradeLevel;
			sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[num];
			Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[gradeLevel];
		}
		text_Prize.text = string.Format("{0:n0}", prize);
		// stats must hold at least as many entries as there are value labels.
		for (int i = 0; i < text_Values.Length; i++)
		{
			text_Values[i].text = string.Format("{0}", stats[i]);
		}
		sprite_Info.spriteName = roomStatusImageNames[(int)type];
		if (type == RoomStatusTextType.MASTER)
		{
			masterBox_EF.SetActive(true);
			text_Info.text = string.Format("[FFFF00]{0}", type);
		}
		else
		{
			masterBox_EF.SetActive(false);
			text_Info.text = string.Format("[FFFFFF]{0}", type);
		}
	}

	public void SetReady(bool isReady)
	{
		if (isReady)
		{
			// Turning an already active effect off first makes it go through enabling again, so
			// its enable-time behaviour replays on each ready.
			if (guestIn_Ef.activeSelf)
			{
				guestIn_Ef.SetActive(false);
			}
			guestIn_Ef.SetActive(true);
			sprite_Info.spriteName = roomStatusImageNames[2];
			text_Info.text = string.Format("[FFFFFF]{0}", RoomStatusTextType.READY);
		}
		else
		{
			guestIn_Ef.SetActive(false);
			sprite_Info.spriteName = roomStatusImageNames[1];
			text_Info.text = string.Format("[FFFFFF]{0}", RoomStatusTextType.WAITING);
		}
	}

	public void SetMaster()
	{
		sprite_Info.spriteName = roomStatusImageNames[0];
		text_Info.text = string.Format("[FFFF00]{0}", RoomStatusTextType.MASTER);
		masterBox_EF.SetActive(true);
	}
}
