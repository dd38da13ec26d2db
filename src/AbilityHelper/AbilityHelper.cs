/*
 * Base types for abilities: a source whose list getter yields null, and an abstract value that
 * subclasses combine in place with another value.
 */
using System.Collections.Generic;

namespace AbilityHelper
{
	public abstract class AbilitySource : IAbilitySource
	{
		protected AbilitySource()
		{
		}

		public List<AbilityValue> GetAbilities(IAbilityConfig settings)
		{
			// Gives null, not an empty list, so callers must check.
			return null;
		}
	}

	public abstract class AbilityValue
	{
		public byte abilityGroupType;

		public abstract byte GetAbilType();
		public abstract string GetAbilTypeName();
		public abstract float GetAbilValue();
		public abstract void Append(AbilityValue rhs);
		public abstract void Subtract(AbilityValue rhs);

		protected AbilityValue()
		{
		}
	}
}
