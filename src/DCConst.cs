/// <summary>
/// Rule tables: trophies, item match bonuses and the opponents' stats.
/// </summary>
public static class DCConst
{
	// Season stars needed for gold, silver and bronze (5 tracks of up to 3 stars).
	public static readonly int[] TROPHY_STARS = { 15, 10, 5 };
	// Seasons in the game, up to the last season achievement, "season50".
	public const int SEASON_COUNT = 50;
	// Trophy points for gold, silver, bronze and none.
	public static readonly int[] TROPHY_REWARD = { 100, 50, 20, 0 };

	// By ItemMatchType: None, OnePair, TwoPair, Triple, Perfect.
	public static readonly float[] MATCH_SPEED_BONUS = { 0, 0, 3, 5, 8 };
	public static readonly float[] MATCH_SCORE_MULTIPLIER = { 1, 1, 2, 2, 3 };

	// Opponents' stat by difficulty; higher difficulties use the last entry.
	public static readonly RunnerStat[] OPP_STAT = {
		new RunnerStat { speed = 40, accel = 30, turbo = 20, handle = 20 },
		new RunnerStat { speed = 45, accel = 35, turbo = 25, handle = 25 },
		new RunnerStat { speed = 50, accel = 40, turbo = 30, handle = 30 },
		new RunnerStat { speed = 55, accel = 45, turbo = 35, handle = 35 },
	};

	// Score factor of a difficulty: 1 at difficulty 0, one more each step.
	public static int GetDifficultyBonus(int difficulty)
	{
		return System.Math.Max(1, difficulty + 1);
	}

	// 0 gold, 1 silver, 2 bronze, 3 none.
	public static int GetTrophyType(int starNum)
	{
		for(int i = 0; i < TROPHY_STARS.Length; i++)
		{
			if(starNum >= TROPHY_STARS[i])
				return i;
		}
		return TROPHY_STARS.Length;
	}

	public static int GetTrophyReward(int trophyType)
	{
		if(trophyType < 0 || trophyType >= TROPHY_REWARD.Length)
			return 0;
		return TROPHY_REWARD[trophyType];
	}

	public static RunnerStat GetOppStat(int difficulty)
	{
		return OPP_STAT[System.Math.Clamp(difficulty, 0, OPP_STAT.Length - 1)];
	}
}
