using UnityEngine;

/// <summary>
/// The start button of the step panel with the play token cost of the selected step.
/// </summary>
public class Btn_StartStep : MonoBehaviour
{
	public UIButton Button;
	public UILabel Text_Token;
	public GameObject EF_Start;

	int m_token_num = 0;

	public void SetButton(eStateBtnStartStep state, int tokenNum)
	{
		m_token_num = tokenNum;
		Text_Token.text = tokenNum.ToString();
		Button.isEnabled = state == eStateBtnStartStep.OPEN;
	}

	public int GetTokenNum()
	{
		return m_token_num;
	}

	public void StartGame_EF()
	{
		EF_Start.SetActive(false);
		EF_Start.SetActive(true);
	}
}
