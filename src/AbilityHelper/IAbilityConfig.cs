namespace AbilityHelper
{
	/// <summary>
	/// Settings under which an ability source lists its abilities.
	/// </summary>
	public interface IAbilityConfig
	{
	}
}
