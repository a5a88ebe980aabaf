/// <summary>
/// Fixed game tables, built in code each start and never saved.
/// </summary>
public class AppData
{
	public GoldItemData[] goldItemData = {
		new GoldItemData { gold = 1000, bonus = 0, GPItemID = "gold_1000" },
		new GoldItemData { gold = 3000, bonus = 10, GPItemID = "gold_3000" },
		new GoldItemData { gold = 10000, bonus = 20, GPItemID = "gold_10000" },
		new GoldItemData { gold = 30000, bonus = 30, GPItemID = "gold_30000" },
	};

	// Exp needed to leave level i (0-based); levels past the table use its last entry.
	public int[] reqExp = { 100, 200, 400, 800, 1600 };

	// Track ids of a season, in slot order.
	public string[] seasonTrackIds = { "t01", "t02", "t03", "t04", "t05" };

	public int GetReqExpAtLevel(int level)
	{
		return reqExp[System.Math.Clamp(level, 0, reqExp.Length - 1)];
	}
}
