// Plain stand-in for the game's servers: the mailbox, the daily and weekly missions and the player's item lists, answered from the player's state.
using System;
using System.Collections.Generic;
using JALMETEC_PACKET;
using Shared;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>What each random box may hold: item index and quantity, one picked at random.</summary>
		static readonly Dictionary<int, int[][]> s_randomBoxes = new Dictionary<int, int[][]>
		{
			{ 500, new[] { new[] { 1, 300 }, new[] { 3, 2 } } },
			{ 501, new[] { new[] { 2, 5 }, new[] { 700001, 1 } } },
		};

		void HandleMail()
		{
			Handle<CS_MailList>("MAIL/GetMailList.aspx", r => new SC_MailList { packet_sequence = r.packet_sequence, server_time = DateTime.Now, mails = new List<MailInfo>(Player.mails) });
			Handle<CS_TakeMailOne>("MAIL/TakeMailOne.aspx", TakeMailOne);
			Handle<CS_TakeMailAll>("MAIL/TakeMailAll.aspx", TakeMailAll);
			Handle<CS_Test_Mail_Add>("MAIL/AddMailOne.aspx", AddMailOne);
			Handle<CS_GetUserItemList>("ITEM/GetUserItemList.aspx", r => new SC_GetUserItemList { packet_sequence = r.packet_sequence, items = Player.items.FindAll(x => NSUtils.GetItemTypeFromIndex(x.item_index) == (eGlobal_ItemType)r.itemType),
				club_skins = (eGlobal_ItemType)r.itemType == eGlobal_ItemType.CLUB_SKIN ? Player.clubSkins : new List<Global_ClubSkinItemInstance>() });
			Handle<CS_GameMissionInfoGet>("MISSION/GameMissionInfoGet.aspx", r => new SC_GameMissionInfoGet
			{
				packet_sequence = r.packet_sequence,
				serverTime = DateTime.Now,
				dailyRefresh = DateTime.Today.AddDays(1),
				weeklyRefresh = DateTime.Today.AddDays(((int)DayOfWeek.Monday - (int)DateTime.Today.DayOfWeek + 6) % 7 + 1),
				daily = Player.dailyMissions,
				weekly = Player.weeklyMissions,
			});
		}

		/// <summary>Removes the mail and grants what it holds; a random box grants one of its contents.</summary>
		SCPacket TakeMailOne(CS_TakeMailOne r)
		{
			MailInfo mail = Player.mails.Find(x => x.seqMailID == r.seqMailID);
			if (mail == null)
				return new SC_TakeMailOne { packet_sequence = r.packet_sequence, error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };
			Player.mails.Remove(mail);

			int index = mail.itemIndex, qty = mail.itemQty;
			int[][] contents;
			if (s_randomBoxes.TryGetValue(index, out contents))
			{
				int[] pick = contents[s_random.Next(contents.Length)];
				index = pick[0];
				qty = pick[1];
			}
			return new SC_TakeMailOne { packet_sequence = r.packet_sequence, mailItem = new MailItemInfo { mailType = mail.mailType, itemIndex = index, itemQty = qty, itemSeq = Credit(index, qty) } };
		}

		/// <summary>Takes every mail of the tab that holds money, buffs, enchant stones or clothes packs: one reward per mail.</summary>
		SCPacket TakeMailAll(CS_TakeMailAll r)
		{
			SC_TakeMailAll reply = new SC_TakeMailAll { packet_sequence = r.packet_sequence };
			foreach (MailInfo mail in Player.mails.FindAll(x => x.mailCategory == r.category))
			{
				switch (NSUtils.GetItemTypeFromIndex(mail.itemIndex))
				{
				case eGlobal_ItemType.GOLD:
				case eGlobal_ItemType.CASH:
				case eGlobal_ItemType.PLAY_TOKEN:
				case eGlobal_ItemType.BUFF:
				case eGlobal_ItemType.ENCHANT_STONE:
				case eGlobal_ItemType.CLOTHE_PACK:
					Player.mails.Remove(mail);
					reply.rewards.Add(new MailRewardInfo { seqMailID = mail.seqMailID, index = mail.itemIndex, qty = mail.itemQty, seq = Credit(mail.itemIndex, mail.itemQty) });
					break;
				}
			}
			return reply;
		}

		/// <summary>The test mail: its tab follows from the item (tees, pick tickets, else gifts).</summary>
		SCPacket AddMailOne(CS_Test_Mail_Add r)
		{
			eGlobal_ItemType type = NSUtils.GetItemTypeFromIndex(r.itemIndex);
			eMailCategory category = type == eGlobal_ItemType.PLAY_TOKEN ? eMailCategory.TEE : type == eGlobal_ItemType.CLOTHES_DRAW ? eMailCategory.PICK_TICKET : eMailCategory.GIFT;
			long seq = 1;
			foreach (MailInfo mail in Player.mails)
				seq = Math.Max(seq, mail.seqMailID + 1);
			Player.mails.Add(new MailInfo { seqMailID = seq, mailCategory = (byte)category, mailType = r.mailType, itemIndex = r.itemIndex, itemQty = r.itemQty, expireTime = r.expire.ToLocalTime(), postStringKey = "ALL_NAME_MAIL_TEST" });
			return new SC_Test_Mail_Add(r.packet_sequence);
		}

		/// <summary>Credits the player with the item: money to its balance (sequence 0), buffs, stones and packs to the stack of their index, anything else as a new item. Returns the item's sequence.</summary>
		long Credit(int itemIndex, int qty)
		{
			eGlobal_ItemType type = NSUtils.GetItemTypeFromIndex(itemIndex);
			switch (type)
			{
			case eGlobal_ItemType.GOLD: Player.gold += qty; return 0;
			case eGlobal_ItemType.CASH: Player.cash += (short)qty; return 0;
			case eGlobal_ItemType.PLAY_TOKEN: Player.teepeg += qty; return 0;
			}
			ItemInstance item = null;
			if (type == eGlobal_ItemType.BUFF || type == eGlobal_ItemType.ENCHANT_STONE || type == eGlobal_ItemType.CLOTHE_PACK)
				item = Player.items.Find(x => x.item_index == itemIndex);
			if (item == null)
			{
				item = new ItemInstance { item_index = itemIndex, item_seq = Player.nextItemSeq++ };
				Player.items.Add(item);
			}
			item.remain_count += qty;
			return item.item_seq;
		}
	}
}
