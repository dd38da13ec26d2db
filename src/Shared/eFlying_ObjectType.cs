namespace Shared
{
	/// <summary>
	/// Kind of a flying object, read as a number from FlyingObjTable.txt.
	/// </summary>
	public enum eFlying_ObjectType
	{
		NONE = 0,
		COIN,
		TARGET,
	}
}
