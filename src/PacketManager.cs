/*
 * Posts forms to the game server and drives the wait, retry and error-report flow around them.
 * SendMsgAndWaitResponse saves the request in the last* fields, bumps the packet sequence and
 * starts CheckWWWErrorResponseFunc, which polls the request every frame until success or timeout,
 * validates the reply and then runs the caller's response coroutine. Failures go to PacketResend,
 * which counts retries and shows a popup that either replays the saved request through
 * PacketResendProcess or returns to login. The report methods build a client report packet and
 * send it through SendMsgAsync without waiting.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class PacketManager : MonoBehaviour
{
	/// <summary>
	/// Response handlers are coroutines that receive the finished WWW; the send coroutine waits for
	/// the handler before its final error check.
	/// </summary>
	public delegate IEnumerator ResponseFunc( WWW www );

	/// <summary>
	/// Cache for Instance, null until first access.
	/// </summary>
	private static PacketManager _instance = null;
	
	/// <summary>
	/// Counts waited-for sends: Awake sets it to 0 and each SendMsgAndWaitResponse adds 1 before
	/// posting, while resends and SendMsgAsync leave it unchanged.
	/// </summary>
	private NMSGSV.CSecureVar<long> m_packetSequence = new NMSGSV.CSecureVar<long>();

	/// <summary>
	/// accessToken and sharedNode go as text fields into every form this class builds.
	/// </summary>
	public long accessToken;
	public int sharedNode;
	public byte cipherCD;
	public bool compressCD;

	public NMSGSV.CSecureVar<int> userCode = new NMSGSV.CSecureVar<int>();

	public bool isGuest;

	public string asy = string.Empty;

	public void Init()
	{
	}

	void Awake()
	{
		//  씬 체인지가 되어도 이 스크립트가 폐기되는 것을 막는다.
		DontDestroyOnLoad(this);

		// m_packetSequence를 0으로 초기화 
		m_packetSequence.Set(0);
	}

	/// <summary>
	/// Finds a PacketManager already in the scene on first use, else creates a GameObject with one;
	/// Awake on that component then zeroes the sequence and keeps it across scene loads.
	/// </summary>
	public static PacketManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(PacketManager)) as PacketManager;

				if (_instance == null)
				{
					_instance = (new GameObject("PacketManager")).AddComponent<PacketManager>();
				}
			}

			return _instance;
		}
	}

	// |----------------------------------------------------------------->
	// | send message asynchronously(only send, no response function) :
	// | eg. Skeep some packet - reduces user waiting INGAME timeslip. :
	// |----------------------------------------------------------------->
	public void SendMsgAsync(string postUrl, string message)
	{
		// The KeyValuePair only carries the field name "message" and its value into the form.
		KeyValuePair<string, string> _message = new KeyValuePair<string, string>("message", message);

		WWWForm form = new WWWForm();
		form.AddField("accessToken", accessToken.ToString());
		form.AddField("sharedNode", sharedNode.ToString());
		form.AddField(_message.Key, _message.Value);

		// The request starts on construction and nothing waits on it or reads it, so the caller
		// learns nothing of its result or error.
		WWW www = new WWW(postUrl, form);
	}

	private int packetRetryCount = 0;
	private string lastPostUrl = string.Empty;
	private string lastMessage = string.Empty;
	private bool last_show_loading = true;
	private bool lastGoToLoginScene = true;
	private ResponseFunc lastResponseFunc = null;
	public string lastest_page_name = string.Empty;
	
	// |----------------------------------------------------------------->
	// | send message and wait response(need response function) :
	// |----------------------------------------------------------------->
	public void SendMsgAndWaitResponse(string postUrl, string message, ResponseFunc responseFunc, bool show_loading = true, bool goToLoginScene = true)
	{
		// PacketResendProcess replays these copies, so a later SendMsgAndWaitResponse replaces the
		// request that a pending retry popup would resend.
		lastPostUrl = postUrl;
		lastMessage = message;
		lastResponseFunc = responseFunc;
		last_show_loading = show_loading;
		lastGoToLoginScene = goToLoginScene;
		// Each new request starts with a fresh retry budget.
		packetRetryCount = 0;

		// Stores the full post URL, which error reports later carry as page_name.
		RegLastestPageName(postUrl);
		
		KeyValuePair<string, string> _message = new KeyValuePair<string, string>("message", message);

		WWWForm form = new WWWForm();
		form.AddField("accessToken", accessToken.ToString());
		form.AddField("sharedNode", sharedNode.ToString());
		form.AddField(_message.Key, _message.Value);

		// 네트워크 데이터 통신에 사용될 패킷 시퀀스 관리.
		// 클라이언트가 보내는 모든 데이터의 패킷 시퀀스 숫자는 1씩 증가.
		m_packetSequence.Set(m_packetSequence.Get() + 1);

		// The new number is published to the shared packet config before the post starts, e.g.
		// after three sends since Awake it is 3.
		JALMETEC_PACKET.PACKET_CONFIG.m_clientPacketSequence = m_packetSequence.Get();

		// The caller's show_loading applies only to this first attempt; resends always show
		// loading.
		StartCoroutine(CheckWWWErrorResponseFunc(postUrl, form, show_loading, goToLoginScene, responseFunc));
	}

	// |----------------------------------------------------------------->
	// | Packet Resend Logic : version2
	// |----------------------------------------------------------------->
	private void PacketResend(string errorCode)
	{
		// 패킷 재전송 처리를 while문으로 계속 호출할 때 무한루프에 빠지는 경우 이곳에서 조치한다.
		packetRetryCount++;

		// With packetRetry 3, failures 1 to 3 of one request offer a resend and the fourth shows
		// the final popup that goes to login, since only a new SendMsgAndWaitResponse resets the
		// count.
		if (packetRetryCount > GameServerInfo.serverInfo.packetRetry)
		{	
			StringBuilder sbErrorMsg = new StringBuilder();
			sbErrorMsg.AppendFormat(Localization.Get("POPUP1_1"), errorCode);
			if (lastResponseFunc != null)
			{
				// The handler's method name is appended right after the formatted text, with no
				// separator.
				sbErrorMsg.AppendFormat("{0}", lastResponseFunc.Method.Name);
			}

			PopupManager.ViewPopup1(sbErrorMsg.ToString(), GotoLogin);
			return;
		}
		else
		{
			string _retryCount = string.Format(Localization.Get("POPUP1_2"), packetRetryCount, errorCode);

			// Confirming this popup calls PacketResendProcess, which posts the saved request
			// again.
			Action popupFunc = PacketResendProcess;
			PopupManager.ViewPopup1(_retryCount, popupFunc);
		}
	}

	private void PacketResendProcess()
	{
		// Hides the small loading panel before the retry coroutine shows it again.
		LoadingPanelManager.HideLoadingMini();

		KeyValuePair<string, string> _message = new KeyValuePair<string, string>("message", lastMessage);

		WWWForm form = new WWWForm();
		form.AddField("accessToken", accessToken.ToString());
		form.AddField("sharedNode", sharedNode.ToString());
		form.AddField(_message.Key, _message.Value);

		// The sequence is not incremented, so the shared config still holds the original request's
		// number.
		StartCoroutine(CheckWWWErrorResponseFunc(lastPostUrl, form, true, lastGoToLoginScene, lastResponseFunc ));
	}

	// |----------------------------------------------------------------->
	// | CheckWWWErrorResponseFunc
	// |----------------------------------------------------------------->
	private IEnumerator CheckWWWErrorResponseFunc(string postUrl, WWWForm form, bool show_loading, bool goToLoginScene, ResponseFunc _responseFunc )
	{
		if (show_loading)
		{
			LoadingPanelManager.ShowLoadingMini();
		}
		// |----------------------------------------------------------------->
		// | 패킷전송 대기시간 카운트 : before internet connection check
		// |----------------------------------------------------------------->
		if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
		{
			// Fails with P1 before any request is made when the device reports no network.
			LoadingPanelManager.HideLoadingMini();
			PacketResend("P1");
			Handheld.StopActivityIndicator();
			yield break;
		}

		// create WWW instance
		WWW www = null;
		// The request starts right away; the loop below only polls it.
		www = new WWW(postUrl, form);

		Handheld.StartActivityIndicator();

		// 패킷 전송 대기시간
		float packetWaitTime = 0.0f;

		// The timeout is in seconds and is compared with the sum of frame times.
		int packetTimeOunt = GameServerInfo.serverInfo.packetTimeOut;
		if (CommonDataCenter.isWebConnect == false)
		{
			// Until some reply has passed validation, the wait gets 10 extra seconds, e.g. a
			// setting of 15 allows 25.
			packetTimeOunt += 10;
		}
		
		// Each pass adds one frame's time and yields one frame, so the loop ends on a successful
		// finish or at the timeout; a finished request with an error keeps looping until the
		// timeout and then fails as P3.
		while (packetWaitTime < packetTimeOunt)
		{
			packetWaitTime += Time.deltaTime;
			
			// |----------------------------------------------------------------->
			// | 패킷전송 대기시간 카운트 : internet connection check after wwwcall
			// |----------------------------------------------------------------->
			if (Social_Manager.Instance.GetNetworkReachability() == NetworkReachability.NotReachable)
			{
				// Losing the network during the wait fails with P2 at once instead of waiting out
				// the timeout.
				LoadingPanelManager.HideLoadingMini();
				PacketResend("P2");
				Handheld.StopActivityIndicator();
				yield break;
			}
			
			// |----------------------------------------------------------------->
			// | excute post packet
			// |----------------------------------------------------------------->
			if (www != null && www.isDone)
			{
				// response success (network error : keep waiting)
				if (string.IsNullOrEmpty(www.error) == true)
				{
					break;
				}
			}

			yield return 0;
		}
		
		Handheld.StopActivityIndicator();

		// Logged for every request that leaves the wait loop, including ones about to fail with
		// P3; a URL ending in /Shop.aspx gives pname Shop.aspx and sec is rounded to 2 places.
		Shared.PerfHistory _perfHis = new Shared.PerfHistory();
		_perfHis.pname = postUrl.Substring(postUrl.LastIndexOf('/') + 1);
		_perfHis.sec = System.Math.Round(packetWaitTime, 2).ToString();
		_perfHis.time = System.DateTime.Now.ToString();

		CommonDataCenter.perfHistory.Add(_perfHis);
		
		// |----------------------------------------------------------------->
		// | 패킷전송 대기시간 초과시 에러패킷 재전송
		// |----------------------------------------------------------------->
		if (www == null || string.IsNullOrEmpty(www.error) == false || www.isDone == false)
		{
			// A timeout or an error reply ends here with P3.
			LoadingPanelManager.HideLoadingMini();
			PacketResend("P3");
			yield break;
		}

		// Wait until web request is done
		yield return www;

		// Hides only what this call showed; the failure paths hide the panel unconditionally.
		if (show_loading)
		{
			LoadingPanelManager.HideLoadingMini();
		}
		
		// |----------------------------------------------------------------->
		// | 응답 데이터가 없는 경우 에러
		// |----------------------------------------------------------------->
		if (www == null)
		{
			LoadingPanelManager.HideLoadingMini();
			PacketResend("P4");
			yield break;
		}

		// |----------------------------------------------------------------->
		// | 암호화 / 복호화 하기에는 너무 이른 응답 오류 처리
		// |----------------------------------------------------------------->
		Shared.WWWResponseResultType resultType = CommonDataCenter.CheckResponseValidation(www.text);

		// An invalid reply is not retried: a popup clears the PvP and chat flags and returns to
		// login, and if the localized text is empty the request just ends with no popup.
		if (resultType != Shared.WWWResponseResultType.RESPONSE_VALID)
		{
			// Maps the result type to a localization key, then looks up its text.
			string resultText = Localization.Get(CommonDataCenter.WWWResponseErrorCodeToString(resultType));

			if (resultText != string.Empty)
			{
				Action func = delegate() {
					GameServerInfo.serverInfo.pvpAvailable = false;
					GameServerInfo.serverInfo.chatAvailable = false;
					SceneChanger.instance.GoToLoginScene();
				};
				
				PopupManager.ViewPopup1(resultText, func, PopupColorType.Yellow);
			}
			
			yield break;
		}

		// saved website's response proved during a connection time
		CommonDataCenter.isWebConnect = true;

		// exec response function.
		yield return StartCoroutine( _responseFunc( www ) );

		// |----------------------------------------------------------------->
		// | 게임 데이터 처리 시 오류 및 재전송
		// |----------------------------------------------------------------->
		if (string.IsNullOrEmpty(www.error) == false || www.isDone == false)
		{
			// On this path an error report names the URL as the packet and the handler's method as
			// the message before the P5 resend.
			SendErrorReport(postUrl, _responseFunc.Method.Name);
			LoadingPanelManager.HideLoadingMini();
			PacketResend("P5");
			yield break;
		}
	}

	/// <summary>
	/// Popup callback for the final retry failure and for the memcached and no-game popups.
	/// </summary>
	void GotoLogin()
	{
		SceneChanger.instance.GoToLoginScene();
	}

	// |----------------------------------------------------------------->
	// | memcached에 문제가 생겼을 경우
	// |----------------------------------------------------------------->
	public void ShowMemcachedErrorPopup()
	{
		LoadingPanelManager.HideLoadingMini();
		PopupManager.ViewPopup1(Localization.Get("POPUP1_3"), GotoLogin);
	}

	// |----------------------------------------------------------------->
	// | 진행 중인 게임이 없을 때
	// |----------------------------------------------------------------->
	public void ShowNotExistsProgressGame()
	{
		PopupManager.ViewPopup1(Localization.Get("POPUP1_70"), GotoLogin);
	}
	
	// |----------------------------------------------------------------->
	// | send error report packet
	// |----------------------------------------------------------------->
	public void SendErrorReport(Shared.ErrorInfo error_info)
	{
		// Reports go out only when the server settings enable them.
		if (GameServerInfo.serverInfo.useClientErrorReport == false)
		{
			return;
		}
		
		if (error_info == null)
		{
			return ;
		}

		// The listed codes return without a report; any other code, listed or not, is reported.
		switch (error_info.error_code)
		{
			case Shared.eErrorCode.ERR_SUCCEED:
				return;
			case Shared.eErrorCode.ERR_MEMCACHED_ERROR:
				return;
			case Shared.eErrorCode.ERR_GUEST_LOGIN_LIMITED:
				return;
			case Shared.eErrorCode.ERR_ALREADY_TAKE_ATTENDANCE_REWARD:
				return;
			case Shared.eErrorCode.ERR_ENCHANT_CHANCE_FAILED:
				return;
			case Shared.eErrorCode.ERR_CADDIE_LEVELUP_ATTEMPT_CHANCE_FAILED:
				return;
			case Shared.eErrorCode.ERR_WRONG_PACKET_SEQUENCE:
				return;
			case Shared.eErrorCode.ERR_ALREADY_TAKE_LEVELUP_REWARD:
				return;
			case Shared.eErrorCode.ERR_INVITE_FRIEND_EXCEED_DAY_LIMIT:
				return;
		}
		
		// |----------------------------------------------------------------->
		// | 닉넴으로 통일한다.
		// |----------------------------------------------------------------->
		string playerid = NMSession.GetInstance().GetPlayerID();
		
		// Falls back to the game nickname when the session has no player ID, and to an empty
		// string when no user info is loaded.
		if (string.IsNullOrEmpty(playerid) == true)
		{
			if (CommonDataCenter.m_userInfo != null)
			{
				playerid = CommonDataCenter.m_userInfo.gameNick;
			}
			else
			{
				playerid = string.Empty;
			}
		}
		
		JALMETEC_PACKET.CS_ClientReport CS_packet = new JALMETEC_PACKET.CS_ClientReport();
		CS_packet.playerid = playerid;
		CS_packet.device_info = SystemInfo.deviceModel;
		CS_packet.network_env_cd = Application.internetReachability;
		// The report carries the last client and server messages and the packet name that the JSON
		// mapper recorded.
		CS_packet.cs_packet = LitJson.JsonMapper.GetLastestC2SMessage();
		CS_packet.sc_packet = LitJson.JsonMapper.GetLastestS2CMessage();
		CS_packet.packet_name = LitJson.JsonMapper.GetLastestC2SPacket();
		CS_packet.page_name = lastest_page_name;
		CS_packet.etc_comments = error_info.error_msg;

		string strPackedPacket = LitJson.JsonMapper.ToPacketJson(CS_packet, string.Empty, true, false);
		// Sent through SendMsgAsync, so a failed report is not retried and does not touch the
		// sequence or the last* fields.
		PacketManager.Instance.SendMsgAsync(GameServerInfo.ServerAddress + "SYSTEM/ClientReport.aspx", strPackedPacket);
	}

	// |----------------------------------------------------------------->
	// | send error report packet by packet name and msg
	// |----------------------------------------------------------------->
	public void SendErrorReport(string packet_name, string msg)
	{
		// Unlike the ErrorInfo overload, there is no error-code filter, so every call reports
		// while reporting is enabled.
		if (GameServerInfo.serverInfo.useClientErrorReport == false)
		{
			return;
		}
		
		// |----------------------------------------------------------------->
		// | 닉넴으로 통일한다.
		// |----------------------------------------------------------------->
		string playerid = NMSession.GetInstance().GetPlayerID();
		
		if (string.IsNullOrEmpty(playerid) == true)
		{
			if (CommonDataCenter.m_userInfo != null)
			{
				playerid = CommonDataCenter.m_userInfo.gameNick;
			}
			else
			{
				playerid = string.Empty;
			}
		}
		
		JALMETEC_PACKET.CS_ClientReport CS_packet = new JALMETEC_PACKET.CS_ClientReport();
		CS_packet.playerid = playerid;
		CS_packet.device_info = SystemInfo.deviceModel;
		CS_packet.network_env_cd = Application.internetReachability;
		CS_packet.cs_packet = LitJson.JsonMapper.GetLastestC2SMessage();
		CS_packet.sc_packet = LitJson.JsonMapper.GetLastestS2CMessage();
		// Takes the caller's value; CheckWWWErrorResponseFunc passes the post URL here.
		CS_packet.packet_name = packet_name;
		CS_packet.page_name = lastest_page_name;
		CS_packet.etc_comments = msg;

		string strPackedPacket = LitJson.JsonMapper.ToPacketJson(CS_packet, string.Empty, true, false);
		PacketManager.Instance.SendMsgAsync(GameServerInfo.ServerAddress + "SYSTEM/ClientReport.aspx", strPackedPacket);
	}

	// |----------------------------------------------------------------->
	// | 클라이언트 측 버그리포트 보내기
	// |----------------------------------------------------------------->
	public void SendCustomReport(Shared.CustomReport report)
	{
		// |----------------------------------------------------------------->
		// | 서버 설정이 꺼져있으면 리턴
		// |----------------------------------------------------------------->
		if (GameServerInfo.serverInfo.useClientErrorReport == false)
		{
			return;
		}
		
		string playerid = NMSession.GetInstance().GetPlayerID();
		if (string.IsNullOrEmpty(playerid) == true)
		{
			// Same nickname fallback as the other report methods.
			playerid = (CommonDataCenter.m_userInfo != null) ? CommonDataCenter.m_userInfo.gameNick : string.Empty;
		}
		
		JALMETEC_PACKET.CS_ClientReport CS_packet = new JALMETEC_PACKET.CS_ClientReport();
		CS_packet.playerid = playerid;
		CS_packet.device_info = SystemInfo.deviceModel;
		CS_packet.network_env_cd = Application.internetReachability;
		CS_packet.cs_packet = LitJson.JsonMapper.GetLastestC2SMessage();
		CS_packet.sc_packet = LitJson.JsonMapper.GetLastestS2CMessage();
		// The custom report is serialized to JSON into etc_comments, under a fixed packet name.
		CS_packet.packet_name = "CS_ClientReport";
		CS_packet.page_name = lastest_page_name;
		CS_packet.etc_comments = LitJson.JsonMapper.ToJson(report, false);

		string strPackedPacket = LitJson.JsonMapper.ToPacketJson(CS_packet, string.Empty, true, false);
		PacketManager.Instance.SendMsgAsync(GameServerInfo.ServerAddress + "SYSTEM/ClientReport.aspx", strPackedPacket);
	}
	
	// == SendErrorReport ==

	// |----------------------------------------------------------------->
	// | 클라이언트가 보낸 최근 패킷 이름
	// |----------------------------------------------------------------->
	void RegLastestPageName(string s)
	{
		// Called only from SendMsgAndWaitResponse, so resends keep the original URL; the field is
		// public and can also be set directly.
		lastest_page_name = s;
	}
}
// == packet send manager ==;
