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
}
