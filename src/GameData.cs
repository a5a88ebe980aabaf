using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The state of the current run; DataClass makes a new one each start and none of it is saved.
/// </summary>
public class GameData
{
	public GameMode currentGameMode;
	public string currentGameTrack = string.Empty;
	public string currentChallenger = string.Empty;

	public int Score;
	public int ComboCount;
	public bool isCrashedScore;

	public int playerPos;
	public int racerCount;
	public int LapCount;
	public int finalPos;

	public float turboGauge;	// 0..1; TorboOn needs it full, and nothing in these scripts fills it

	// Set by UpdateFinalStat.
	public RunnerStat finalStat;
	public ItemMatchType itemMatch;
	public ObscuredBool superTurboEnable;
	public float scoreMultiplier = 1f;
	public RunnerStat oppStat;

	public DCEvent<int> OnGoldGetNumChange = new DCEvent<int>();
	int goldGetNum;

	public int PlayerPos
	{
		get { return playerPos; }
		set { playerPos = value; }
	}

	// Coins taken this run; each change is raised with the new count.
	public int GoldGetNum
	{
		get { return goldGetNum; }
		set
		{
			goldGetNum = value;
			OnGoldGetNumChange.Invoke(value);
		}
	}

	public float GetTurboGauge()
	{
		return System.Math.Clamp(turboGauge, 0f, 1f);
	}

	// The user's equipped item in that slot, null when the slot is empty.
	public ItemOriginalData GetItemData(ItemType iType)
	{
		string id = GetEquippedID(iType);
		if(string.IsNullOrEmpty(id) || ItemOriginalData.dict == null)
			return null;
		return ItemOriginalData.GetItemData(id, iType);
	}

	public float GetItemSpeedStat() { return GetItemStat().speed; }
	public float GetItemAccelStat() { return GetItemStat().accel; }
	public float GetItemTurboStat() { return GetItemStat().turbo; }
	public float GetItemHandleStat() { return GetItemStat().handle; }

	/// <summary>
	/// Current character's original stat + its upgrades + equipped items, then the match bonuses
	/// and the opponents' stat for the season's difficulty.
	/// </summary>
	public void UpdateFinalStat()
	{
		UserData ud = DataClass.Instance.userData;
		CharData charData = ud.GetCurrentCharData();
		RunnerStat ori = charData.GetOriginal().stat;
		RunnerStat item = GetItemStat();

		finalStat.speed = ori.speed + charData.stat.speed + item.speed;
		finalStat.accel = ori.accel + charData.stat.accel + item.accel;
		finalStat.turbo = ori.turbo + charData.stat.turbo + item.turbo;
		finalStat.handle = ori.handle + charData.stat.handle + item.handle;

		itemMatch = GetItemMatch(ud.riderItem, ud.headItem, ud.bodyItem, ud.legItem);
		finalStat.speed += DCConst.MATCH_SPEED_BONUS[(int)itemMatch];
		superTurboEnable = itemMatch == ItemMatchType.Perfect;
		scoreMultiplier = DCConst.MATCH_SCORE_MULTIPLIER[(int)itemMatch];

		oppStat = DCConst.GetOppStat(ud.seasonData.difficulty);
	}

	string GetEquippedID(ItemType iType)
	{
		UserData ud = DataClass.Instance.userData;
		switch(iType)
		{
		case ItemType.Rider: return ud.riderItem;
		case ItemType.Head: return ud.headItem;
		case ItemType.Body: return ud.bodyItem;
		case ItemType.Leg: return ud.legItem;
		}
		return null;
	}

	RunnerStat GetItemStat()
	{
		RunnerStat s = new RunnerStat();
		for(ItemType t = ItemType.Rider; t <= ItemType.Leg; t++)
		{
			ItemOriginalData item = GetItemData(t);
			if(item == null)
				continue;
			s.speed += item.stat.speed;
			s.accel += item.stat.accel;
			s.turbo += item.stat.turbo;
			s.handle += item.stat.handle;
		}
		return s;
	}

	// Groups the non-empty ids: 4 alike Perfect, 3 Triple, 2 and 2 TwoPair, one 2 OnePair.
	static ItemMatchType GetItemMatch(params string[] ids)
	{
		var counts = ids.Where(id => !string.IsNullOrEmpty(id)).GroupBy(id => id).Select(g => g.Count()).ToList();
		int top = counts.Count == 0 ? 0 : counts.Max();
		int pairs = counts.Count(c => c == 2);

		if(top == 4) return ItemMatchType.Perfect;
		if(top == 3) return ItemMatchType.Triple;
		if(pairs == 2) return ItemMatchType.TwoPair;
		if(pairs == 1) return ItemMatchType.OnePair;
		return ItemMatchType.None;
	}
}
