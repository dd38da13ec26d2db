using UnityEngine;

/// <summary>
/// 클럽(이미지)+스코어 출력양식
/// </summary>
public class ClubBox : MonoBehaviour
{
	/// <summary>
	/// 클럽 이미지 패런트 
	/// </summary>
	public GameObject Img_Parent;
	
	/// <summary>
	/// 기어 스코어 스프라이트
	/// </summary>
	public UISprite sprite_gearscore;
	
	/// <summary>
	/// 기어 스코어 라벨
	/// </summary>
	public UILabel label_gearscore;
		
	/// <summary>
	/// 멤버의 클럽이미지 정보
	/// </summary>
	private GameObject Obj_ClubSkin = null;

	
	/// <summary>
	/// 아이템 갱신
	/// </summary>
	public void Set_ClubInfo( int gearCount, int clubSkinIndex = 1000 )
	{
		// Gear score bands: above 2000 uses fgs_03, above 1000 uses fgs_02, and anything else,
		// including 0 and negative values, uses fgs_01.
		if (gearCount > 2000)
			sprite_gearscore.spriteName = "fgs_03";
		else if (gearCount > 1000)
			sprite_gearscore.spriteName = "fgs_02";
		else
			sprite_gearscore.spriteName = "fgs_01";
		
		label_gearscore.text = string.Format("{0:N0}", gearCount );
		
		int member_club_skindex = clubSkinIndex;
		// A skin index of 0 or below falls back to 1000, the same as the parameter's default.
		if( member_club_skindex <= 0 )
			member_club_skindex = 1000;

		if( Obj_ClubSkin != null ) 
		{
			// The old image is destroyed at once, before the new one is made under the same
			// parent, so two club images never overlap.
			DestroyImmediate(Obj_ClubSkin);
			Obj_ClubSkin = null;
		}
		
		Obj_ClubSkin = CDNImageDrawer.instance.Global_MakeItemImageObject(member_club_skindex, 
		                                                                 CDNImageDrawer.eItemImageDrawerType.CLUB_BAG_SMALL,
		                                                                 Img_Parent, 3, -1);   
	}
}
