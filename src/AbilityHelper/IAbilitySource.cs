using System.Collections.Generic;

namespace AbilityHelper
{
	/// <summary>
	/// Something that grants abilities under the given settings.
	/// </summary>
	public interface IAbilitySource
	{
		List<AbilityValue> GetAbilities(IAbilityConfig settings);
	}
}
