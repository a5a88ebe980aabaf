using System.Collections.Generic;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Everything kept between starts; DataClass saves it as XML.
/// </summary>
[System.Serializable]
public class UserData
{
	public class Flag
	{
		public string name;
		public int value;
	}

	[XmlIgnore] public ObscuredInt goldNum;
	public int GoldNum { get { return goldNum; } set { goldNum = value; } }

	public string CurrentCharID = "c00";
	public List<CharData> charData = new List<CharData>();

	// Equipped item ids, empty for none.
	public string riderItem = string.Empty;
	public string headItem = string.Empty;
	public string bodyItem = string.Empty;
	public string legItem = string.Empty;

	public SeasonData seasonData = new SeasonData();
	public GameRecord gameRecord = new GameRecord();

	public string retryTrack = string.Empty;
	public int retryGameMode;

	public List<Flag> flags = new List<Flag>();

	// Adds a new CharData the first time an id is asked for.
	public CharData GetCharData(string id)
	{
		CharData data = charData.Find(c => c.id == id);
		if(data == null)
		{
			data = new CharData { id = id };
			charData.Add(data);
		}
		return data;
	}

	public CharData GetCurrentCharData()
	{
		return GetCharData(CurrentCharID);
	}

	public void SetFlag(string name, int value)
	{
		Flag flag = flags.Find(f => f.name == name);
		if(flag == null)
			flags.Add(new Flag { name = name, value = value });
		else
			flag.value = value;
	}

	// 0 when the flag was never set.
	public int GetFlag(string name)
	{
		Flag flag = flags.Find(f => f.name == name);
		return flag == null ? 0 : flag.value;
	}
}
