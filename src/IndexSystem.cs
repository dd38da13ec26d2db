/// <summary>
/// Item indexes carry their kind in the digits above the hundred thousands (100001 a club, 200001 a ball, 300001 clothes, 500001 a beauty item, ...).
/// </summary>
public static class IndexSystem
{
	public enum eIndexType
	{
		NONE,
		CLUB,
		BALL,
		EQUIP,
		ITEM_CARD_PACK,
		CLUBSET,
	}

	public static eIndexType GetType( int index )
	{
		int kind = index / 100000;
		return ( kind > 0 && kind <= (int)eIndexType.CLUBSET ) ? (eIndexType)kind : eIndexType.NONE;
	}

	/// <summary>The slot of a costume: its equip type in the equip item table.</summary>
	public static Shared.eEquipType GetCostumeType( int index )
	{
		Shared.BaseEquipItemInfo info = Shared.EquipItemTable.GetInfo( index );
		return info != null ? info.equip_type : Shared.eEquipType.UNDEFINED;
	}

	/// <summary>The slot of a beauty item: one with a skin colour is a skin, the others are faces.</summary>
	public static Shared.eEquipType GetBeautyType( int index )
	{
		return Shared.Global_BeautyItemTable.GetAllItemInfo().ContainsKey( index ) ? Shared.eEquipType.SKIN : Shared.eEquipType.FACE;
	}
}
