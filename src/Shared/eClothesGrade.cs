namespace Shared
{
	/// <summary>
	/// The grade of a clothes item; an item's grade_cd is cast to it.
	/// </summary>
	public enum eClothesGrade
	{
		S_GRADE,
	}
}
