using System;
using System.Collections;
using JALMETEC_PACKET;
using LitJson;
using Shared;
using UnityEngine;

/// <summary>
/// Takes the reward of a finished PVP match from the server and shows what was given.
/// </summary>
public class Popup_PVPReward : MonoBehaviour
{
	public UILabel label_Reward;
	public Action onComplete;

	bool showPopup = false;

	/// <summary>Asks for the match's reward; with show the popup opens on what was given.</summary>
	public void GetPVPReward(string gameId, bool show)
	{
		// Kept in a field, so a second call before the first reply changes whether that reply
		// shows the popup.
		showPopup = show;
		CS_GetBattleReward packet = new CS_GetBattleReward();
		// A non-numeric id throws here, before anything is sent.
		packet.seqGameID = long.Parse(gameId);
		string sendPacket = JsonMapper.ToPacketJson(packet, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + PACKET_URL.GET_BATTLE_REWARD, sendPacket, GetPVPRewardResponseFunc);
	}

	IEnumerator GetPVPRewardResponseFunc(WWW www)
	{
		yield return www;
		// On a network error nothing is shown and onComplete is not called.
		if (www.error != null)
			yield break;

		SC_GetBattleReward packet = JsonMapper.ToPacketObject<SC_GetBattleReward>(www.text, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		if (packet == null || packet.error_info == null)
			yield break;
		// A server error shows that code's localized text; onComplete is not called.
		if (packet.error_info.error_code != eErrorCode.SUCCESS)
		{
			PopupManager.ViewPopup1(Localization.Get(packet.error_info.error_code.ToString()), null, PopupColorType.Yellow, false);
			yield break;
		}

		CommonDataCenter.SetGOLD(packet.gold);
		CommonTopMenuGlobal.UpdateTopMenu();
		if (PVP_MainGlobal.instance != null && PVP_MainGlobal.instance.pvpRecordList != null)
		{
			// RequireReceiver makes Unity report an error when no component has
			// GetRewardSuccessList.
			PVP_MainGlobal.instance.SendMessage("GetRewardSuccessList", packet.rewards, SendMessageOptions.RequireReceiver);
			PVP_MainGlobal.instance.CheckRemainReward();
		}

		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		foreach (Global_BattleReward reward in packet.rewards)
		{
			ItemInfo item = Global_ItemTable.GetItemInfo(reward.rewardItemIndex);
			// N0 groups thousands, so 12000 shows as "12,000" in an English culture; an unknown
			// item shows a blank name.
			sb.AppendLine(string.Format("{0} X {1:N0}", item != null ? Localization.Get(item.item_name) : string.Empty, reward.rewardItemQty));
		}
		label_Reward.text = sb.ToString();
		if (showPopup)
			gameObject.SetActive(true);

		// Called only on success, after the popup is shown.
		if (onComplete != null)
			onComplete();
	}

	public void OnClick_Close()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		gameObject.SetActive(false);
	}
}
