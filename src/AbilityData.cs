using System.Collections.Generic;
using Shared;

/// <summary>
/// The player's bonuses (by enchant bonus type) and stats, each by its name: the bonuses are what the
/// equipment gives plus what events and skills add and take back; the stats are what the worn
/// costumes give.
/// </summary>
public class AbilityData
{
	public class Entry
	{
		public byte abilityType;
		public float abilityValue;
	}

	public Dictionary<string, Entry> Bonus = new Dictionary<string, Entry>();

	/// <summary>
	/// The stats by ability name, read from the worn costumes (CommonDataCenter.GetUserStats) each time:
	/// power, control and impact; mental has no ability of its own. Empty before the character is known.
	/// </summary>
	public Dictionary<string, Entry> Stats
	{
		get
		{
			Dictionary<string, Entry> stats = new Dictionary<string, Entry>();
			if (CommonDataCenter.GetCharacterDetail() == null)
				return stats;
			int[] worn = CommonDataCenter.GetUserStats();
			AddStat(stats, eAbility.POWER, worn[0]);
			AddStat(stats, eAbility.CONTROL, worn[3]);
			AddStat(stats, eAbility.IMPACT, worn[2]);
			return stats;
		}
	}

	static void AddStat(Dictionary<string, Entry> stats, eAbility ability, int value)
	{
		stats[ability.ToString()] = new Entry { abilityType = (byte)ability, abilityValue = value };
	}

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
