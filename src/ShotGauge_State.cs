/// <summary>
/// The steps of the shot gauge: rising (and falling back), power decided, the shot done, or stopped.
/// </summary>
public enum ShotGauge_State
{
	Increasing,
	Decide_Power,
	End,
	Stop,
}
