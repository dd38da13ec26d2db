/*
 * Defines the shared enumerations for golf club materials, model types, passive grades, usability,
 * enchant bonus kinds, enchant stones, equipment grades and equipment slots. Most of them end with
 * a MAX member. In most of those, MAX sits one past the last ordinary value; in eClubModelType it
 * does not.
 */
namespace Shared
{
	public enum eClubMaterialType
	{
		NONE = 0,
		HEAD,
		SHAFT,
		GRIP,
	}

	public enum eClubModelType
	{
		/// <summary>
		/// Values run from WOOD at 1 to PUTTER at 4. MAX is fixed at 6, so it is not the count of
		/// model types.
		/// </summary>
		WOOD = 1,
		IRON,
		WEDGE,
		PUTTER,
		MAX = 6,
	}

	public enum eClubPassiveGrade
	{
		BRONZE = 0,
		SILVER,
		GOLD,
		PLATINUM,
		DIAMOND,
		UNIQUE,
		CHAMP,
		MASTER,
		LEGEND,
		/// <summary>
		/// MAX takes 9 after LEGEND at 8, which matches the nine grades starting from BRONZE at 0.
		/// </summary>
		MAX
	}

	public enum eClubUsableType
	{
		UNUSABLE = 0,
		USABLE,
		USABLE_NORECOMMEND,
		USABLE_HASPANELTY_NORECOMMEND,
		USABLE_HASPANELTY_RECOMMEND,
		MAX
	}

	public enum eEnchantBonusType
	{
		NONE = 0,
		ADD_STAT_POWER,
		ADD_STAT_MENTAL,
		ADD_STAT_IMPACT,
		ADD_STAT_CONTROL,
		GB_ADD_STAT_ALL,
		/// <summary>
		/// Explicit values start numbered groups. Members without a value count up from the
		/// previous one, so GB_EXP_GAIN is 11 and GB_DEC_WIND_CLUB is 49.
		/// </summary>
		GB_GOLD_GAIN = 10,
		GB_EXP_GAIN,
		NERF_BUNKER_ROUGH_PANELTY = 20,
		GB_DEC_ROUGH_PENALTY,
		GB_DEC_BUNKER_PENALTY,
		GB_DEC_ROUGH_PENALTY_BALL,
		GB_DEC_BUNKER_PENALTY_BALL,
		GB_INC_DISTANCE_METER = 30,
		GB_INC_TEESHOT_DISTANCE,
		GB_INC_DISTANCE_PERCENTAGE,
		GB_INC_DISTANCE_METER_BALL,
		GB_INC_TEESHOT_DISTANCE_BALL,
		GB_INC_DISTANCE_METER_BUFF,
		GB_DEC_DISTANCE_THEME_PERCENTAGE,
		GB_DEC_LANDING_AREA = 40,
		GB_DEC_LANDING_AREA_PERCENTAGE,
		GB_DEC_LANDING_AREA_PERCENTAGE_BALL,
		GB_DEC_LANDING_AREA_PERCENTAGE_BUFF,
		GB_INC_LANDING_AREA_THEME_PERCENTAGE,
		GB_DEC_WIND = 46,
		GB_DEC_WIND_BALL,
		GB_WIND_USELESS,
		GB_DEC_WIND_CLUB,
		GB_INC_PUTTING_GUIDE_LENGTH = 50,
		GB_INC_PUTTING_GUIDE_LENGTH_BALL,
		GB_INC_PUTTING_GUIDE_LENGTH_BUFF,
		GB_DEC_PUTTING_GUIDE_LENGTH_THEME,
		GB_DEC_PUTTING_GUIDE_LENGTH_SKILL,
		GB_DEC_POWER_GAUGE_SPEED = 56,
		GB_DEC_POWER_GAUGE_SPEED_BALL,
		GB_DEC_POWER_GAUGE_SPEED_PERCENT,
		GB_INC_POWER_GAUGE_SPEED_THEME_PERCENTAGE,
		GB_INC_NICE_SHOT_ZONE_LENGTH = 60,
		GB_INC_NICE_SHOT_ZONE_LENGTH_BALL,
		GB_INC_NICE_SHOT_ZONE_LENGTH_BUFF,
		GB_INC_AUTO_PUTTING_LENGTH = 66,

		/// <summary>
		/// Skill bonuses occupy 100 to 108, and MAX at 109 is one past the last of them.
		/// </summary>
		GB_DEC_PER_ROUGH_BUNKER_PENALTY_SKILL = 100,
		GB_DEC_CON_WIND_SKILL = 101,
		GB_INC_CON_RIGHT_CURVE_SKILL = 102,    // 오른쪽 커브 증가 skill
		GB_INC_CON_LEFT_CURVE_SKILL = 103,    // 왼쪽 커브 증가 skill
		GB_INC_CON_DISTANCE_SKILL = 104,
		GB_INC_CON_SHOT_ZONE_LENGTH_SKILL = 105,
		GB_DEC_CON_POWER_GAUGE_SPEED_SKILL = 106,
		GB_INC_CON_PUTTING_GUIDE_LENGTH_SKILL = 107,  // 퍼팅 가이드라인 늘어나는 skill
		GB_DEC_PER_LANDING_AREA_SKILL = 108,  // 랜딩 에리어 %만큼 감소 skill

		MAX = 109
	}

	public enum eEnchantStone
	{
		/// <summary>
		/// Only one stone kind exists here, and MAX at 401 follows it.
		/// </summary>
		NORMAL = 400,
		MAX = 401
	}

	public enum eEquipItemGrade
	{
		UNDEFINED = 0,
		NORMAL = 1,
		EVENT = 2,
		PREMIUM = 3,
		EPIC = 4,
	}

	public enum eEquipType
	{
		UNDEFINED = 0,
		CLOTH,
		CLOTH_UP,
		CLOTH_DOWN,
		HAND,
		FOOT,
		HEAD,
		FACE,
		GLASSES,
		CLUBBAG,

		/// <summary>
		/// CLUB continues the count at 10 after CLUBBAG at 9.
		/// </summary>
		CLUB,
		BALL,
		SKIN,
		BODY,
		CLUBSKIN,

		MAX,

		/// <summary>
		/// The one-piece costume slot is the CLOTH slot; written after MAX so MAX stays 15.
		/// </summary>
		CLOTH_BODY = CLOTH,
	}
}
