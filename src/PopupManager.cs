/*
 * Keeps one manager instance that survives scene loads and holds the popup prefabs. Its static
 * methods each create a popup panel through PanelManager under a fresh GUID name, fetch the popup
 * component, and pass it that name along with the caller's text and callbacks. Popups use the name
 * to remove their own panel, so several popups can be open at once. A shared flag lets a popup
 * opened for a forced login move block further type-one popups until it is confirmed. Static
 * helpers also pick the popup color from the current scene, report whether any listed popup is
 * open, and dismiss one popup on Escape.
 */
using UnityEngine;
using System;

/// <summary>
/// 팝업 Color
/// </summary>
public enum PopupColorType
{
	Blue = 1,
	Yellow = 0,
};


public class PopupManager : MonoBehaviour {
    public GameObject pfPopupType1;
    public GameObject pfBluePopupType1;
    public GameObject pfPopupType2;
    public GameObject pfBluePopupType2;
    public GameObject pfInvitePopup;
    public GameObject pfCommonBlindPanel;
    public GameObject pfNoticePopup;
    public GameObject pfInGameNotify;
    public GameObject pfInGameNotifyTop;
    public GameObject pfEquipNotifyTop;
    public GameObject pfPopupUseGold;
    public GameObject pfPopupUseWealth;
    public GameObject pfPopupTextBox;
    public GameObject pfPopupChannelOption;
    public GameObject pfPopupAgreeAlarm;
    public GameObject pfPopupAskTutorial;

    public GameObject pfPopupChallengeRecharge;
    public GameObject pfPopupQuickBuy;

    /// <summary>
    /// The single live instance, replaced by each new PopupManager that wakes.
    /// </summary>
    static PopupManager m_instance = null;

    /// <summary>
    /// While this is true, the first ViewPopup1 overload drops new requests; only that popup's
    /// wrapped confirm callback clears it.
    /// </summary>
    private bool isForecLoginMove;//로그인 이동시 강제 적용

    void Awake()
    {
        // The newest manager wins: the earlier one's GameObject is destroyed before this one takes
        // over, so only the latest instance supplies prefabs.
        if (m_instance != null)
		{
			if(m_instance.gameObject != null)
			{
				GameObject.Destroy( m_instance.gameObject );
				m_instance = null;
			}
		}
        // Keeps this manager alive across scene loads, which the static methods rely on.
        GameObject.DontDestroyOnLoad( this );
        m_instance = this;
        isForecLoginMove = false;
    }

    /// <summary>
    /// 팝업타입1 보기
    /// </summary>
    public static void ViewPopup1(string message,System.Action confirmCallBack = null,PopupColorType colorType = PopupColorType.Blue,bool foreceLoginMove = false)
    {
        // Shows nothing when no manager exists or when a forced-login-move popup is already open.
        if (m_instance == null)
            return;

        if (m_instance.isForecLoginMove)
            return;

        // For example, a call with foreceLoginMove true sets the flag, and every later call here
        // returns early until the user confirms this popup. A call with false leaves the flag
        // false.
        m_instance.isForecLoginMove = foreceLoginMove;

		// Appending an empty string turns the GUID into text. This gives each popup a unique panel
		// name, which it later passes back to PanelManager to remove itself.
		string panelName = Guid.NewGuid() +string.Empty;
		// The prefab is chosen by the scene-based GetPopupColor: the yellow prefab when it reports
		// Yellow, and the blue one otherwise.
		UIPanel uip = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType1 : m_instance.pfBluePopupType1, panelName, true, eCameraType.POPUP);
		if (uip != null)
		{
			Popup1 popup = uip.GetComponent<Popup1>();
			if (popup != null)
			{
                // The wrapped confirm action runs the caller's callback first, then clears the
                // forced-login flag, checking that a manager still exists.
                popup.Initialize(panelName, message, () =>
                {
                    if (confirmCallBack != null)
                    {
                        confirmCallBack();
                    }
                    if (m_instance != null)
                    {
                        m_instance.isForecLoginMove = false;
                    }
                    
                    });
			}
		}
    }

	/// <summary>
	/// 팝업타입1 보기 (폰트 사이즈 변경)
	/// </summary>
	public static void ViewPopup1(string message, System.Action confirmCallBack, PopupColorType colorType, int fontSize)
	{
		// This overload does not read or set the forced-login flag, so it shows even while a
		// forced-login-move popup is open.
		string panelName = Guid.NewGuid() + string.Empty;
		UIPanel uip = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType1 : m_instance.pfBluePopupType1, panelName, true, eCameraType.POPUP);
		
		Popup1 popup = uip.GetComponent<Popup1>();
		// The font size is set on the label before Initialize writes the text.
		popup.contentLabel.fontSize = fontSize;
		popup.Initialize(panelName, message, confirmCallBack);
	}

    /// <summary>
    /// 팝업타입2 보기
    /// </summary>
    public static void ViewPopup2(string message, System.Action confirmCallBack, System.Action cancelCallBack, PopupColorType colorType = PopupColorType.Yellow)
    {
		// Follows the same creation path as ViewPopup1, but chooses the Popup2 prefabs by scene
		// color and passes both callbacks on for the two buttons.
		string panelName = Guid.NewGuid() +string.Empty;
        UIPanel uip = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType2 : m_instance.pfBluePopupType2, panelName, true, eCameraType.POPUP);

		Popup2 popup = uip.GetComponent<Popup2>();
		popup.Initialize(panelName, message, confirmCallBack, cancelCallBack);
    }

	/// <summary>
	/// 팝업타입2 보기 (폰트 사이즈 변경)
	/// </summary>
	public static void ViewPopup2(string message, System.Action confirmCallBack, System.Action cancelCallBack, PopupColorType colorType, int fontSize)
	{
		string panelName = Guid.NewGuid() + string.Empty;
		UIPanel uip = PanelManager.CreatePanel((GetPopupColor() == PopupColorType.Yellow) ? m_instance.pfPopupType2 : m_instance.pfBluePopupType2, panelName, true, eCameraType.POPUP);

		Popup2 popup = uip.GetComponent<Popup2>();
		// Sets the font size before Initialize, as in the matching ViewPopup1 overload.
		popup.contentLabel.fontSize = fontSize;
		popup.Initialize(panelName, message, confirmCallBack, cancelCallBack);
	}
     
    public static void ViewPopupPVPInvite(string userNickname, string userProfileUrl,System.Action confirmCallBack, System.Action cancelCallBack)
    {
		string panelName = Guid.NewGuid() + string.Empty;
		// The invite prefab has no color variant; the nickname, profile URL and both callbacks go
		// to Popup_PVPInvite.
		UIPanel uip = PanelManager.CreatePanel(m_instance.pfInvitePopup, panelName, true, eCameraType.POPUP);
		Popup_PVPInvite popup = uip.GetComponent<Popup_PVPInvite>();
        popup.Initialize(panelName, userNickname,userProfileUrl, confirmCallBack, cancelCallBack);
    }
    public static void ViewLoginNotice(string message, System.Action confirmCallBack)
    {
		string panelName = Guid.NewGuid() + string.Empty;
		UIPanel uip = PanelManager.CreatePanel(m_instance.pfNoticePopup, panelName, true, eCameraType.POPUP);
		Popup_Notice popup = uip.GetComponent<Popup_Notice>();
        popup.Initialize(panelName, message, confirmCallBack);
    }

    /// <summary>
    /// Each call gets a fresh name, so repeated messages create separate panels; 15f is passed to
    /// Initialize as its float argument.
    /// </summary>
    public static void ViewInGameNotify(string message)
    {
		if (m_instance == null) {
			return;
		}

        string panelName = Guid.NewGuid() + string.Empty;
        UIPanel uip = PanelManager.CreatePanel(m_instance.pfInGameNotify, panelName, true, eCameraType.POPUP);
        if (uip != null)
        {
            Popup_InGameNotify popup = uip.GetComponent<Popup_InGameNotify>();
            if (popup != null)
            {
                popup.Initialize(panelName, message, 15f);
            }
        }
    }

    /// <summary>
    /// Same as ViewInGameNotify, but uses the top notify prefab.
    /// </summary>
    public static void ViewInGameNotifyTop(string message) {
		if (m_instance == null) {
			return;
		}

        string panelName = Guid.NewGuid() + string.Empty;
        UIPanel uip = PanelManager.CreatePanel(m_instance.pfInGameNotifyTop, panelName, true, eCameraType.POPUP);
        if (uip != null) {
            Popup_InGameNotify popup = uip.GetComponent<Popup_InGameNotify>();
            if (popup != null) {
                popup.Initialize(panelName, message, 15f);
            }
        }
    }

    /// <summary>
    /// Uses one fixed panel name, so a second call finds the existing panel through GetPanel and
    /// re-initializes it instead of creating another.
    /// </summary>
    public static void ViewEquipNotifyTop() {
        string panelName = "ViewEquipNotifyTop";
        UIPanel uip = PanelManager.GetPanel("ViewEquipNotifyTop");
        if (uip != null) {
            Popup_InGameNotify popup = uip.GetComponent<Popup_InGameNotify>();
            if (popup != null) {
                popup.Initialize(panelName, 15f);
            }
        }
        else {
            // Only on a miss is the prefab created under that fixed name, which the next call will
            // then find.
            uip = PanelManager.CreatePanel(m_instance.pfEquipNotifyTop, panelName, true, eCameraType.POPUP);
            Popup_InGameNotify popup = uip.GetComponent<Popup_InGameNotify>();
            if (popup != null) {
                popup.Initialize(panelName, 15f);
            }
        }
    }

    /// <summary>
    /// Returns the blind panel prefab itself rather than a created panel, or null before any
    /// manager has woken.
    /// </summary>
    public static GameObject GetCommonBlindPanel()
	{
		if (m_instance != null)
			return m_instance.pfCommonBlindPanel;
		else
			return null; 
	}

    /// <summary>
    /// Gold구매
    /// </summary>
    public static void ViewPopupUseGold(string message,int goldAmount,bool ableToBuy, System.Action confirmCallBack, System.Action closeCallBack)
    {
        // The gold amount and the ableToBuy flag go straight to Popup_UseGold, together with the
        // confirm and close callbacks.
        string panelName = Guid.NewGuid() + string.Empty;
        UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupUseGold, panelName, true, eCameraType.POPUP);
        Popup_UseGold popup = uip.GetComponent<Popup_UseGold>();
        popup.Initialize(panelName, message, goldAmount, ableToBuy, confirmCallBack, closeCallBack);
    }
    /// <summary>
	/// Wealth 사용하기
	/// </summary>
    public static void ViewPopupUseWealth(string message, bool isBuy, Shared.eGlobal_ItemType type, int amount, System.Action confirmCallBack, System.Action closeCallBack)
    {
        string panelName = Guid.NewGuid() + string.Empty;
        UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupUseWealth, panelName, true, eCameraType.POPUP);
        Popup_UseWealth popup = uip.GetComponent<Popup_UseWealth>();
        popup.Initialize(panelName, message,isBuy, type, amount, confirmCallBack, closeCallBack);
    }
    
    public static void ViewPopupTextBox(string title, string message, System.Action confirmCallBack , PopupColorType colorType = PopupColorType.Yellow , UIWidget.Pivot msgPivot = UIWidget.Pivot.Center , int msgFontSize = 18)
    {
        string panelName = Guid.NewGuid() + string.Empty;
        UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupTextBox, panelName, true, eCameraType.POPUP);
        Popup_TextBox popup = uip.GetComponent<Popup_TextBox>();
        // The font size and pivot are set on the description label before Initialize runs.
        popup.Label_Description.fontSize = msgFontSize;
        popup.Label_Description.pivot = msgPivot;
        // This is true exactly when GetPopupColor reports Yellow, and it is passed as Initialize's
        // last argument.
        bool isBlueSet = (GetPopupColor() == PopupColorType.Yellow) ? true : false;
        popup.Initialize(panelName, title, message, confirmCallBack, isBlueSet);
    }

    public static void ViewPopupChannelOption(NMChannel channel, NMResult result, System.Action leftFunc, System.Action rightFunc, System.Action closeFunc = null,string prevPlayerID = "")
    {
		string panelName = Guid.NewGuid() + string.Empty;
		UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupChannelOption, panelName, true, eCameraType.POPUP);
		Popup_SelectChannelOption popup = uip.GetComponent<Popup_SelectChannelOption>();
		// The channel, the result, the left, right and optional close actions, and the previous
		// player ID all pass through unchanged.
		popup.Initialize(panelName, channel, result,leftFunc,rightFunc, closeFunc, prevPlayerID);
    }

	/// <summary>
	/// showingSec defaults to 2 and fadeOutSec to 0.5; both are forwarded to Popup_AgreeAlarm.
	/// </summary>
	public static void ViewAgreeAlarm(string message, float showingSec = 2f, float fadeOutSec = .5f)
	{
		string panelName = Guid.NewGuid() + string.Empty;
		UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupAgreeAlarm, panelName, true, eCameraType.POPUP);
		Popup_AgreeAlarm popup = uip.GetComponent<Popup_AgreeAlarm>();
		popup.Initialize(panelName, message, showingSec, fadeOutSec);
	}

  public static void ViewAskTutorial(string message, System.Action confirmCallBack, System.Action cancelCallBack) {

    string panelName = Guid.NewGuid() + string.Empty;
    UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupAskTutorial, panelName, true, eCameraType.POPUP);
    Popup_AskTutorial popup = uip.GetComponent<Popup_AskTutorial>();
    popup.Initialize(panelName, message, confirmCallBack, cancelCallBack);
  }

  public static void ViewChallengeRecharge(System.Action confirmCallBack , System.Action cancelCallBack) 
  {
    string panelName = Guid.NewGuid() + string.Empty;
    UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupChallengeRecharge, panelName, true, eCameraType.POPUP);
    Popup_ChallengeRecharge popup = uip.GetComponent<Popup_ChallengeRecharge>();
    // This popup is set up through InitPopup and receives no panel name.
    popup.InitPopup(confirmCallBack,cancelCallBack);
  }

  public static void ViewQuickBuy(int item_idx, Shared.eGlobal_ItemType item_type) {
    string panelName = Guid.NewGuid() + string.Empty;
    UIPanel uip = PanelManager.CreatePanel(m_instance.pfPopupQuickBuy, panelName, true, eCameraType.POPUP);
    Popup_QuickBuy popup = uip.GetComponent<Popup_QuickBuy>();
    popup.Initialize(panelName, item_idx, item_type);
  }


    /// <summary>
    /// Returns Yellow whenever the cash shop panel reports active, which is checked before the
    /// scene. Otherwise it returns Yellow only in the locker room and global shop scenes, and Blue
    /// in any other scene.
    /// </summary>
    private static PopupColorType GetPopupColor()
	{
		if ( Panel_CashShop.isActive() )
		{
			return PopupColorType.Yellow;
		}
		
		string loadedSceneName = Application.loadedLevelName;
		
		switch(loadedSceneName)
		{
		case("Scene_LockerRoom"):
		case("Scene_ShopGlobal"):
			return PopupColorType.Yellow;
			
		default:
			return PopupColorType.Blue;
		}
		
	}
	
	/// <summary>
	/// 현재 팝업이 뜨면 true, 없으면 false
	/// </summary>
	/// <returns></returns>
	public static bool IsPopupActive()
	{
		// Each FindObjectOfType call looks for an active object of that type, and the first hit
		// returns true. Only the types listed here count, so a new popup type must be added here
		// and in PopupEscape to take part.
		if ( GameObject.FindObjectOfType<Popup1>() != null )
			return true;
		
		if ( GameObject.FindObjectOfType<Popup2>() != null )
			return true;

        if (GameObject.FindObjectOfType<Popup3>() != null)
            return true;

        if (GameObject.FindObjectOfType<Popup4>() != null)
            return true;
		
		if ( GameObject.FindObjectOfType<Popup_PVPInvite>() != null ) 
			return true;
        
        if ( GameObject.FindObjectOfType<Popup_Notice>() != null ) 
            return true;

		if ( GameObject.FindObjectOfType<Popup_UseGold>() != null ) 
			return true;

		if ( GameObject.FindObjectOfType<Popup_TextBox>() != null )
			return true;

		if ( GameObject.FindObjectOfType<Popup_AgreeAlarm>() != null )
			return true;

		if ( GameObject.FindObjectOfType<Popup_SelectChannelOption>() != null )
			return true;

    if (GameObject.FindObjectOfType<Popup_AskTutorial>() != null)
      return true;

    if (GameObject.FindObjectOfType<Popup_ChallengeRecharge>() != null)
      return true;

    if (GameObject.FindObjectOfType<Popup_QuickBuy>() != null)
      return true;

		return false;
	}
	
	/// <summary>
	/// Esc 키 누를시 팝업에 따른 처리
	/// </summary>
	public static void PopupEscape()
	{
		// Handles at most one popup per call, checked in this fixed order. The first popup found
		// gets its dismiss action: confirm or OK for single-button popups, and cancel, deny, close
		// or hide for the rest. For example, with a Popup1 and a Popup2 both open, Escape confirms
		// the Popup1 and leaves the Popup2 for the next press.
		Popup1 popup1 = GameObject.FindObjectOfType<Popup1>();
		if (popup1 != null)
		{
			popup1.OnButton_Confirm();
			return;
		}
		
		Popup2 popup2 = GameObject.FindObjectOfType<Popup2>();
		if (popup2 != null)
		{
			// Two-button popups are cancelled rather than confirmed on Escape.
			popup2.OnButton_Cancel();
			return;
		}

        Popup3 popup3 = GameObject.FindObjectOfType<Popup3>();
        if (popup3 != null)
        {
            popup3.OnButton_Confirm();
            return;
        }

        Popup4 popup4 = GameObject.FindObjectOfType<Popup4>();
        if (popup4 != null)
        {
            popup4.OnButton_Cancel();
            return;
        }
		
		Popup_PVPInvite invite = GameObject.FindObjectOfType<Popup_PVPInvite>();
		if (invite != null)
		{
			invite.OnButton_Deny();
			return;
		}
        
        Popup_Notice noticePopup = GameObject.FindObjectOfType<Popup_Notice>();
        if (noticePopup != null)
        {
            noticePopup.OnButton_Confirm();
            return;
        }

		Popup_UseGold gold = GameObject.FindObjectOfType<Popup_UseGold>();
		if (gold != null)
		{
			gold.OnButton_Close();
			return;
		}

		Popup_TextBox textBox = GameObject.FindObjectOfType<Popup_TextBox>();
		if (textBox != null)
		{
			textBox.OnClick_OK();
			return;
		}

		Popup_AgreeAlarm popupAlarm = GameObject.FindObjectOfType<Popup_AgreeAlarm>();
		if (popupAlarm != null)
		{
			popupAlarm.Hide();
			return;
		}

		Popup_SelectChannelOption popupChannelOption = GameObject.FindObjectOfType<Popup_SelectChannelOption>();
		if(popupChannelOption != null)
		{
			popupChannelOption.OnButton_Close();
			return;
		}

    Popup_AskTutorial popupAskTute = GameObject.FindObjectOfType<Popup_AskTutorial>();
    if (popupAskTute != null) {
      popupAskTute.OnButton_Cancel();
      return;
    }

    Popup_ChallengeRecharge popupChallengeRecharge = GameObject.FindObjectOfType<Popup_ChallengeRecharge>();
    if (popupChallengeRecharge != null) {
      popupChallengeRecharge.OnBtn_Close();
      return;
    }

    Popup_QuickBuy popupQuickBuy = GameObject.FindObjectOfType<Popup_QuickBuy>();
    if (popupQuickBuy != null) {
      popupQuickBuy.OnButton_Cancel();
      return;
    }
	}

	/// <summary>
	/// Returns false when no manager exists; otherwise returns the flag set by the first ViewPopup1
	/// overload.
	/// </summary>
	public static bool IsForceLoginMove()
	{
		if (m_instance != null)
		{
			return m_instance.isForecLoginMove;
		}
		return false;
	}
}
