using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the run's data, the saved user data and the fixed tables. The user data lives in
/// userData.xml under Application.persistentDataPath.
/// </summary>
public class DataClass : MonoBehaviour
{
	public static DataClass Instance;

	public GameData gameData;
	public UserData userData;
	public AppData appData;

	void Awake()
	{
		Instance = this;
		gameData = new GameData();
		appData = new AppData();
		LoadUserData();
	}

	static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "userData.xml"); }
	}

	// True when a saved file was read; otherwise starts a new user and returns false.
	public bool LoadUserData()
	{
		if(File.Exists(SavePath))
		{
			try
			{
				using(FileStream fs = File.OpenRead(SavePath))
					userData = (UserData)new XmlSerializer(typeof(UserData)).Deserialize(fs);
				return true;
			}
			catch(System.Exception e)
			{
				Debug.Log("userData.xml unreadable, starting anew: " + e.Message);
			}
		}

		userData = new UserData();
		userData.seasonData = new SeasonData(0, appData.seasonTrackIds);
		userData.gameRecord.UpdateSeasonRecord();
		return false;
	}

	public void SaveUserData()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		using(FileStream fs = File.Create(SavePath))
			new XmlSerializer(typeof(UserData)).Serialize(fs, userData);
	}
}
