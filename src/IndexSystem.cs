/// <summary>
/// Item indexes carry their kind in the digits above the hundred thousands (100001 a club, 200001 a ball, ...).
/// </summary>
public static class IndexSystem
{
	public enum eIndexType
	{
		NONE,
		CLUB,
		BALL,
		EQUIP,
		CLUBSET,
		ITEM_CARD_PACK,
	}

	public static eIndexType GetType( int index )
	{
		int kind = index / 100000;
		return ( kind > 0 && kind <= (int)eIndexType.ITEM_CARD_PACK ) ? (eIndexType)kind : eIndexType.NONE;
	}
}
