// Plain stand-in for the game's servers: the friends pages (Facebook friends, friends list and the friendly room's friend rows, search, recommendation) and the club-skin pages (obtain, buy, equip), from the player's state.
using System;
using System.Collections.Generic;
using System.Linq;
using JALMETEC_PACKET;
using Shared;

namespace GameServer
{
	public partial class Server
	{
		void HandleFriendsAndSkins()
		{
			Handle<CS_GetSocialFriendInfo>("SOCIAL/GetSocialFriendInfo.aspx", GetSocialFriendInfo);
			Handle<CS_GetFriendInfoList>("SOCIAL/GetFriendInfoList.aspx", r => new SC_GetFriendInfoList { friendInfoList = Friends().Select(PvpService.FriendInfoOf).ToList() });
			Handle<CS_SocialGetInfo>("SOCIAL/GetInfo.aspx", r => new SC_SocialGetInfo { m_acceptedFriendList = Friends(), to_reward_count = Player.recommendedNick == string.Empty ? 0 : 1, from_reward_count = Player.recommendedByCount });
			Handle<CS_SocialDeleteFriend>("SOCIAL/DeleteFriend.aspx", DeleteFriend);
			Handle<CS_SocialFindUser>("SOCIAL/FindUser.aspx", FindUser);
			Handle<CS_SocialRecommendUser>("SOCIAL/RecommendUser.aspx", RecommendUser);
			Handle<CS_ObtainClubSkinItem>("ITEM/ObtainClubSkinItem.aspx", ObtainClubSkin);
			Handle<CS_BuyClubSkinItem>("ITEM/BuyClubSkinItem.aspx", BuyClubSkin);
			Handle<CS_PutOnClubSkinItem>("ITEM/PutOnClubSkinItem.aspx", PutOnClubSkin);
		}

		SocialUser FindSocialUser(Predicate<SocialUser> match)
		{
			return Player.users.Find(match);
		}

		List<FriendInfoAccepted> Friends()
		{
			List<FriendInfoAccepted> list = new List<FriendInfoAccepted>();
			foreach (string nick in Player.friends)
				list.Add(FindSocialUser(u => u.nickName == nick).ToFriendInfo());
			return list;
		}

		/// <summary>The players linked to the Facebook ids asked, in the order asked; ids of no player are left out.</summary>
		SCPacket GetSocialFriendInfo(CS_GetSocialFriendInfo r)
		{
			SC_GetSocialFriendInfo reply = new SC_GetSocialFriendInfo();
			foreach (string id in r.friendsIDs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				SocialUser user = FindSocialUser(u => u.facebookID == id);
				if (user != null)
					reply.friends.Add(user.ToFriendInfo());
			}
			return reply;
		}

		SCPacket DeleteFriend(CS_SocialDeleteFriend r)
		{
			if (r.nickname == Player.gameNick)
				return new SC_SocialRequestFriend { error_info = Error(eErrorCode.ERR_SOCIAL_SELF_RELATION) };
			if (Player.friends.Remove(r.nickname) == false)
				return new SC_SocialRequestFriend { error_info = Error(eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND) };
			return new SC_SocialRequestFriend();
		}

		SCPacket FindUser(CS_SocialFindUser r)
		{
			if (string.IsNullOrEmpty(r.nickname))
				return new SC_SocialFindUser { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };
			SocialUser user = FindSocialUser(u => u.nickName == r.nickname);
			if (user == null)
				return new SC_SocialFindUser { error_info = Error(eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND) };
			return new SC_SocialFindUser { nickname = user.nickName, gameLevel = user.gameLevel };
		}

		/// <summary>A player names one recommender, once, and a device recommends once.</summary>
		SCPacket RecommendUser(CS_SocialRecommendUser r)
		{
			eErrorCode code = eErrorCode.SUCCESS;
			if (string.IsNullOrEmpty(r.nickname) || string.IsNullOrEmpty(r.deviceID))
				code = eErrorCode.ERR_WRONG_PARAMS;
			else if (r.nickname == Player.gameNick)
				code = eErrorCode.ERR_SOCIAL_SELF_RELATION;
			else if (FindSocialUser(u => u.nickName == r.nickname) == null)
				code = eErrorCode.ERR_SOCIAL_TARG_USER_NOT_FOUND;
			else if (Player.recommendedNick != string.Empty)
				code = eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_USER;
			else if (Player.recommendDevices.Contains(r.deviceID))
				code = eErrorCode.ERR_SOCIAL_ALREADY_RECOMMENDED_DEVICE;
			if (code != eErrorCode.SUCCESS)
				return new SC_SocialRecommendUser { error_info = Error(code) };

			Player.recommendedNick = r.nickname;
			Player.recommendDevices.Add(r.deviceID);
			return new SC_SocialRecommendUser { to_reward_count = 1, from_reward_count = Player.recommendedByCount };
		}

		bool OwnsClubSkin(int itemIndex)
		{
			return Player.clubSkins.Exists(s => s.item_index == itemIndex);
		}

		/// <summary>A new skin of the index, with its skills at level 1.</summary>
		Global_ClubSkinItemInstance GiveClubSkin(int itemIndex)
		{
			Global_ClubSkinItemInstance skin = new Global_ClubSkinItemInstance { item_index = itemIndex, item_seq = Player.nextItemSeq++, remain_count = 1 };
			Global_ClubSkinItemSkillInfo skills = Global_ClubSkinItemSkillTable.GetInfo(itemIndex);
			if (skills != null)
			{
				skin.skill_index.AddRange(skills.skill_index);
				foreach (int skill in skills.skill_index)
					skin.skill_level.Add(1);
			}
			Player.clubSkins.Add(skin);
			return skin;
		}

		/// <summary>Only a skin got for stars, not yet owned, whose star count the player has.</summary>
		SCPacket ObtainClubSkin(CS_ObtainClubSkinItem r)
		{
			Global_ClubSkinItemInfo info = Global_ClubSkinItemTable.GetInfo(r.item_index);
			if (info == null || info.obtain_path != 1 || info.need_star_count > Player.star || OwnsClubSkin(r.item_index))
				return new SC_ObtainClubSkinItem { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };
			return new SC_ObtainClubSkinItem { club_skin_item = GiveClubSkin(r.item_index) };
		}

		/// <summary>Pays the product's price in gold or gems; a skin owned or money short is refused.</summary>
		SCPacket BuyClubSkin(CS_BuyClubSkinItem r)
		{
			BuyItemInfo product = Global_BuyItemTable.GetBuyItemInfo(r.product_index);
			if (product == null || Global_ClubSkinItemTable.GetInfo(product.item_index) == null || OwnsClubSkin(product.item_index))
				return new SC_BuyClubSkinItem { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };
			eGlobal_ItemType asset = (eGlobal_ItemType)product.buy_asset_type;
			if (asset == eGlobal_ItemType.GOLD && Player.gold >= product.buy_price)
				Player.gold -= product.buy_price;
			else if (asset == eGlobal_ItemType.CASH && Player.cash >= product.buy_price)
				Player.cash -= (short)product.buy_price;
			else
				return new SC_BuyClubSkinItem { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };
			return new SC_BuyClubSkinItem { instance = GiveClubSkin(product.item_index), cash = (short)Player.cash, game_money = Player.gold };
		}

		SCPacket PutOnClubSkin(CS_PutOnClubSkinItem r)
		{
			Global_ClubSkinItemInstance skin = Player.clubSkins.Find(s => s.item_seq == r.itemSeq);
			if (skin == null)
				return new SC_PutOnClubSkinItem { error_info = Error(eErrorCode.ERR_WRONG_PARAMS) };
			Player.character.club_skin = new CharacterEquipSlot { index = skin.item_index, seq = skin.item_seq };
			return new SC_PutOnClubSkinItem { char_equip_instance = Player.character };
		}
	}
}
