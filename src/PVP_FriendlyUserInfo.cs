/*
 * Shows a room member's panel and sends that panel's chat and kick requests. Init picks the
 * background by ownership, fills name, level and grade from prize money, and shows the win count
 * only from one win up. By match state it then shows either the grade text, or the status sprite
 * with chat input on the player's own panel. Submitted chat is built as nickname, '>' and text.
 * The part after the first '>' is filtered and sent through the PVPConnector singleton with a chat
 * prefix. The slot stored by Init is what a kick request sends.
 */
using System;
using System.Text;
using JALMETEC_PACKET;
using Shared;
using UnityEngine;

public class PVP_FriendlyUserInfo : MonoBehaviour
{
	private int slotNumber;

	public GameObject winInfoObj;

	public GameObject closeObj;

	public UISprite sprite_InfoBG;

	public UISprite sprite_Grade;

	public UISprite Sprite_GradeLevel;

	public UISprite sprite_Info;

	public UILabel text_Info;

	public UILabel text_Level;

	public UILabel text_NickName;

	public UILabel text_GradeInfo;

	public UILabel text_WinCount;

	public UIInput chattingInput;

	public GameObject masterBox_EF;

	/// <summary>
	/// Shared by OnClick_Submit and SendChattingFromInput; each clears it before building.
	/// </summary>
	private StringBuilder sb = new StringBuilder();

	private readonly string[] roomStatusImageNames = new string[]
	{
		"bt_15",
		"bt_02",
		"bt_03",
		"bt_02"
	};

	public bool isLoaded;

	private void Awake()
	{
	}

	private void OnDisable()
	{
		if (masterBox_EF != null)
		{
			masterBox_EF.SetActive(false);
		}
	}

	private void Update()
	{
	}

	public void Init(eFriendlyMatchState matchState, int slot, bool isMe, string name, int level, int prize, int winCount, RoomStatusTextType type)
	{
		if (isMe)
		{
			sprite_InfoBG.spriteName = "fm_24";
		}
		else
		{
			sprite_InfoBG.spriteName = "box_07";
		}
		slotNumber = slot;
		text_NickName.text = name;
		text_Level.text = string.Format("Level.{0}", level);
		GradeRangeItem gradeByPrizeMoney = BattleGradeRange.GetGradeByPrizeMoney(prize);
		if (gradeByPrizeMoney != null)
		{
			// Same truncating conversion as on the card view: gradeCode 25 gives 2.5, truncated to
			// 2, minus one, so index 1.
			int num = (int)((float)gradeByPrizeMoney.gradeCode * 0.1f) - 1;
			int gradeLevel = gradeByPrizeMoney.gradeLevel;
			sprite_Grade.spriteName = CommonDataCenter.gradeIconNames[num];
			Sprite_GradeLevel.spriteName = CommonDataCenter.gradeLevelNames[gradeLevel];
			text_GradeInfo.text = string.Format("{0} {1}", Localization.Get(gradeByPrizeMoney.gradeName), gradeLevel);
		}
		if (winCount >= 1)
		{
			winInfoObj.SetActive(true);
			text_WinCount.text = winCount.ToString();
		}
		else
		{
			winInfoObj.SetActive(false);
		}
		// The close object always starts hidden here; SetCloseObject is the only other place that
		// changes it.
		closeObj.SetActive(false);
		// In these two states the panel shows grade text only; in every other state it shows the
		// room status instead.
		if (matchState == eFriendlyMatchState.MatchInfo || matchState == eFriendlyMatchState.WithChallengers)
		{
			text_GradeInfo.gameObject.SetActive(true);
			sprite_Info.gameObject.SetActive(false);
			chattingInput.gameObject.SetActive(false);
		}
		else
		{
			text_GradeInfo.gameObject.SetActive(false);
			if (isMe)
			{
				chattingInput.gameObject.SetActive(true);
			}
			else
			{
				chattingInput.gameObject.SetActive(false);
			}
			sprite_Info.gameObject.SetActive(true);
			sprite_Info.spriteName = roomStatusImageNames[(int)type];
			if (type == RoomStatusTextType.MASTER)
			{
				if (masterBox_EF != null)
				{
					masterBox_EF.SetActive(true);
				}
				text_Info.text = string.Format("[FFFF00]{0}", type);
			}
			else
			{
				if (masterBox_EF != null)
				{
					masterBox_EF.SetActive(false);
				}
				text_Info.text = string.Format("[FFFFFF]{0}", type);
			}
		}
	}

	public void SetReady(bool isReady)
	{
		if (isReady)
		{
			sprite_Info.spriteName = roomStatusImageNames[2];
			text_Info.text = string.Format("[FFFFFF]{0}", RoomStatusTextType.READY);
		}
		else
		{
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

	public void SetCloseObject(bool isEnable)
	{
		closeObj.gameObject.SetActive(isEnable);
	}

	private void SendChattingFromInput(string message = null)
	{
		if (message != string.Empty)
		{
			// Splits at the first '>' into at most two parts, so for "Ace > hi" array[1] is " hi",
			// leading space included, and any later '>' stays in the text.
			string[] array = message.Split(new char[]
			{
				'>'
			}, 2);
			string filteredString = ProhibitChatWordTable.GetFilteredString(array[1]);
			// Clearing here does not touch the message, because OnClick_Submit's ToString already
			// produced a separate string before this call.
			sb.Length = 0;
			sb.AppendFormat("[CHAT]\t{0}", filteredString);
			PVPConnector.Instance.SendChat(sb.ToString());
		}
	}

	public void OnSubmit()
	{
		OnClick_Submit();
	}

	public void OnSubmit_ChatInput()
	{
		OnClick_Submit();
	}

	public void OnClick_Submit()
	{
		string value = chattingInput.value;
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		if (!string.IsNullOrEmpty(value))
		{
			sb.Length = 0;
			sb.AppendFormat("{0} > {1}", CommonDataCenter.m_userInfo.gameNick, value);
			SendChattingFromInput(sb.ToString());
		}
		// The input is emptied even when nothing was sent.
		chattingInput.value = string.Empty;
	}

	public void OnClick_Kick()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON, 0f);
		// slotNumber comes from the last Init.
		PVPConnector.Instance.SendKickUser(slotNumber);
	}
}
