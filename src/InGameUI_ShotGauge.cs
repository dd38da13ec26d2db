/// <summary>
/// The shot gauge's sounds: the rising loop, paused when the gauge stops.
/// </summary>
public static class InGameUI_ShotGauge
{
	public static void Play_Gauge_Sound(eEffectSound sound, float delay, bool loop)
	{
		if (loop)
			SoundManager.PlayEffectSoundLoop(sound, delay, false);
		else
			SoundManager.PlayEffectSound(sound, delay);
	}

	public static void Pause_Gauge_Sound(eEffectSound sound)
	{
		SoundManager.StopEffectSoundLoop(sound);
	}
}
