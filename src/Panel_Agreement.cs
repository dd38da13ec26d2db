/*
 * Shows two policy texts, fetched from the help server and converted from HTML to plain text,
 * beside two checkboxes, and closes only when both are checked. SetData clears the labels and
 * queues both requests, and each success callback fills its own label. Any failure shows a popup
 * whose confirm action calls SetData again, which retries both requests. OnButton_OK resets the
 * boxes before hiding, so the panel reopens unchecked.
 */
using UnityEngine;

/// <summary>
/// 2015-01-30 의무기재사항 형식 변경하며 내용 통합 
/// </summary>
public class Panel_Agreement : MonoBehaviour
{
	public UIToggle Checkbox_Left;
	public UIToggle Checkbox_Right;
	
	public UILabel	Text_LeftPolicy;
	public UILabel	Text_RightPolicy;

	private string			strLeftPolicy;
	private string			strRightPolicy;
	
	/// <summary>
	/// Created lazily in SetData so repeated refreshes reuse one converter; both callbacks depend
	/// on it already existing.
	/// </summary>
	private HtmlToText m_htmlToText;
	private void Start()
	{
		SetData();
	}
	public void SetData()	// 노드 내용이 늦게라도 변경될수 있으니 Refresh 가능하도록 Public
	{
		Text_LeftPolicy.text = string.Empty;
		Text_RightPolicy.text = string.Empty;
		if(m_htmlToText == null)
		{
			m_htmlToText = new HtmlToText();
		}
		WebManager.EnqueueWebRequestCallback(GameServerInfo.HelpAddress + "policy/privacy_agreement.asp?locale=ko", RightPolicyCallback, ErrorCallback, 1); // 개인정보, 오른쪽
		WebManager.EnqueueWebRequestCallback(GameServerInfo.HelpAddress + "policy/terms_of_service.asp?locale=ko", LeftPolicyCallback, ErrorCallback, 1); // 이용약관, 왼쪽
	}
	private void ErrorCallback(string str)
	{
		PopupManager.ViewPopup1(Localization.Get("POPUP1_2") , () => SetData(), PopupColorType.Blue, false);
	}
	private void LeftPolicyCallback(string data) //왼쪽 약관 추가
	{
		strLeftPolicy = m_htmlToText.Convert(data);
		Text_LeftPolicy.text = "\n" + strLeftPolicy;
	}
	private void RightPolicyCallback(string data) //오른쪽 약관 추가
	{
		strRightPolicy = m_htmlToText.Convert(data);		
		string strAgreeLink = "[url=http://help.portal.example/policy/privacy_policy.asp?locale=ko][u][개인정보취급방침 전문 보기][/u][/url]";
		
		Text_RightPolicy.text = "\n" + strRightPolicy + strAgreeLink;
	}

	public void OnButton_CheckboxLeft()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		// The checkbox is toggled in code, then a timed notice of agreement or withdrawal is
		// shown, stamped with today's date in year.month.day form.
		Checkbox_Left.value = !Checkbox_Left.value;

		string msg = string.Empty;
		if(Checkbox_Left.value)
		{
			msg = string.Format(Localization.Get("MSG_AGREE_GAME_NOTIFICATION"), System.DateTime.Now.ToString("yyyy.M.d"));
		}
		else
		{
			msg = string.Format(Localization.Get("MSG_DISAGREE_GAME_NOTIFICATION"), System.DateTime.Now.ToString("yyyy.M.d"));
		}
		PopupManager.ViewAgreeAlarm(msg, 2.0f, 0.5f);
	}

	public void OnButton_CheckboxRight()
	{
		SoundManager.PlayEffectSound(eEffectSound.BASIC_BUTTON);
		Checkbox_Right.value = !Checkbox_Right.value;
	}

	public void OnButton_OK()
	{
		// If either box is unchecked, a prompt blocks closing and neither box is reset.
		if( Checkbox_Left.value == false || Checkbox_Right.value == false )
		{
			PopupManager.ViewPopup1( Localization.Get("POPUP_NEED_AGREEMENT"), null );
			return;
		}

		Checkbox_Right.value = false;
		Checkbox_Left.value = false;
		
		gameObject.SetActive( false );
	}
}
