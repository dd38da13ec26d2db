using Shared;
using NMSSSV;

/// <summary>
/// The game's stored shot info, its numbers kept in the anti-tamper store (NmssSv): the start (shot_init,
/// kept plain) and the last shot's values.
/// </summary>
public class ShotProgress_Secure
{
	/// <summary>
	/// shot_init and the byte fields are copied plain in both directions. Only the six floats go
	/// through NmssSv.
	/// </summary>
	public ShotInit shot_init = new ShotInit();
	public NmssSvFloat shot_angle = new NmssSvFloat();
	public NmssSvFloat power_gauge_amount = new NmssSvFloat();
	public NmssSvFloat timing_value = new NmssSvFloat();
	public NmssSvFloat hit_value = new NmssSvFloat();
	public NmssSvFloat decided_shot_distance = new NmssSvFloat();
	public NmssSvFloat landing_area_value = new NmssSvFloat();
	public byte is_shot;
	public byte is_perfect_shot;
	public byte shot_club_number;
	public byte shot_result;

	public static ShotProgress SecureToOrigin(ShotProgress_Secure s)
	{
		// A float field added to ShotProgress must be added to both methods, or it is lost in the
		// round trip.
		return new ShotProgress
		{
			shot_init = s.shot_init,
			is_shot = s.is_shot,
			shot_angle = s.shot_angle.get(),
			power_gauge_amount = s.power_gauge_amount.get(),
			timing_value = s.timing_value.get(),
			hit_value = s.hit_value.get(),
			decided_shot_distance = s.decided_shot_distance.get(),
			is_perfect_shot = s.is_perfect_shot,
			shot_club_number = s.shot_club_number,
			landing_area_value = s.landing_area_value.get(),
			shot_result = s.shot_result,
		};
	}

	public static ShotProgress_Secure OriginToSecure(ShotProgress o)
	{
		ShotProgress_Secure s = new ShotProgress_Secure { shot_init = o.shot_init, is_shot = o.is_shot, is_perfect_shot = o.is_perfect_shot, shot_club_number = o.shot_club_number, shot_result = o.shot_result };
		// The secure floats are created by the field initializers, so each set() writes into this
		// new instance's own objects.
		s.shot_angle.set(o.shot_angle);
		s.power_gauge_amount.set(o.power_gauge_amount);
		s.timing_value.set(o.timing_value);
		s.hit_value.set(o.hit_value);
		s.decided_shot_distance.set(o.decided_shot_distance);
		s.landing_area_value.set(o.landing_area_value);
		return s;
	}
}
