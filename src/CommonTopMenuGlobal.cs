/*
 * Drives the shared top bar that shows play tokens, gems and gold, and routes incoming PVP and
 * chat server packets to handlers for invites, room membership, matchmaking and game start. Awake
 * registers with PVPConnector and ChatConnector and fills two static tables indexed by command
 * number; ProcessPacket and ChatProcessPacket look up the handler by the packet's m_SUB and pass
 * it the raw message text. Handlers deserialize that text, update shared state in CommonDataCenter
 * such as the room user list, and forward changes to PVP_FriendlyMatch or to popups when those
 * exist. The currency setters start a four-second counting animation that Update advances each
 * frame. OnDestroy unregisters the callbacks and clears the static instance that the static
 * helpers, popup callbacks and charge buttons rely on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using NetLib;
using Shared;
using PVPServer;
using Packet = NetLib.Packet;

/// <summary>
/// Keeps a static reference to the live instance for the static UpdateTopMenu, the popup lambdas
/// and the charge buttons; a second top bar's Awake would replace it.
/// </summary>
public class CommonTopMenuGlobal : MonoBehaviour
{
   /// <summary>
   /// Handler signature for PVP server commands: it receives the packet's message text, and each
   /// handler deserializes that text into its own packet type.
   /// </summary>
   public delegate void PacketProcessFunc(string message);
   /// <summary>
   /// Same shape as PacketProcessFunc, but kept in a separate table because chat commands are
   /// numbered independently of PVP commands.
   /// </summary>
   public delegate void ChatPacketProcessFunc(string message);

   /// <summary>
   /// Set in Awake and cleared in OnDestroy. UpdateTopMenu does nothing while it is null, and the
   /// button handlers reach the cash shop through it.
   /// </summary>
   static CommonTopMenuGlobal instance = null;

   /// <summary>
   /// Optional; Awake hides it when it is assigned.
   /// </summary>
   public GameObject TimeNumParent;
   public BoxCollider blockTouch;

   public UILabel Text_Teepeg;
   /// <summary>
   /// Shows minutes and seconds until the next token and is rewritten every frame by SetTimeNum.
   /// </summary>
   public UILabel Text_Teepeg_RemainTime;

   public UILabel Text_Gem;
   public UILabel Text_Gold;
   /// <summary>
   /// Index 0 is tokens, 1 is gems and 2 is gold, matching the three setters. The Get_Effect entry
   /// is shown on an increase and the Sell_Effect entry at the same index on a decrease; Update
   /// hides both when the counter finishes.
   /// </summary>
   public GameObject[] Get_Effect;
   public GameObject[] Sell_Effect;
   /// <summary>
   /// LockButton toggles all of these together.
   /// </summary>
   public BoxCollider[] buttonColliders;
   /// <summary>
   /// Seconds the counting animation in Update takes to reach the new value.
   /// </summary>
   float effect_time = 4f;
   /// <summary>
   /// One start time is shared by all three currencies, so any setter call restarts the timer for
   /// every counter that is still animating.
   /// </summary>
   float effect_start_time;

   /// <summary>
   /// Written only by ProcessStartGameNotify; it holds the last successful start-game notification.
   /// </summary>
   PVPServer.SC_StartGameNotiAll cachedSocialPacket;

   #region Packet
   /// <summary>
   /// Static tables indexed by command value, so entries outlive an instance; each Awake rebinds
   /// the entries it sets to the newest instance's handlers. Slots that are never assigned stay
   /// null, and ProcessPacket skips them.
   /// </summary>
   public static PacketProcessFunc[] m_ProcessFunc = new PacketProcessFunc[100];
   public static ChatPacketProcessFunc[] m_ChatProcessFunc = new ChatPacketProcessFunc[24];
   #endregion

   /// <summary>
   /// Stored balances; these are the animation targets, while the temp_ fields hold the number
   /// being counted toward them.
   /// </summary>
   int m_teepeg = 0;
   int m_gem = 0;
   int m_gold = 0;
   /// <summary>
   /// Token cap read from Time_Handler once in Awake; when the token count is at or above it,
   /// SetTimeNum shows a zero countdown.
   /// </summary>
   int full_teepeg_number = 0;

   /// <summary>
   /// Found in Start by LoadPopup; the charge buttons need it to be set.
   /// </summary>
   Panel_CashShop popup_CashShop;

   /// <summary>
   /// -1 means no animation is running. Any other value is the number currently being counted
   /// toward the stored balance.
   /// </summary>
   int temp_teepeg = -1;
   int temp_gem = -1;
   int temp_gold = -1;

   public int TeePeg
   {
      get { return m_teepeg; }
      // Compares old and new values before storing: a rise shows the gain effect, a fall shows the
      // spend effect and plays a sound, and an equal value shows neither. The old value then goes
      // into temp_teepeg so Update counts from it, and SetTeePeg restarts the shared timer.
      set
      {
         if (m_teepeg < value)
         {
            Get_Effect[0].gameObject.SetActive(true);
         }
         else if (m_teepeg > value)
         {
            Sell_Effect[0].gameObject.SetActive(true);
            SoundManager.PlayEffectSound(eEffectSound.BUY_TEEBAG, 0f);
         }
         // Update only counts while this saved value is above 0, so changing from a zero balance
         // shows the effect but runs no counter.
         temp_teepeg = m_teepeg;
         m_teepeg = value;
         SetTeePeg();
      }
   }
   public int Gem
   {
      get { return m_gem; }
      // Same flow as TeePeg, using effect index 1 and the jewel sound.
      set
      {
         if (m_gem < value)
         {
            Get_Effect[1].gameObject.SetActive(true);
         }
         else if (m_gem > value)
         {
            Sell_Effect[1].gameObject.SetActive(true);
            SoundManager.PlayEffectSound(eEffectSound.BUY_JEWEL, 0f);
         }
         temp_gem = m_gem;
         m_gem = value;
         SetGem();
      }
   }
   public int Gold
   {
      get { return m_gold; }
      // Same flow as TeePeg, using effect index 2 and the gold sound.
      set
      {
         if (m_gold < value)
         {
            Get_Effect[2].gameObject.SetActive(true);
         }
         else if (m_gold > value)
         {
            Sell_Effect[2].gameObject.SetActive(true);
            SoundManager.PlayEffectSound(eEffectSound.BUY_GOLD, 0f);
         }
         temp_gold = m_gold;
         m_gold = value;
         SetGold();
      }
   }

   // Initialize.
   void Awake()
   {
      // Every registration made here has a matching removal in OnDestroy, so the connectors stop
      // calling into this object once it is destroyed.
      instance = this;
      PVPConnector.AddProcessCallBack(ProcessPacket);
      PVPConnector.AddDisconnectCallBack(ProcessDisconnect);
      ChatConnector.AddProcessCallBack(ChatProcessPacket);

      #region Initialize Packet
      // Social Process
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_FRIEND_INVITE_RES] = ProcessFriendInvite;
      // Each command value is cast to an index and must stay below 100, the table length, or the
      // assignment throws.
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI] = ProcessFriendInviteNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_FRIEND_INVITE_NOTI_EVENT] = ProcessFriendInviteEvent;
      // Room Process
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_JOIN_ROOM_RES] = ProcessJoinRoom;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_JOIN_ROOM_NOTI] = ProcessJoinUserNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_LEAVE_ROOM_NOTI] = ProcessLeaveUserNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_CHANGE_MASTER_NOTI] = ProcessChangeMasterNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_KICK_USER_NOTI] = ProcessKickUserNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_READY_GAME_NOTI] = ProcessReadyGameNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_RES] = ProcessChangeRoomInfo;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_CHANGE_ROOM_INFO_NOTI] = ProcessChangeRoomInfoNotify;
      // Game Process
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_CREATE_ROOM_RES] = ProcessCreateRoom;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_MATCH_ENTRANCE_RES] = ProcessMatchEntrance;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_MATCH_CANCEL_RES] = ProcessMatchCancel;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_MATCH_START_NOTI] = ProcessMatchStartNotify;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_START_GAME_RES] = ProcessStartGame;
      m_ProcessFunc[(int) PVPServer.ePVPCommand.PVPCMD_START_GAME_NOTI] = ProcessStartGameNotify;
      #endregion

      #region Initialize Chat Packet
      // The chat table has 24 slots, so the chat command value used here must be below 24.
      m_ChatProcessFunc[(int) ChatServer.ServerCommand.RES_BROAD_USER_NOTIFY] = ProcessUserNotifyBroadCast;
      #endregion

      // Read once here, so this instance keeps the cap that was in effect at Awake.
      full_teepeg_number = Time_Handler.Instance.get_Teepeg_Max();

      if (TimeNumParent != null)
      {
         TimeNumParent.gameObject.SetActive(false);
      }

      // Fills the three labels from CommonDataCenter through the property setters, starting from
      // balances of zero.
      UpdateTopMenu();
      
      // Resets the battle type each time the top bar loads; the match-start and game-start
      // handlers set it again when a game begins.
      CommonDataCenter.m_BattleGameType = BattleGameType.UNKNOWN;
   }

   void Start()
   {
      // Runs in Start rather than Awake, so the panel lookup happens after the Awake of every
      // object in the scene.
      LoadPopup();
   }

   // Finalized.
   void OnDestroy()
   {
      PVPConnector.RemoveProcessCallBack(ProcessPacket);
      PVPConnector.RemoveDisconnectCallback(ProcessDisconnect);
      ChatConnector.RemoveProcessCallBack(ChatProcessPacket);

      // Cleared so that UpdateTopMenu becomes a no-op once this top bar is gone.
      instance = null;
   }

   /// <summary>
   /// Builds one localized broadcast line from the notify record, queues it for the top notice and,
   /// when the lobby chat panel exists, also posts it there as a system message. Notify types
   /// without a case leave msg empty, and then nothing is queued or shown.
   /// </summary>
   public void SetNotifyText(ChatServer.UserNotifyClass notify)
   {
      if (notify == null)
         return;

      // The fields are copied up front, and each case uses only the ones its format string needs.
      eNotifyType t = notify.notifyType;
      string n = notify.userName;
      eClothesGrade g = notify.itemGrade;
      string i = notify.itemNameKey;
      int c = notify.winCount;
      string tn = notify.tourNameKey;
      int r = notify.tourRank;
      int sg = notify.successGrade;

      string msg = string.Empty;
      switch (t)
      {
         case eNotifyType.ITEM_GAIN_SHOP:
            msg = string.Format(Localization.Get("NOTIFY_ITEM_GAIN_SHOP"), n, NSUtils.GetClothesGradeFullName(g), Localization.Get(i));
            break;
         case eNotifyType.ITEM_GAIN_REWARD:
            msg = string.Format(Localization.Get("NOTIFY_ITEM_GAIN_REWARD"), n, NSUtils.GetClothesGradeFullName(g), Localization.Get(i));
            break;
         case eNotifyType.PVP_WIN:
            msg = string.Format(Localization.Get("NOTIFY_PVP_WIN"), n, c.ToString());
            break;
         case eNotifyType.PVP_GRADE_UP:
            int pvpGradeKey = notify.pvpGradeKey;
            // The last decimal digit of the key is the stage and the rest is the grade: key 53
            // gives stage 3 and grade 50, shown as the grade text followed by 3.
            int stage = pvpGradeKey % 10;
            int grade = pvpGradeKey - stage;
            string gradeString = string.Format("{0} {1}", NSUtils.ToStringGradeCD(grade), stage);
            msg = string.Format(Localization.Get("NOTIFY_PVP_GRADE_UP"), n, gradeString);
            break;
         case eNotifyType.TOUR_RANK_CHANGE:
            msg = string.Format(Localization.Get("NOTIFY_TOUR_RANK"), n, r);
            break;
         case eNotifyType.CLOTH_ENCHANT_SUCCESS:
            msg = string.Format(Localization.Get("NOTIFY_CLOTH_ENCHANT"), n, sg);
            break;
         case eNotifyType.SKILLUP_SUCCESS:
            msg = string.Format(Localization.Get("NOTIFY_SKILLUP"), n, sg);
            break;
      }

      if (!string.IsNullOrEmpty(msg))
      {
         // Drops the oldest entry when more than 10 are queued, so a queue that already holds 11
         // still holds 11 after the new message is added.
         if (CommonDataCenter.notifyQueue.Count > 10)
            CommonDataCenter.notifyQueue.Dequeue();
         CommonDataCenter.notifyQueue.Enqueue(msg);

         PopupManager.ViewEquipNotifyTop();

         // The lobby chat panel is optional; when it is not loaded, the message goes only to the
         // notice queue.
         UIPanel uiPanel = PanelManager.GetPanel("Main_LobbyChat");
         if (uiPanel != null)
         {
            Panel_LobbyChat panelLobbyChat = uiPanel.GetComponent<Panel_LobbyChat>();
            if (panelLobbyChat != null)
               panelLobbyChat.AddChatMSG(msg, eChatMsgType.SYSTEM);
         }
      }
   }

   void Update()
   {
      // The countdown is refreshed every frame, whether or not a counter is animating.
      SetTimeNum();

      // Fraction of the four-second window since the last setter call; Mathf.Lerp clamps it to
      // 0..1. Each frame lerps from the value the previous frame already moved, so the counter
      // runs ahead of a straight line. A frame at t 0.25 moves 100 toward 200 to 125, and a later
      // frame at t 0.6 moves 125 to 170 rather than 160.
      float timeLerp = (Time.time - effect_start_time) / effect_time;

      // Teepeg
      if (temp_teepeg > 0)
      {
         // Runs only while temp_teepeg is positive. When it reaches the target it goes back to -1
         // and both token effects are hidden.
         temp_teepeg = Mathf.RoundToInt(Mathf.Lerp(temp_teepeg, TeePeg, timeLerp));
         // The label shows the stored token total over a fixed 20, not the counted value.
         Text_Teepeg.text = string.Format("{0:n0}/20", m_teepeg);
         // Equality is reached at the latest when t hits 1, four seconds after the last setter
         // call.
         if (temp_teepeg == TeePeg)
         {
            temp_teepeg = -1;
            Get_Effect[0].gameObject.SetActive(false);
            Sell_Effect[0].gameObject.SetActive(false);
         }
      }

      // Gem
      if (temp_gem > 0)
      {
         // Unlike the token and gold labels, the gem label shows the intermediate counted value.
         temp_gem = Mathf.RoundToInt(Mathf.Lerp(temp_gem, Gem, timeLerp));
         Text_Gem.text = string.Format("{0:n0}", temp_gem);
         if (temp_gem == Gem)
         {
            temp_gem = -1;
            Get_Effect[1].gameObject.SetActive(false);
            Sell_Effect[1].gameObject.SetActive(false);
         }
      }

      // Gold
      if (temp_gold > 0)
      {
         temp_gold = Mathf.RoundToInt(Mathf.Lerp(temp_gold, Gold, timeLerp));
         // Shows the stored gold total, as the token label does.
         Text_Gold.text = string.Format("{0:n0}", m_gold);
         if (temp_gold == Gold)
         {
            temp_gold = -1;
            Get_Effect[2].gameObject.SetActive(false);
            Sell_Effect[2].gameObject.SetActive(false);
         }
      }
   }

   /// <summary>
   /// Passing true disables every collider, which blocks taps on the top bar buttons; passing false
   /// enables them again. It does nothing when the array is unassigned.
   /// </summary>
   public void LockButton(bool isEnable)
   {
      if (buttonColliders != null)
         for (int i = 0; i < buttonColliders.Length; i++)
         {
            buttonColliders[i].enabled = !isEnable;
         }
   }

   /// <summary>
   /// Caches the cash shop component for the charge buttons; if no panel is registered under that
   /// name, the field stays null.
   /// </summary>
   void LoadPopup()
   {
      UIPanel uiPanel = PanelManager.GetPanel("CashShopPopup");
      if (uiPanel != null)
         instance.popup_CashShop = uiPanel.gameObject.GetComponent<Panel_CashShop>();
   }

   #region Static Functions
   /// <summary>
   /// Static entry point for other code after balances change in CommonDataCenter; it does nothing
   /// when no top bar is loaded. All three setters run in one call, so they share one animation
   /// start time.
   /// </summary>
   public static void UpdateTopMenu()
   {
      if (instance == null) return;

      instance.Gold = CommonDataCenter.GetGOLD();
      instance.TeePeg = CommonDataCenter.GetTEEPEG();
      instance.Gem = CommonDataCenter.GetCASH();
   }
   #endregion

   /// <summary>
   /// Formats Time_Handler's remaining seconds as minutes and seconds with an inline colour tag in
   /// front: 125.7 gives 02:05. At or above the cap it shows a plain 00:00.
   /// </summary>
   private void SetTimeNum()
   {
      float RemainTime = Time_Handler.Instance.get_Teepeg_Remaintime();
      if (m_teepeg < full_teepeg_number)
      {
         Text_Teepeg_RemainTime.text = string.Format("[FFFFFF]{0:00}:{1:00}", (int)(RemainTime / 60), (int)(RemainTime % 60f));
      }
      else
      {
         Text_Teepeg_RemainTime.text = "00:00";
      }
   }

   /// <summary>
   /// Reads the same three values as UpdateTopMenu, on this instance directly, with tokens set
   /// first.
   /// </summary>
   public void SetByUserInfo()
   {
      TeePeg = CommonDataCenter.GetTEEPEG();
      Gold = CommonDataCenter.GetGOLD();
      Gem = CommonDataCenter.GetCASH();
   }

   /// <summary>
   /// Each Set method restarts the shared effect_start_time before redrawing. The null check lets
   /// the component run without the label assigned.
   /// </summary>
   void SetTeePeg()
   {
      effect_start_time = Time.time;

      if (Text_Teepeg != null)
         Text_Teepeg.text = string.Format("{0:n0}/20", m_teepeg);
   }

   void SetGold()
   {
      effect_start_time = Time.time;

      if (Text_Gold != null)
         Text_Gold.text = string.Format("{0:n0}", m_gold);
   }

   void SetGem()
   {
      effect_start_time = Time.time;

      if (Text_Gem != null)
         Text_Gem.text = string.Format("{0:n0}", m_gem);
   }

   #region Network Function
   /// <summary>
   /// When the PVP connection drops, asks the connector to check the connection and reconnect.
   /// </summary>
   void ProcessDisconnect()
   {
      PVPConnector.Instance.CheckAliveAndReconnect();
   }

   /// <summary>
   /// Dispatches a PVP packet by its m_SUB command number. Values at or beyond the table length,
   /// and slots that have no handler, are ignored.
   /// </summary>
   void ProcessPacket(Packet packet)
   {
      if (packet.m_SUB >= m_ProcessFunc.Length)
         return;

      if (m_ProcessFunc[packet.m_SUB] != null)
      {
         m_ProcessFunc[packet.m_SUB](packet.m_Message);
      }
   }

   /// <summary>
   /// Same dispatch for chat packets, using the 24-slot chat table.
   /// </summary>
   void ChatProcessPacket(Packet packet)
   {
      if (packet.m_SUB >= m_ChatProcessFunc.Length)
         return;

      if (m_ChatProcessFunc[packet.m_SUB] != null)
      {
         m_ChatProcessFunc[packet.m_SUB](packet.m_Message);
      }
   }

   #region Room Functions
   /// <summary>
   /// Handles the server's answer to this client's own invite request. On success the requested
   /// slot is marked as inviting in the friendly-match panel; on failure the error code name is
   /// passed to InviteError. Both are dropped when that panel has no instance.
   /// </summary>
   void ProcessFriendInvite(string message)
   {
      PVPServer.SC_FriendInviteRes spacket = JsonMapper.ToPacketObject<PVPServer.SC_FriendInviteRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket.m_ErrorCode == PVPServer.ePVPErrorCode.NO_ERROR)
      {
         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetInviteStart(spacket.m_ReqSlotNum, spacket.m_FriendNickname);
         }
      }
      else
      {
         if (PVP_FriendlyMatch.instance)
         {
            PVP_FriendlyMatch.instance.InviteError(spacket.m_ReqSlotNum, spacket.m_FriendNickname, spacket.m_ErrorCode.ToString());
         }
      }
   }

   /// <summary>
   /// Handles an incoming invite from another player. It stays silent while the daily bonus or
   /// attendance reward panel is open, or while the player is in the PVP main scene in PVP mode
   /// with the friendly-match panel visible. Otherwise, unless the invite setting byte is 1, it
   /// opens the invite popup with accept and reject actions.
   /// </summary>
   void ProcessFriendInviteNotify(string message)
   {
      PVPServer.SC_FriendInviteNoti rpacket = JsonMapper.ToPacketObject<PVPServer.SC_FriendInviteNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

      bool watchOtherUser = false;

      // watchOtherUser is true only when the friendly-match panel exists and is active.
      UIPanel uiPanel = PanelManager.GetPanel("PVP_FriendlyMatch");
      if (uiPanel != null)
      {
         watchOtherUser = uiPanel.gameObject.activeSelf;
      }

      uiPanel = PanelManager.GetPanel("Panel_DailyBonus");
      if (uiPanel != null && uiPanel.gameObject.activeSelf)
      {
         return;
      }

      uiPanel = PanelManager.GetPanel("Panel_AttendanceReward");
      if (uiPanel != null && uiPanel.gameObject.activeSelf)
      {
         return;
      }

      // The popup is suppressed here only when all three hold: PVP mode, the PVP main scene, and
      // an active friendly-match panel.
      if (CommonDataCenter.GameModeGlobal != eGameModeGlobal.PVP || !Application.loadedLevelName.Equals("Scene_PVPMainGlobal") || !watchOtherUser)
      {
         string hostNickname = rpacket.m_HostNickname;
         string hostProfileImg = rpacket.m_HostProfileImgUrl;
         // The profile image URL arrives encrypted and is decrypted with the user info key; a
         // blank value is left as it is.
         if (hostProfileImg != string.Empty)
         {
            hostProfileImg = PacketEncrypt.AES_decrypt(hostProfileImg, CommonDataCenter.m_infoAsy);
         }

         // Stored setting, read with a default of 0; a value of 1 turns incoming invites off.
         if (DataManager.GetData_Byte("Setting_isVsModeInvite", 0) == 1)
         {
            return;
         }

         Action rejectAction = delegate
         {
            PVPConnector.Instance.SendInviteReject();
         };
         // With no server address, the room is joined directly on the connected server; otherwise
         // the client switches to the given server and port to enter it.
         if (rpacket.m_ServerIP == null || rpacket.m_ServerIP == string.Empty)
         {
            Action okAction = delegate
            {
               // The overlay tagged with this name is hidden again by ProcessJoinRoom, or right
               // below when the player has no tokens.
               LoadingPanelManager.ShowTransparent("ProcessFriendInviteNotify");

               // Joining needs at least one token. Without one, the overlay is removed and the
               // out-of-tokens popup is shown instead.
               if (CommonDataCenter.GetTEEPEG() > 0)
               {
                  PVPConnector.Instance.SendEnterRoom(rpacket.m_InviteRoomNum, rpacket.m_InviteSlotIndex);
               }
               else
               {
                  LoadingPanelManager.HideTransparent("ProcessFriendInviteNotify");
                  PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), null, null, PopupColorType.Yellow);
               }
            };

            PopupManager.ViewPopupPVPInvite(hostNickname, hostProfileImg, okAction, rejectAction);
         }
         else
         {
            Action okAction = delegate
            {
               LoadingPanelManager.ShowTransparent("ProcessFriendInviteNotify");

               if (CommonDataCenter.GetTEEPEG() > 0)
               {
                  PVPConnector.Instance.EnterRoomOfAnotherServer(rpacket.m_ServerIP, rpacket.m_ServerPort, rpacket.m_InviteRoomNum, rpacket.m_InviteSlotIndex);
               }
               else
               {
                  LoadingPanelManager.HideTransparent("ProcessFriendInviteNotify");
                  PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), null, null, PopupColorType.Yellow);
               }
            };

            PopupManager.ViewPopupPVPInvite(hostNickname, hostProfileImg, okAction, rejectAction);
         }
      }
   }

   /// <summary>
   /// Broadcast that a slot has started inviting. The panel shows that slot as inviting, with no
   /// nickname, unless its isMeAndMaster is true.
   /// </summary>
   void ProcessFriendInviteEvent(string message)
   {
      PVPServer.SC_FriendInviteNotiAll rpacket = JsonMapper.ToPacketObject<PVPServer.SC_FriendInviteNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (rpacket != null)
      {
         if (PVP_FriendlyMatch.instance != null && !PVP_FriendlyMatch.instance.isMeAndMaster)
         {
            PVP_FriendlyMatch.instance.SetInviteStart(rpacket.m_InviteSlotNum, string.Empty);
         }
      }
   }

   /// <summary>
   /// Hides the invite overlay first, whatever the result, and clears the previous game's result
   /// state before checking the error code. Success shows nothing here. Each error maps to a popup,
   /// and a full room and an already-started game have their own texts.
   /// </summary>
   void ProcessJoinRoom(string message)
   {
      LoadingPanelManager.HideTransparent("ProcessFriendInviteNotify");

      PVPServer.SC_JoinRoomRes rpacket = JsonMapper.ToPacketObject<PVPServer.SC_JoinRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      CommonDataCenter.m_IsGetResultInGame = false;
      CommonDataCenter.m_PVPEndGame = null;
      if (rpacket.m_ErrorCode != PVPServer.ePVPErrorCode.NO_ERROR)
      {
         switch (rpacket.m_ErrorCode)
         {
            case PVPServer.ePVPErrorCode.ERR_ROOM_PLAYERFULL:
               PopupManager.ViewPopup1(Localization.Get("POPUP1_16"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME:
               PopupManager.ViewPopup1(Localization.Get("POPUP1_17"), null, PopupColorType.Blue, false);
               break;
            default:
               PopupManager.ViewPopup1(Localization.Get("POPUP1_19"), null, PopupColorType.Blue, false);
               break;
         }
      }
   }


   /// <summary>
   /// Another user joined: builds a non-bot, non-self entry from the notification, adds it to the
   /// shared room list and shows it in its slot, which ends that slot's invite state.
   /// </summary>
   void ProcessJoinUserNotify(string message)
   {
      PVPServer.SC_JoinUserNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_JoinUserNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         PVPUserInfoUI_Item item = new PVPUserInfoUI_Item();
         item.slotNum = spacket.m_SlotNum;
         item.userCode = spacket.m_UserCode;
         item.exp = spacket.m_Exp;
         item.userNickname = spacket.m_Nickname;
         item.profileImageUrl = spacket.m_Profile;

         item.prizeMoney = spacket.m_PrizeMoney;
         item.rank_grade = spacket.m_RankGrade;

         item.bot = false;

         item.self = false;
         item.stat = spacket.m_Stats;
         item.is_master = spacket.m_IsMaster;

         item.character_info = spacket.m_Equips;
         CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(item);

         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetUserInfo(item);
            PVP_FriendlyMatch.instance.InviteEnd(item.slotNum);
         }
      }
   }

   /// <summary>
   /// Removes the first list entry whose user code matches and clears the slot in the panel. The
   /// panel is updated even when no entry matched.
   /// </summary>
   void ProcessLeaveUserNotify(string message)
   {
      PVPServer.SC_LeaveUserNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_LeaveUserNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);

      if (spacket != null)
      {
         PVPUserInfoUI_Item item = null;
         int index = -1;
         for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
         {
            item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (item != null && item.userCode == spacket.m_UserCode)
            {
               index = i;
               break;
            }
         }

         if (index >= 0)
         {
            CommonDataCenter.m_PVPUserInfoUI_ItemList.RemoveAt(index);
         }

         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetLeaveUser(spacket.m_SlotNum);
         }
      }
   }

   /// <summary>
   /// Every entry whose slot equals the new master slot is marked as master and has its ready and
   /// playing flags cleared. The panel receives both the slot and the user code.
   /// </summary>
   void ProcessChangeMasterNotify(string message)
   {
      PVPServer.SC_ChangeMasterNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_ChangeMasterNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
         {
            PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (item != null && item.slotNum == spacket.m_NewMasterSlot)
            {
               CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_ready = false;
               CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_playing = false;
               CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_master = true;
            }
         }

         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetMasterSetting(spacket.m_NewMasterSlot, spacket.m_NewMasterUserCode);
         }
      }
   }

   /// <summary>
   /// Same removal as ProcessLeaveUserNotify, but matched by slot number. When KickProcess returns
   /// true for the slot, the friendly-match panel is hidden.
   /// </summary>
   void ProcessKickUserNotify(string message)
   {
      PVPServer.SC_KickUserNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_KickUserNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         PVPUserInfoUI_Item item = null;
         int index = -1;
         for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
         {
            item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (item != null && item.slotNum == spacket.m_SlotNum)
            {
               index = i;
               break;
            }
         }

         if (index >= 0)
         {
            CommonDataCenter.m_PVPUserInfoUI_ItemList.RemoveAt(index);
         }

         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetLeaveUser(spacket.m_SlotNum);
            if (PVP_FriendlyMatch.instance.KickProcess(spacket.m_SlotNum))
            {
               PanelManager.ShowPanel("PVP_FriendlyMatch", false);
            }
         }
      }
   }

   /// <summary>
   /// Marks the first entry in the slot as ready and as neither master nor playing. The panel
   /// receives the packet's m_IsReady flag along with the slot.
   /// </summary>
   void ProcessReadyGameNotify(string message)
   {
      PVPServer.SC_ReadyGameNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_ReadyGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         for (int i = 0; i < CommonDataCenter.m_PVPUserInfoUI_ItemList.Count; i++)
         {
            PVPUserInfoUI_Item item = CommonDataCenter.m_PVPUserInfoUI_ItemList[i];
            if (item != null && item.slotNum == spacket.m_SlotNum)
            {
               CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_playing = false;
               CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_master = false;
               CommonDataCenter.m_PVPUserInfoUI_ItemList[i].is_ready = true;
               break;
            }
         }

         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetReadyGame(spacket.m_IsReady, spacket.m_SlotNum);
         }
      }
   }

   /// <summary>
   /// Only the four listed error codes show a popup; NO_ERROR and any other code do nothing.
   /// </summary>
   void ProcessChangeRoomInfo(string message)
   {
      PVPServer.SC_ChangeRoomInfoRes spacket = JsonMapper.ToPacketObject<PVPServer.SC_ChangeRoomInfoRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         switch (spacket.m_ErrorCode)
         {
            case PVPServer.ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_INFO_NOTCHANGE"), null, PopupColorType.Blue, false);
               break;

            case PVPServer.ePVPErrorCode.ERR_INCORRECT_PARAM:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_INCORRECT_PARAM"), null, PopupColorType.Blue, false);
               break;

            case PVPServer.ePVPErrorCode.ERR_ROOM_NOTMASTER:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_ROOM_NOTMASTER"), null, PopupColorType.Blue, false);
               break;

            case PVPServer.ePVPErrorCode.ERR_STATE_NOT_ALLOW:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_STATE_NOT_ALLOW"), null, PopupColorType.Blue, false);
               break;
         }
      }
   }

   /// <summary>
   /// Applies the new theme and hole count to the friendly-match panel when it is present.
   /// </summary>
   void ProcessChangeRoomInfoNotify(string message)
   {
      PVPServer.SC_ChangeRoomInfoNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_ChangeRoomInfoNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         if (PVP_FriendlyMatch.instance != null)
         {
            PVP_FriendlyMatch.instance.SetThemeChange(spacket.m_Theme, spacket.m_HoleCount);
         }
      }
   }

   /// <summary>
   /// On success, switches GameMode to the PVP game mode and records the room sequence id; failures
   /// cause no action.
   /// </summary>
   void ProcessCreateRoom(string message)
   {
      PVPServer.SC_CreateRoomRes spacket = JsonMapper.ToPacketObject<PVPServer.SC_CreateRoomRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket.m_ErrorCode == PVPServer.ePVPErrorCode.NO_ERROR)
      {
         CommonDataCenter.GameMode = eGameMode.PvpModeGame;
         CommonDataCenter.m_PVPRoomIndex = spacket.m_SeqRoomID;
      }
      else
      {
      }
   }

   /// <summary>
   /// Reports matchmaking entry errors. A shortage of tokens or gold offers the matching charge
   /// popup through SendMessage on the top bar's GameObject, which calls OnButton_ChargeTeepeg or
   /// OnButton_ChargeGold by name. State-not-allowed closes the match popup and reloads the PVP
   /// scene after the player confirms.
   /// </summary>
   void ProcessMatchEntrance(string message)
   {
      PVPServer.SC_MatchEntranceRes spacket = JsonMapper.ToPacketObject<PVPServer.SC_MatchEntranceRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         switch (spacket.m_ErrorCode)
         {
            case PVPServer.ePVPErrorCode.NO_ERROR:
               break;

            case PVPServer.ePVPErrorCode.ERR_GAME_NOT_ENOUGH_TEE:
               PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => { instance.SendMessage("OnButton_ChargeTeepeg"); }, null, PopupColorType.Yellow);
               break;

            case PVPServer.ePVPErrorCode.ERR_GAME_NOT_ENOUGH_GOLD:
               PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => { instance.SendMessage("OnButton_ChargeGold"); }, null, PopupColorType.Yellow);
               break;

            case PVPServer.ePVPErrorCode.ERR_DISQUALIFICATION:
               PopupManager.ViewPopup1(Localization.Get("ERR_DISQUALIFICATION"), null, PopupColorType.Yellow, false);
               break;

            case PVPServer.ePVPErrorCode.ERR_STATE_NOT_ALLOW:
               PopupManager.ViewPopup1(Localization.Get("ERR_STATE_NOT_ALLOW_RESTART"), () =>
               {
                  UIPanel uiPanel = PanelManager.GetPanel("Popup_PVPMatch");
                  if (uiPanel != null)
                  {
                     PVP_Popup_Match popup_Match = uiPanel.GetComponent<PVP_Popup_Match>();
                     if (popup_Match != null)
                     {
                        popup_Match.gameObject.SetActive(false);
                     }
                  }
                  CommonDataCenter.TransitScenePVPMode();
               }, PopupColorType.Blue, false);
               break;

            case PVPServer.ePVPErrorCode.ERR_MATCH_FAILED_START_BATTLE_ERROR:
            case PVPServer.ePVPErrorCode.ERR_SHUFFLE_MAP_ERROR:
            case PVPServer.ePVPErrorCode.ERR_MATCH_TASKAFTER_FAILED:
            case PVPServer.ePVPErrorCode.ERR_MATCH_MAPGROUP_INCORRECT:
            case PVPServer.ePVPErrorCode.ERR_START_BATTLE_FAILED:
            {
               // The localization key is built from the enum name, for example
               // PVP_POPUP_ERR_SHUFFLE_MAP_ERROR, so each of these five codes needs a matching
               // entry.
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_" + spacket.m_ErrorCode), () =>
               {
                  UIPanel uiPanel = PanelManager.GetPanel("Popup_PVPMatch");
                  if (uiPanel != null)
                  {
                     PVP_Popup_Match popup_Match = uiPanel.GetComponent<PVP_Popup_Match>();
                     if (popup_Match != null)
                     {
                        popup_Match.gameObject.SetActive(false);
                     }
                  }
               }, PopupColorType.Blue, false);
               break;
            }
         }
      }
   }

   /// <summary>
   /// Only ERR_ROOM_ISSUED_GAME_FAILED is handled: the match popup is closed and an info popup is
   /// shown.
   /// </summary>
   void ProcessMatchCancel(string message)
   {
      PVPServer.SC_MatchCancelRes spacket = JsonMapper.ToPacketObject<PVPServer.SC_MatchCancelRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         switch (spacket.m_ErrorCode)
         {
            case PVPServer.ePVPErrorCode.ERR_ROOM_ISSUED_GAME_FAILED:
               UIPanel uiPanel = PanelManager.GetPanel("Popup_PVPMatch");
               if (uiPanel != null)
               {
                  PVP_Popup_Match popup_Match = uiPanel.GetComponent<PVP_Popup_Match>();
                  if (popup_Match != null)
                  {
                     popup_Match.gameObject.SetActive(false);
                  }
               }
               PopupManager.ViewPopup1(Localization.Get("POPUP1_195"), null, PopupColorType.Blue, false);
               break;
            default:
               break;
         }
      }
   }

   /// <summary>
   /// A successful match start is applied after a coroutine delay; other results are ignored.
   /// </summary>
   void ProcessMatchStartNotify(string message)
   {
      PVPServer.SC_StartMatchNoti spacket = JsonMapper.ToPacketObject<PVPServer.SC_StartMatchNoti>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null && spacket.m_ErrorCode == PVPServer.ePVPErrorCode.NO_ERROR)
      {
         StartCoroutine(_ProcessMatchStartNotify(spacket));
      }
      else
      {
      }
   }

   /// <summary>
   /// Waits two seconds, then sets balances, resets and fills the shared game state, rebuilds the
   /// room user list from m_Players, closes the match popup and sends the game-start log. It runs
   /// as a coroutine on this component, so it stops if the top bar is destroyed or deactivated
   /// during the wait.
   /// </summary>
   IEnumerator _ProcessMatchStartNotify(PVPServer.SC_StartMatchNoti spacket)
   {
      yield return new WaitForSeconds(2f);

      if (PVP_FriendlyMatch.instance != null)
      {
         PVP_FriendlyMatch.instance.SetMatchState(eFriendlyMatchState.WithChallengers);
      }

      // Asset slots: 0 is cash, 1 is gold and 2 is tokens. Cash and tokens are cast to short for
      // their setters.
      CommonDataCenter.SetGOLD(spacket.m_Assets[1]);
      CommonDataCenter.SetCASH((short)spacket.m_Assets[0]);
      CommonDataCenter.SetTEEPEG((short)spacket.m_Assets[2]);

      {
         CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
         CommonDataCenter.GameMode = spacket.m_PlayMode;
         CommonDataCenter.m_PVPModeData.Init();
         CommonDataCenter.Provider.FinishHoleCount = 0;
         CommonDataCenter.Provider.SetMapIndices(spacket.m_MapIDs);
         CommonDataCenter.Provider.SetThemeCode(spacket.m_Theme);
         CommonDataCenter.m_BattleGameType = spacket.m_GameType;
         CommonDataCenter.m_TotalHoleCount = spacket.m_HoleCount;
         CommonDataCenter.m_ConnectedRoomIndex = spacket.m_SeqRoomID;
         CommonDataCenter.m_ConnectedGameIndex = spacket.m_SeqGameID;
         CommonDataCenter.m_PVPModeData.roomIndex = spacket.m_SeqRoomID;
         CommonDataCenter.m_PVPModeData.gameIndex = spacket.m_SeqGameID;
         CommonDataCenter.m_ConnectedServerIP = PVPConnector.Instance.m_ServerID;
         CommonDataCenter.m_PVPLimitTime = spacket.m_GameTime;
         CommonDataCenter.m_PVPModeData.m_LimitTimeMins = spacket.m_GameTime;
         CommonDataCenter.m_PVPLimitDateTime = DateTime.Now.AddMinutes(spacket.m_GameTime);
         // The room list is cleared before the loop, so afterwards it holds exactly the players in
         // the packet.
         CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
         CommonDataCenter.m_PVPBotDataCachingList.Clear();
         CommonDataCenter.m_progressGameInfo.shot_init.Reset();
         // Reset with the first map id, so m_MapIDs must contain at least one entry.
         CommonDataCenter.m_progressHoleScore.Reset(spacket.m_MapIDs[0]);

         for (int i = 0; i < spacket.m_Players.Count; i++)
         {
            RoomUserInfo info = spacket.m_Players[i];
            PVPUserInfoUI_Item item = new PVPUserInfoUI_Item();
            item.slotNum = info.slotnum;
            item.userCode = info.ucode;
            item.exp = info.exp;
            item.userNickname = info.nick;
            item.profileImageUrl = info.profile;
            item.prizeMoney = info.prizemoney;
            item.rank_grade = info.prizegrade;
            // The per-hole score and shot lists start zero-filled with one slot per hole; for
            // example, 3 holes gives [0,0,0].
            item.score = new List<int>(new int[spacket.m_HoleCount]);
            item.count = new List<int>(new int[spacket.m_HoleCount]);
            item.self = info.self;
            item.bot = info.bot;
            item.countryCode = info.countryCode;
            item.character_info = info.equips;
            item.club_item_indics = info.clubs;
            item.ball_item_indics = info.balls;
            item.shotResultNotifyQueue.Clear();
           
            // Bot entries arrive already finished: their totals go into the first hole slot, and
            // their recorded shots replace the empty queue. For the local player, the usable skill
            // count seeds the shot state instead.
            if (info.bot)
            {
               item.game_clear = true;
               item.is_give_up = false;
               item.playHoleCount = spacket.m_HoleCount;
               item.score[0] = info.sumscore;
               item.count[0] = info.sumshotcount;
               item.shotResultNotifyQueue = info.shots;
            }

            else if (info.self)
            {
               CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = info.usableSkillCount;
            }

            CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(item);

            if (PVP_FriendlyMatch.instance != null)
            {
               PVP_FriendlyMatch.instance.SetUserInfo(item);
               // The theme code becomes an enum value only if eFieldTheme defines it; unknown
               // codes fall back to NONE. This runs once per player with the same values.
               eFieldTheme targetTheme = eFieldTheme.NONE;
               if (Enum.IsDefined(typeof(eFieldTheme), spacket.m_Theme))
               {
                  targetTheme = (eFieldTheme) spacket.m_Theme;
               }
               PVP_FriendlyMatch.instance.SetThemeChangeByEnumValue(targetTheme, spacket.m_HoleCount);
            }
         }

         CommonDataCenter.game_environment = spacket.m_Wind;

         CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = spacket.m_Wind.wind_dir;
         CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = spacket.m_Wind.wind_speed;
         CommonDataCenter.m_PlayerOrder = spacket.m_PlayerOrder;

         UIPanel panel = PanelManager.GetPanel("Popup_PVPMatch");
         if (panel != null)
         {
            PVP_Popup_Match popup = panel.GetComponent<PVP_Popup_Match>();
            if (popup != null)
            {
               popup.gameObject.SetActive(false);
            }
         }

         // The log is filled after the asset setters above, so MyTee, MyGold and MyCash record the
         // balances sent with the match start.
         FenretoLog.LOG_GAME_GAMESTART logbody = new FenretoLog.LOG_GAME_GAMESTART();

         logbody.PlayKey = spacket.m_SeqGameID;
         logbody.PlayMode = ((int)spacket.m_PlayMode).ToString();
         logbody.Stage = 0;
         logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
         logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
         logbody.TopClear = CommonDataCenter.m_slog_TopClear;
         logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
         logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
         logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
         logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
         logbody.AutoPlay = "N";
         logbody.UseTee = 1;
         logbody.UseGold = 0;
         logbody.UseCash = 0;
         logbody.MyTee = CommonDataCenter.GetTEEPEG();
         logbody.MyGold = CommonDataCenter.GetGOLD();
         logbody.MyCash = CommonDataCenter.GetCASH();
         CommonDataCenter.m_slog_GetStoneLv1.Init();

         FenretoLogManager.Instance.SendLog_GAME_GAMESTART(logbody);

         // Keeps the game sequence id for later log records.
         CommonDataCenter.m_slog_GameSeq = spacket.m_SeqGameID;

      }
   }

   /// <summary>
   /// Starts a game from a room. It applies the same shared state as the match path without any
   /// delay, takes the local player's balances from the per-user asset map, then loads the in-game
   /// scene and logs the start.
   /// </summary>
   void ProcessStartGameNotify(string message)
   {
      PVPServer.SC_StartGameNotiAll spacket = JsonMapper.ToPacketObject<PVPServer.SC_StartGameNotiAll>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null && spacket.m_ErrorCode == PVPServer.ePVPErrorCode.NO_ERROR)
      {
         // The fields below are read from the cached reference, which points to the same object as
         // spacket.
         cachedSocialPacket = spacket;

         CommonDataCenter.GameModeGlobal = eGameModeGlobal.PVP;
         CommonDataCenter.GameMode = cachedSocialPacket.m_PlayMode;
         CommonDataCenter.m_PVPModeData.Init();
         CommonDataCenter.Provider.FinishHoleCount = 0;
         CommonDataCenter.Provider.SetMapIndices(cachedSocialPacket.m_MapIDs);
         CommonDataCenter.Provider.SetThemeCode(cachedSocialPacket.m_Theme);
         CommonDataCenter.m_BattleGameType = cachedSocialPacket.m_GameType;
         CommonDataCenter.m_TotalHoleCount = cachedSocialPacket.m_HoleCount;
         CommonDataCenter.m_ConnectedRoomIndex = cachedSocialPacket.m_SeqRoomID;
         CommonDataCenter.m_ConnectedGameIndex = cachedSocialPacket.m_SeqGameID;
         CommonDataCenter.m_PVPModeData.roomIndex = cachedSocialPacket.m_SeqRoomID;
         CommonDataCenter.m_PVPModeData.gameIndex = cachedSocialPacket.m_SeqGameID;
         CommonDataCenter.m_ConnectedServerIP = PVPConnector.Instance.m_ServerID;
         CommonDataCenter.m_PVPLimitTime = cachedSocialPacket.m_GameTime;
         CommonDataCenter.m_PVPModeData.m_LimitTimeMins = cachedSocialPacket.m_GameTime;
         CommonDataCenter.m_PVPLimitDateTime = DateTime.Now.AddMinutes(cachedSocialPacket.m_GameTime);
         CommonDataCenter.m_PVPUserInfoUI_ItemList.Clear();
         CommonDataCenter.m_PVPBotDataCachingList.Clear();
         CommonDataCenter.m_progressGameInfo.shot_init.Reset();
         CommonDataCenter.m_progressHoleScore.Reset(cachedSocialPacket.m_MapIDs[0]);
         for (int i = 0; i < cachedSocialPacket.m_Players.Count; i++)
         {
            RoomUserInfo info = cachedSocialPacket.m_Players[i];
            // Assets are keyed by the user code as text. Only the entry whose code matches the
            // local user code is applied, together with that player's skill count.
            if (PacketManager.Instance.userCode.Get() == info.ucode)
            {
               string key = info.ucode.ToString();
               CommonDataCenter.SetGOLD(spacket.m_Assets[key][1]);
               CommonDataCenter.SetCASH((short)spacket.m_Assets[key][0]);
               CommonDataCenter.SetTEEPEG((short)spacket.m_Assets[key][2]);
               CommonDataCenter.m_progressGameInfo.shot_init.remain_skill_count = info.usableSkillCount;
            }

            PVPUserInfoUI_Item item = new PVPUserInfoUI_Item();
            item.slotNum = info.slotnum;
            item.userCode = info.ucode;
            item.exp = info.exp;
            item.userNickname = info.nick;
            item.profileImageUrl = info.profile;
            item.prizeMoney = info.prizemoney;
            item.rank_grade = info.prizegrade;
            item.score = new List<int>(new int[cachedSocialPacket.m_HoleCount]);
            item.count = new List<int>(new int[cachedSocialPacket.m_HoleCount]);
            
            item.bot = info.bot;
            item.self = info.self;
            item.countryCode = info.countryCode;
            item.character_info = info.equips;
            item.club_item_indics = info.clubs;
            item.ball_item_indics = info.balls;
            // Unlike the match path, every player's shot queue is taken from the packet, whether
            // bot or not.
            item.shotResultNotifyQueue = info.shots;
            CommonDataCenter.m_PVPUserInfoUI_ItemList.Add(item);
         }

         CommonDataCenter.game_environment = spacket.m_Wind;

         CommonDataCenter.m_progressGameInfo.shot_init.wind_dir = spacket.m_Wind.wind_dir;
         CommonDataCenter.m_progressGameInfo.shot_init.wind_speed = spacket.m_Wind.wind_speed;

         // The lobby music is stopped before the scene change is requested.
         SoundManager.StopBGMStageMain();

         SceneChanger.instance.LoadLevel("Scene_InGameGlobal");

         FenretoLog.LOG_GAME_GAMESTART logbody = new FenretoLog.LOG_GAME_GAMESTART();

         logbody.PlayKey = spacket.m_SeqGameID;
         logbody.PlayMode = ((int)spacket.m_PlayMode).ToString();
         logbody.Stage = 0;
         logbody.Level = CommonDataCenter.m_userInfo.GetLevel();
         logbody.Grade = CommonDataCenter.m_userInfo.GetGrade();
         logbody.TopClear = CommonDataCenter.m_slog_TopClear;
         logbody.RecentlyStage = CommonDataCenter.m_slog_RecentlyStage;
         logbody.RStageResult = CommonDataCenter.m_slog_RStageResult;
         logbody.TotalPlayCnt = CommonDataCenter.m_slog_TotalPlayCnt;
         logbody.EquipSkin = CommonDataCenter.m_slog_EquipSkin;
         logbody.AutoPlay = "N";
         logbody.UseTee = 1;
         logbody.UseGold = 0;
         logbody.UseCash = 0;
         logbody.MyTee = CommonDataCenter.GetTEEPEG();
         logbody.MyGold = CommonDataCenter.GetGOLD();
         logbody.MyCash = CommonDataCenter.GetCASH();
         CommonDataCenter.m_slog_GetStoneLv1.Init();

         FenretoLogManager.Instance.SendLog_GAME_GAMESTART(logbody);

         CommonDataCenter.m_slog_GameSeq = spacket.m_SeqGameID;

      }
   }

   /// <summary>
   /// Clears the connector's room-create flag on any decoded reply, then maps errors to popups. A
   /// failed battle start shows the same token-charge offer as a token shortage.
   /// </summary>
   void ProcessStartGame(string message)
   {
      PVPServer.SC_StartGameRes spacket = JsonMapper.ToPacketObject<PVPServer.SC_StartGameRes>(message, PacketManager.Instance.asy, PacketManager.Instance.compressCD);
      if (spacket != null)
      {
         PVPConnector.Instance.m_RoomCreate = false;

         switch (spacket.m_ErrorCode)
         {
            case PVPServer.ePVPErrorCode.ERR_ROOM_NOTMASTER:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_NOTMASTER"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_ROOM_EMPTY:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_EMPTY"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_ROOM_ALREADY_STARTGAME:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_ALREADY_STARTGAME"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_ROOM_NOT_ALLREADYUSER:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_NOT_ALLREADYUSER"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_SHUFFLE_MAP_ERROR:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_SHUFFLE_MAP_ERROR"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_START_BATTLE_FAILED:
               PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => { instance.SendMessage("OnButton_ChargeTeepeg"); }, null, PopupColorType.Yellow);
               break;
            case PVPServer.ePVPErrorCode.ERR_FAILED_CREATING_GAME_DATA:
               PopupManager.ViewPopup1(Localization.Get("PVP_POPUP_ERR_FAILED_CREATING_GAME_DATA"), null, PopupColorType.Blue, false);
               break;
            case PVPServer.ePVPErrorCode.ERR_GAME_NOT_ENOUGH_TEE:
               PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => { instance.SendMessage("OnButton_ChargeTeepeg"); }, null, PopupColorType.Yellow);
               break;
            case PVPServer.ePVPErrorCode.ERR_GAME_NOT_ENOUGH_GOLD:
               PopupManager.ViewPopup2(Localization.Get("POPUP2_03"), () => { instance.SendMessage("OnButton_ChargeGold"); }, null, PopupColorType.Yellow);
               break;
         }
      }
   }

   /// <summary>
   /// Chat packets are decoded with fixed arguments instead of the PacketManager key and
   /// compression setting used for PVP packets. The decoded notify goes to SetNotifyText, which
   /// ignores a null notify.
   /// </summary>
   void ProcessUserNotifyBroadCast(string message)
   {
      ChatServer.SC_UserNotifyBroadCast rpacket = JsonMapper.ToPacketObject<ChatServer.SC_UserNotifyBroadCast>(message, string.Empty, false);

      SetNotifyText(rpacket.userNotify);
   }

   #endregion
   #endregion

   /// <summary>
   /// Each charge button replays the cash shop's TweenScale from its start and opens the shop on
   /// one tab; this one opens the CASH tab. They go through the static instance and need LoadPopup
   /// to have found the panel.
   /// </summary>
   public void OnButton_ChargeTrophy()
   {
      SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

      instance.popup_CashShop.gameObject.GetComponent<TweenScale>().ResetToBeginning();
      instance.popup_CashShop.gameObject.GetComponent<TweenScale>().enabled = true;
      instance.popup_CashShop.Activate(eGlobal_ItemType.CASH);
   }

   /// <summary>
   /// Opens the shop on the GOLD tab; it is also called by name through SendMessage from the
   /// gold-shortage popups.
   /// </summary>
   public void OnButton_ChargeGold()
   {
      SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

      instance.popup_CashShop.gameObject.GetComponent<TweenScale>().ResetToBeginning();
      instance.popup_CashShop.gameObject.GetComponent<TweenScale>().enabled = true;
      instance.popup_CashShop.Activate(eGlobal_ItemType.GOLD);
   }

   /// <summary>
   /// Opens the PLAY_TOKEN tab; it is also called by name through SendMessage from the
   /// token-shortage popups.
   /// </summary>
   public void OnButton_ChargeTeepeg()
   {
      SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);

      instance.popup_CashShop.gameObject.GetComponent<TweenScale>().ResetToBeginning();
      instance.popup_CashShop.gameObject.GetComponent<TweenScale>().enabled = true;
      instance.popup_CashShop.Activate(eGlobal_ItemType.PLAY_TOKEN);
   }

   /// <summary>
   /// Plays the basic button sound two times in a row and does nothing else.
   /// </summary>
   public void OnButton_Event()
   {
      SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
      SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
   }
}
