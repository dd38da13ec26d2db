using JALMETEC_PACKET;
using Shared;

/// <summary>
/// In-app purchases. The store's rewards not yet given are asked of the billing server, which
/// verifies them with the store.
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
	/// <summary>True from the request for the remaining rewards until their answer has been taken.</summary>
	public bool isCheckingRemainReward = false;

	/// <summary>Asks the billing server to verify and give the rewards the store still holds for the player.</summary>
	public void OnCheckRMRemainReward(PacketManager.ResponseFunc responseFunc)
	{
		isCheckingRemainReward = true;
		CS_BillingVerify request = new CS_BillingVerify();
		request.verifyType = eBillingVerifyType.RESTORE;
		request.storeType = PlatformManager.Instance.Platform == ePlatform.GOOGLE ? eBillingStoreType.GOOGLE_PLAY : eBillingStoreType.APPLE_APPSTORE;
		request.userType = PacketManager.Instance.isGuest ? eBillingUserType.GUEST : eBillingUserType.PLAYER_ID;
		request.purchases = string.Empty;
		string json = LitJson.JsonMapper.ToPacketJson(request, PacketManager.Instance.asy, PacketManager.Instance.compressCD, true);
		PacketManager.Instance.SendMsgAndWaitResponse(GameServerInfo.ServerAddress + PACKET_URL.BILLING_VERIFY, json, responseFunc);
	}

	public void OnCheckRemainRewardDone()
	{
		isCheckingRemainReward = false;
	}
}
