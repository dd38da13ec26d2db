/// <summary>
/// The gauges: a full swing's (power, then timing) or a putt's (power only).
/// </summary>
public enum ShotGauge_Type
{
	SHOT,
	PUTT,
}
