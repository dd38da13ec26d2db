using System.Collections.Generic;
using Shared;

/// <summary>
/// The player's bonuses (by enchant bonus type) and stats, each kept by its name: what the equipment
/// gives, plus what events and skills add and take back.
/// </summary>
public class AbilityData
{
	public class Entry
	{
		public byte abilityType;
		public float abilityValue;
	}

	public Dictionary<string, Entry> Bonus = new Dictionary<string, Entry>();
	public Dictionary<string, Entry> Stats = new Dictionary<string, Entry>();

	public float GetBonus(eEnchantBonusType type)
	{
		Entry e;
		return Bonus.TryGetValue(type.ToString(), out e) ? e.abilityValue : 0f;
	}

	public float GetStat(eAbility ability)
	{
		Entry e;
		return Stats.TryGetValue(ability.ToString(), out e) ? e.abilityValue : 0f;
	}

	public void Add(AbilityHelper.AbilityValue value)
	{
		Entry e;
		if (!Bonus.TryGetValue(value.GetAbilTypeName(), out e))
			Bonus[value.GetAbilTypeName()] = e = new Entry { abilityType = value.GetAbilType() };
		e.abilityValue += value.GetAbilValue();
	}

	public void Remove(AbilityHelper.AbilityValue value)
	{
		Entry e;
		if (Bonus.TryGetValue(value.GetAbilTypeName(), out e))
			e.abilityValue -= value.GetAbilValue();
	}
}
