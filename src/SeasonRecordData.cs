// A season's best result, kept in GameRecord.seasonRecord.
[System.Serializable]
public class SeasonRecordData
{
	public bool isCleared;
	public int starNum;
}
