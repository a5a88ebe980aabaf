using CodeStage.AntiCheat.ObscuredTypes;

// A gold pack in the shop; buying it gives gold plus bonus percent of it.
[System.Serializable]
public class GoldItemData
{
	public ObscuredInt gold;
	public ObscuredInt bonus;	// percent
	public string GPItemID;	// billing product id
	public int state;	// 0, or -1 when bought but not yet given
}
