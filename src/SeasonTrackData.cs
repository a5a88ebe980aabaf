// One track of the current season and the user's result on it.
[System.Serializable]
public class SeasonTrackData
{
	public string id;
	public string newChallenger = string.Empty;	// opponent id, empty for none
	public int starNum;
	public bool isCleared;
	public bool isClearAnimed;
}
