/*
 * Shows up to four costume cards in slot order top, bottom, gloves, shoes, and keeps each slot's
 * item index and level so that the per-slot button handlers can open the shared costume info popup
 * for that slot. Set_Costumes has to run before any button handler, because the handlers only read
 * the stored arrays.
 */
using UnityEngine;
/// <summary>
/// 코스튬 아이콘+레벨 출력양식
/// </summary>
public class CostumeBox : MonoBehaviour
{
	/// <summary>
	/// 상,의,갑,화
	/// </summary>
	public CostumeCard_BigNew[] costumes;
	
	private int[] m_cloth_index = new int[4];
	private int[] m_level_info = new int[4];
	
	private readonly string STRING_COSTUME_SET = "Popup_CostumeInfo";
		
	/// <summary>
	/// 코스튬 정보 갱신
	/// </summary>
	public void Set_Costumes( int top, int down, int gloves,int shoes, int[] level_info )
	{
		// A slot is filled and shown only when its index is positive; zero or a negative value
		// leaves that card and its stored index as an earlier call left them.
		if( top > 0 )
		{
			m_cloth_index[0] = top;
			costumes[0].Init( top, level_info[0] );
			costumes[0].gameObject.SetActive( true );
		}
		
		if( down > 0 )
		{
			m_cloth_index[1] = down;
			costumes[1].Init( down, level_info[1] );
			costumes[1].gameObject.SetActive( true );
		}
		
		if( gloves > 0 )
		{
			m_cloth_index[2] = gloves;
			costumes[2].Init( gloves, level_info[2] );
			costumes[2].gameObject.SetActive( true );
		}
		
		if( shoes > 0 )
		{
			m_cloth_index[3] = shoes;
			costumes[3].Init( shoes, level_info[3] );
			costumes[3].gameObject.SetActive( true );
		}
		
		// Exactly four levels are copied, so level_info needs at least four entries; a level is
		// stored even for a slot that stayed empty.
		for( int i =0; i<m_level_info.Length; ++i )
			m_level_info[i] = level_info[i];
	}
	
	/// <summary>
	/// 코스튬 정보 팝업창
	/// </summary>
	private void Show_ClothInfo( int idx, int level )
	{
		// A stored index of 0 means the slot was never filled, so no popup opens.
		if( idx < 1 )
			return;
		
		UIPanel panel = PanelManager.GetPanel( STRING_COSTUME_SET );
		if( panel != null )
		{
			Popup_CostumeInfo PopupClothBag = panel.GetComponent<Popup_CostumeInfo>();
			PopupClothBag.ShowPopup_Info( idx, level ); 
		}	
	}
	
	public void OnBtn_TopInfo()
	{
		Show_ClothInfo( m_cloth_index[0], m_level_info[0] );
	}
	public void OnBtn_DownInfo()
	{
		Show_ClothInfo( m_cloth_index[1], m_level_info[1] );
	}
	public void OnBtn_GlovesInfo()
	{
		Show_ClothInfo( m_cloth_index[2], m_level_info[2] );
	}
	public void OnBtn_ShoesInfo()
	{
		Show_ClothInfo( m_cloth_index[3], m_level_info[3] );
	}
}
