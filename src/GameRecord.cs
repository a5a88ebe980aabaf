using System.Collections.Generic;

/// <summary>
/// Results of every season played so far, one entry a season.
/// </summary>
[System.Serializable]
public class GameRecord
{
	public List<SeasonRecordData> seasonRecord;

	/// <summary>
	/// Keeps an entry for every season of the game and copies the current season's stars into its
	/// entry; the season counts as cleared when all its tracks are.
	/// </summary>
	public void UpdateSeasonRecord()
	{
		SeasonData sData = DataClass.Instance.userData.seasonData;

		if(seasonRecord == null)
			seasonRecord = new List<SeasonRecordData>();
		while(seasonRecord.Count <= sData.seasonNum || seasonRecord.Count < DCConst.SEASON_COUNT)
			seasonRecord.Add(new SeasonRecordData());

		SeasonRecordData record = seasonRecord[sData.seasonNum];
		record.starNum = sData.GetSeasonStarNum();
		record.isCleared = sData.seasonTrack.Count > 0 && sData.seasonTrack.TrueForAll(t => t.isCleared);
	}

	// Trophy points of all cleared seasons, the score sent to the leaderboard.
	public int GetSeasonTrophyScore()
	{
		int score = 0;
		if(seasonRecord == null)
			return score;

		foreach(SeasonRecordData record in seasonRecord)
		{
			if(record.isCleared)
				score += DCConst.GetTrophyReward(DCConst.GetTrophyType(record.starNum));
		}
		return score;
	}
}
