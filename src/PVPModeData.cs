/// <summary>
/// The running PVP game of this player: its room and game, time limit and his sums so far.
/// </summary>
public class PVPModeData
{
	public long roomIndex;
	public long gameIndex;
	public int m_LimitTimeMins;
	public int m_ThemeCode;
	public int m_HoleScore;
	public byte m_ShotCount = 1;
	public int m_SumGainGold;
	public int m_SumGainExp;
	public int m_SumShotScore;
	public int m_SumShotCount;

	public void Init()
	{
		roomIndex = gameIndex = 0;
		m_LimitTimeMins = m_ThemeCode = m_HoleScore = 0;
		m_ShotCount = 1;
		m_SumGainGold = m_SumGainExp = m_SumShotScore = m_SumShotCount = 0;
	}

	public void SetThemeCode(int themeCode)
	{
		m_ThemeCode = themeCode;
	}
}
