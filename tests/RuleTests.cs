/*
 * Checks the game's scoring rules directly on the data objects. It covers how equipped items,
 * their match and a character's upgrades add up to final stats, how star counts map to trophy
 * types and points, and how a finished season is copied into the record list. Each test sets user
 * data, calls one update or lookup, and compares one tuple, so a single assertion covers every
 * output.
 */
using System.Linq;
using Xunit;
using static RaceScene;

public class RuleTests : GameTest
{
	// Item "a" in any slot: speed 1, accel 2. c00: speed 50, accel 40, upgrades +5.
	[Theory]
	[InlineData("a", "b", "c", "d", 0, ItemMatchType.None, 56, 1, 40)]
	[InlineData("a", "a", "b", "c", 1, ItemMatchType.OnePair, 57, 1, 45)]
	[InlineData("a", "a", "b", "b", 2, ItemMatchType.TwoPair, 60, 2, 50)]
	[InlineData("a", "b", "a", "a", 3, ItemMatchType.Triple, 63, 2, 55)]
	[InlineData("a", "a", "a", "a", 9, ItemMatchType.Perfect, 67, 3, 55)]
	[InlineData("", "", "", "", -1, ItemMatchType.None, 55, 1, 40)]
	public void FinalStatAddsUpgradesItemsAndMatchBonus(string r, string h, string b, string l, int difficulty, ItemMatchType match, float speed, float mult, float oppSpeed)
	{
		BuildBase();
		// Registers item "a" once for every slot type from Rider through Leg, so the same id
		// counts whichever slot it is equipped in.
		for (var t = ItemType.Rider; t <= ItemType.Leg; t++)
		{
			var item = new ItemOriginalData { id = "a", itemType = t, stat = new RunnerStat { speed = 1, accel = 2 } };
			SceneObject<ItemOriginalDataLoader>("a", x => x.itemData = item);
		}
		var ud = DataClass.Instance.userData;
		(ud.riderItem, ud.headItem, ud.bodyItem, ud.legItem, ud.seasonData.difficulty) = (r, h, b, l, difficulty);
		// The +5 upgrade goes on top of c00's base 50 speed and 40 accel, giving 55 and 45 before
		// any item.
		ud.GetCharData("c00").stat = new RunnerStat { speed = 5, accel = 5 };
		var gd = DataClass.Instance.gameData;
		gd.UpdateFinalStat();
		// Going by the rows, speed is 55 plus one per "a" plus a match bonus: 0 for None and
		// OnePair, 3 for TwoPair, 5 for Triple and 8 for Perfect. Perfect is 55 + 4 + 8 = 67.
		// Accel gets no match bonus: 45 plus 2 per "a". Opponent speed is 40 at difficulty 0 or
		// below, rises 5 per step and is still 55 at difficulty 9. Super turbo is on only for
		// Perfect.
		Assert.Equal((match, speed, 45f + 2 * new[] { r, h, b, l }.Count(x => x == "a"), mult, oppSpeed, match == ItemMatchType.Perfect),
			(gd.itemMatch, gd.finalStat.speed, gd.finalStat.accel, gd.scoreMultiplier, gd.oppStat.speed, (bool)gd.superTurboEnable));
	}

	[Theory]
	[InlineData(15, 0, 100)]
	[InlineData(14, 1, 50)]
	[InlineData(10, 1, 50)]
	[InlineData(9, 2, 20)]
	[InlineData(5, 2, 20)]
	[InlineData(4, 3, 0)]
	public void TrophyTypeAndPointsByStars(int stars, int type, int points)
	{
		// The rows give these bands: 15 stars is type 0 worth 100, 10 to 14 is type 1 worth 50, 5
		// to 9 is type 2 worth 20, and 4 is type 3 worth nothing. The reward is looked up from the
		// type, not from the stars.
		Assert.Equal((type, points), (DCConst.GetTrophyType(stars), DCConst.GetTrophyReward(DCConst.GetTrophyType(stars))));
	}

	[Theory]
	[InlineData(2, 5, 5, true, 50)]
	[InlineData(2, 5, 4, false, 50)]
	[InlineData(52, 0, 0, false, 53)]
	public void SeasonRecordExtendsListAndCopiesStarsAndCleared(int season, int tracks, int cleared, bool isCleared, int count)
	{
		SceneObject<DataClass>("data");
		var ud = DataClass.Instance.userData;
		// Takes the first `tracks` ids of the app's season track list, so a row with 0 tracks
		// makes a season with no tracks at all.
		ud.seasonData = new SeasonData(season, DataClass.Instance.appData.seasonTrackIds.Take(tracks).ToArray());
		// Each track gets 2 stars, but only the first `cleared` are marked cleared. The record
		// counts as cleared only when every track is: 5 of 5 gives true, 4 of 5 gives false, and a
		// season with no tracks also stays false.
		for (int i = 0; i < tracks; i++)
			(ud.seasonData.seasonTrack[i].starNum, ud.seasonData.seasonTrack[i].isCleared) = (2, i < cleared);
		ud.gameRecord.UpdateSeasonRecord();
		var list = ud.gameRecord.seasonRecord;
		// For season 2 the list keeps its 50 entries. For season 52 it grows to season + 1 = 53.
		// The stored stars are the track sum, 2 × tracks.
		Assert.Equal((count, 2 * tracks, isCleared), (list.Count, list[season].starNum, list[season].isCleared));
	}

	[Fact]
	public void TrophyScoreCountsOnlyClearedSeasons()
	{
		// Only cleared seasons score, through the trophy bands: 15 stars gives 100, 10 gives 50
		// and 4 gives 0. The uncleared 15-star season adds nothing, so the total is 150.
		var rec = new GameRecord { seasonRecord = new() {
			new() { isCleared = true, starNum = 15 }, new() { starNum = 15 }, new() { isCleared = true, starNum = 10 }, new() { isCleared = true, starNum = 4 } } };
		Assert.Equal(150, rec.GetSeasonTrophyScore());
	}
}
