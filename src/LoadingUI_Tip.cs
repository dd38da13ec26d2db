using UnityEngine;

/// <summary>
/// The tip shown while a long resource patch runs: a random tip text and its picture.
/// </summary>
public class LoadingUI_Tip : MonoBehaviour
{
	public UILabel Label_Tip;
	public UITexture Texture_Tip;
	public string[] tipKeys = { "LOADING_TIP_1", "LOADING_TIP_2", "LOADING_TIP_3" };

	int m_tip;

	public void InitLoadingTip()
	{
		m_tip = Random.Range( 0, tipKeys.Length );
		Label_Tip.text = Localization.Get( tipKeys[ m_tip ] );
	}

	public void InitTipImg()
	{
		Texture_Tip.mainTexture = Resources.Load<Texture>( "LoadingTip/" + tipKeys[ m_tip ] );
	}
}
