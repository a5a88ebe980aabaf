using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The user's progress with one character; saved through Level and Exp.
/// </summary>
[System.Serializable]
public class CharData
{
	public string id;
	[XmlIgnore] public ObscuredInt level;
	[XmlIgnore] public ObscuredInt exp;
	public RunnerStat stat;	// upgrades, added to the original stat

	public int Level { get { return level; } set { level = value; } }
	public int Exp { get { return exp; } set { exp = value; } }

	public CharOriginalData GetOriginal()
	{
		return CharOriginalData.dict[id];
	}
}
