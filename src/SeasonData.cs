using System.Collections.Generic;

/// <summary>
/// The season the user is playing: its tracks and the one chosen last.
/// </summary>
[System.Serializable]
public class SeasonData
{
	public int seasonNum;	// 0-based
	public int difficulty;
	public List<SeasonTrackData> seasonTrack = new List<SeasonTrackData>();
	public string currentTrack = string.Empty;

	public SeasonData()
	{
	}

	// A fresh season over the given track ids, none cleared, the first one current.
	public SeasonData(int seasonNum, string[] trackIds)
	{
		this.seasonNum = seasonNum;
		foreach(string id in trackIds)
			seasonTrack.Add(new SeasonTrackData { id = id });
		currentTrack = trackIds.Length > 0 ? trackIds[0] : string.Empty;
	}

	public SeasonTrackData GetCurrentTrack()
	{
		return seasonTrack.Find(t => t.id == currentTrack);
	}

	public int GetSeasonStarNum()
	{
		int sum = 0;
		foreach(SeasonTrackData t in seasonTrack)
			sum += t.starNum;
		return sum;
	}
}
