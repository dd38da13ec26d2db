namespace AbilityHelper
{
	/// <summary>
	/// A bonus of one enchant type and its amount; bonuses of a type add up and come off again.
	/// </summary>
	public class AbilityBonus : AbilityValue
	{
		Shared.eEnchantBonusType type;
		float value;

		public AbilityBonus(Shared.eEnchantBonusType type, float value)
		{
			this.type = type;
			this.value = value;
		}

		public override byte GetAbilType() { return (byte)type; }
		public override string GetAbilTypeName() { return type.ToString(); }
		public override float GetAbilValue() { return value; }
		public override void Append(AbilityValue rhs) { value += rhs.GetAbilValue(); }
		public override void Subtract(AbilityValue rhs) { value -= rhs.GetAbilValue(); }
	}
}
