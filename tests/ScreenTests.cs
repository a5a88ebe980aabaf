/*
 * Drives the menu screens the way a player would. Each test builds a screen component with small
 * UI children, advances frames with Step, feeds keys and mouse through Input, and reads back
 * texts, shown tab indexes, FSM states and user data. Storyboard and control FSMs get short state
 * chains from Fsm, so whatever event a screen sends shows up as the state it reached. The asserts
 * placed right after creation show that screens fill themselves in when built, so the data they
 * read is set before SceneObject is called.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static RaceScene;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Holds Escape down for one Step and releases it on the next, so each call is one separate
	/// press. The track screen test relies on this when it sends three presses in a row.
	/// </summary>
	static void Esc()
	{
		Input.SetKey(KeyCode.Escape, true);
		Step();
		Input.SetKey(KeyCode.Escape, false);
		Step();
	}

	static DataClass D => DataClass.Instance;

	static GameObject Go(GameObject p, string n) => Ui<Transform>(p, n).gameObject;

	// A chain: state, event, state, event...
	static PlayMakerFSM Fsm(PlayMakerFSM f, params string[] t)
	{
		// Even indexes are states and odd indexes are events. For "idle", "SELECT", "sel", "BACK",
		// "back" this builds idle -SELECT-> sel -BACK-> back. Each state after the first gets a
		// transition from the state two places back. A trailing event with no state after it is
		// never added.
		for (int i = 0; i < t.Length; i += 2)
		{
			f.Fsm.AddState(t[i]);
			if (i > 0)
				f.Fsm.AddTransition(t[i - 2], t[i - 1], t[i]);
		}
		return f;
	}

	[Fact]
	public void CharSelectNextStatsCamBackStartSpin()
	{
		BuildBase();
		var ud = D.userData;
		// All four slots share one id, so the match is Perfect, which is why tab 3 and "Score x 3"
		// appear below.
		ud.riderItem = ud.headItem = ud.bodyItem = ud.legItem = "x";
		// 50 exp on c01 is half of the 100 needed at level 1, hence the gauge at 0.5.
		ud.GetCharData("c01").Exp = 50;
		var sb = Fsm(Storyboard(), "idle", "SELECT", "sel", "BACK", "back");
		var anchor = new GameObject("charRotAnchor");
		// The spin anchor is provided before CharSelect is built, because CharSelect places the
		// current character's show model under it straight away, as the next assert shows.
		Provide(anchor);
		var cam = SceneObject<CharSelectCamControl>("cam", c => {
			(c.camPosAnchor, c.camRotAnchor) = (new GameObject("pos"), new GameObject("rot"));
			// Four camera points at x = 0, 10, 20, 30, one per character index.
			c.charCamPoint = Enumerable.Range(0, 4).Select(i => Go(c.gameObject, "p" + i)).ToArray();
			for (int i = 0; i < 4; i++)
				c.charCamPoint[i].transform.position = new Vector3(10 * i, 0, 0);
		});
		LevelGauge lv = null;
		var cs = SceneObject<CharSelect>("cs", c => {
			GameObject g = c.gameObject;
			(c.speedFill = Ui<DCFillLabel>(g, "s")).fill = Ui<Image>(g, "si");
			(c.speedRealFill = Ui<DCFillLabel>(g, "r")).fill = Ui<Image>(g, "ri");
			// The stats not asserted all share one label, so only the speed fills are checked.
			c.accelFill = c.turboFill = c.handleFill = c.accelRealFill = c.turboRealFill = c.handlRealeFill = Ui<DCFillLabel>(g, "x");
			lv = c.lvGauge = Ui<LevelGauge>(g, "lv");
			(lv.levelText, lv.expText, lv.expReqText) = (Ui<Text>(g, "l"), Ui<Text>(g, "e"), Ui<Text>(g, "q"));
			(lv.expGauge, lv.expTab) = (Ui<Image>(g, "g"), Tab(g, "t", 2));
			(c.matchTab, c.turboBonusTab, c.speedBonusTab) = (Tab(g, "m", 4), Tab(g, "tb", 2), Tab(g, "sb", 2));
			(c.scoreBonusObject, c.scoreBonusText) = (Go(g, "sc"), Ui<Text>(g, "st"));
		});
		// Before any Next, c00 is the current character.
		Assert.Equal("show-c00(Clone)", anchor.transform.GetChild(0).name);
		Step();
		// Next moves to c01 and sends SELECT, taking the storyboard out of idle.
		cs.ButtonAct_Next();
		cs.ButtonAct_Next(); // ignored: storyboard is not idle
		Assert.Equal(("c01", "sel"), (ud.CurrentCharID, sb.ActiveStateName));
		// Perfect match: speed 51 + 8 over the widest stat 53 + margin 20
		Assert.Equal((59f / 73, 51f / 73), (cs.speedFill.fill.fillAmount, cs.speedRealFill.fill.fillAmount));
		Assert.Equal(new[] { 3, 1, 1 }, new[] { cs.matchTab, cs.turboBonusTab, cs.speedBonusTab }.Select(ShownTab));
		Assert.Equal(("Score x 3", "1", "/100", 0.5f), (cs.scoreBonusText.text, lv.levelText.text, lv.expReqText.text, lv.expGauge.fillAmount));
		// After 10 steps the camera has reached point 1, c01's point, at x 10.
		Step(10);
		Assert.Equal(10f, cam.camPosAnchor.transform.position.x);
		// FixToPoint, called after MoveToPoint, decides where the camera ends: point 3 at x 30.
		cam.MoveToPoint(cam.charCamPoint[0]);
		cam.FixToPoint(cam.charCamPoint[3]);
		Step(10);
		Assert.Equal(30f, cam.camPosAnchor.transform.position.x);
		Esc();
		Assert.Equal("back", sb.ActiveStateName);
		// Chain for GameControl, so that Start in ChampionShip mode shows up as "champ".
		var gc = Fsm(GameControl.Instance.fsm, "menu", "CHAMPION_MODE", "champ");
		(D.gameData.currentGameMode, D.gameData.currentGameTrack) = (GameMode.ChampionShip, "t03");
		// Start also copies the game's track into the season's current track.
		cs.ButtonAct_Start();
		Assert.Equal(("champ", "t03"), (gc.ActiveStateName, ud.seasonData.currentTrack));
		// CharSelectSpin: a 10 px drag left, easing in and out
		SceneObject<TouchHandler>("touch");
		SceneObject<CharSelectSpin>("spin", x => x.rotAnchor = anchor.transform);
		// The drag starts at x 100 and moves to 90. One step later the anchor has turned a third
		// of the way. After release, 120 steps let it settle at 100 degrees.
		Input.mousePosition = Vector3.right * 100;
		Input.SetMouseButton(0, true);
		Step();
		Input.mousePosition = Vector3.right * 90;
		Step();
		Assert.Equal(33.33f, anchor.transform.eulerAngles.y, 0.01f);
		Input.SetMouseButton(0, false);
		Step(120);
		Assert.Equal(100f, anchor.transform.eulerAngles.y, 0.01f);
	}

	/// <summary>
	/// Builds one animal's item mesh: a skinned renderer with a new mesh, bones named b1 and b2,
	/// and two materials. The equip asserts compare these by reference.
	/// </summary>
	static ItemMeshData MeshFor(string animal)
	{
		var r = new GameObject(animal).AddComponent<SkinnedMeshRenderer>();
		r.sharedMesh = new Mesh();
		r.bones = new[] { Ui<Transform>(r.gameObject, "b1"), Ui<Transform>(r.gameObject, "b2") };
		return new ItemMeshData { animalID = animal, itemMeshRender = r, mat = new[] { new Material(), new Material() } };
	}

	/// <summary>
	/// One loader per item id, carrying its slot type, speed and per-animal meshes.
	/// </summary>
	static void AddItem(string id, ItemType type, float speed, params ItemMeshData[] m) =>
		SceneObject<ItemOriginalDataLoader>(id, l => l.itemData = new ItemOriginalData { id = id, itemType = type, meshData = m.ToList(), stat = new RunnerStat { speed = speed } });

	// An inactive model: bones b0, b1, b1/b2 and a skin over b0, b1 with T.
	static T Rig<T>(out SkinnedMeshRenderer skin) where T : Component
	{
		var model = new GameObject("model");
		// The model starts inactive, so the equip components on the skin only act once Show
		// switches it on.
		model.SetActive(false);
		Transform b1 = Go(model, "b1").transform;
		Go(b1.gameObject, "b2");
		skin = Ui<SkinnedMeshRenderer>(model, "skin");
		skin.sharedMesh = new Mesh();
		// The skin binds b0 and b1 but not b2, so a rebind onto b1 and b2 can be told apart from
		// the original binding.
		skin.bones = new[] { Go(model, "b0").transform, b1 };
		return skin.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Toggles the component's parent, which for a Rig component is the model.
	/// </summary>
	static void Show(Component c, bool on) => c.transform.parent.gameObject.SetActive(on);

	[Fact]
	public void ItemsLoadAndEquipsSwapAndRestore()
	{
		BuildBase();
		// Two meshes for the same rider item. Only the second one is for mb01.
		ItemMeshData other = MeshFor("mb02"), mine = MeshFor("mb01");
		AddItem("i01", ItemType.Rider, 2, other, mine);
		AddItem("h01", ItemType.Head, 0.5f);
		var opp = new OppCharOriginalData { id = "o01", animalID = "mb01", riderItem = "i01", headItem = "h01", riderMat = new Material() };
		SceneObject<OppCharOriginalDataLoader>("o01", l => l.charData = opp);
		// GetItemList for ItemType.None gives null, not an empty list.
		Assert.Equal(("h01", null), (ItemOriginalData.GetItemList(ItemType.Head).Single().id, ItemOriginalData.GetItemList(ItemType.None)));
		// The opponent's item speed is the rider's 2 plus the head's 0.5.
		Assert.Equal((opp, 2.5f, PrefabProvider.Instance.GetPrefabObject("opp01")), (OppCharOriginalData.list.Single(), opp.GetItemSpeedStat(), opp.GetAnimalPrefab()));
		D.userData.riderItem = "i01";
		// With equipWithEnable, ItemEquip dresses the skin in the user's rider item as soon as the
		// model is shown.
		var eq = Rig<ItemEquip>(out var skin);
		(eq.animalID, eq.itemType, eq.equipWithEnable) = ("mb01", ItemType.Rider, true);
		var oe = Rig<OppItemEquip>(out var oSkin);
		(oe.animalID, oe.itemType) = ("mb01", ItemType.Rider);
		var set = Rig<TestItemSet>(out var tSkin);
		(set.id, set.itemType, set.animalID) = ("i01", ItemType.Rider, "zz"); // unknown animal: first mesh
		var rep = Ui<ReplaceSkinnedMesh>(tSkin.gameObject, "rep");
		(rep.source, rep.target) = (rep.gameObject.AddComponent<SkinnedMeshRenderer>(), tSkin);
		// Captured before anything is shown, to check the restore later.
		var (mesh, mats, bones, tMesh) = (skin.sharedMesh, skin.sharedMaterials, skin.bones, tSkin.sharedMesh);
		Show(skin, true);
		Show(oSkin, true);
		Show(tSkin, true);
		Assert.Equal((mine.itemMeshRender.sharedMesh, mine.mat), (skin.sharedMesh, skin.sharedMaterials));
		// The bones become the rig's own b1 and its child b2, named like MeshFor's bones, not the
		// item renderer's bones.
		Assert.Equal(new[] { bones[1], bones[1].GetChild(0) }, skin.bones);
		oSkin.transform.parent.BroadcastMessage("Equip", opp); // as CarCollectionControl
		// The first material comes from the mb01 mesh. The second is replaced by the opponent's
		// rider material.
		Assert.Equal(new[] { mine.mat[0], opp.riderMat }, oSkin.sharedMaterials);
		Assert.Equal((other.mat, other.itemMeshRender.sharedMesh), (tSkin.sharedMaterials, rep.source.sharedMesh));
		// With no rider item, Equip without an argument puts the skin back to the captured mesh,
		// materials and bones.
		D.userData.riderItem = "";
		skin.transform.parent.BroadcastMessage("Equip"); // as CharSelect.SetModel
		Assert.Equal((mesh, mats, bones), (skin.sharedMesh, skin.sharedMaterials, skin.bones));
		// Hiding the test item set leaves its skin holding the mesh captured before showing.
		Show(tSkin, false);
		Assert.Same(tMesh, tSkin.sharedMesh);
	}

	[Fact]
	public void TrackSelectShowsFocusesAnimatesSelectsRetriesBacks()
	{
		BuildBase();
		// Five tracks, t01 to t05, each with its own sprite. sp[i] belongs to t0(i+1).
		Sprite[] sp = Enumerable.Range(1, 5).Select(i => SceneObject<TrackOriginalDataLoader>("t",
			l => l.trackData = new TrackOriginalData { id = "t0" + i, trackSprite = new Sprite() }).trackData.trackSprite).ToArray();
		var ud = D.userData;
		// Season index 2 shows as "3". Track index 2 is t03, the current track, cleared with 3
		// stars.
		var sd = ud.seasonData;
		(sd.seasonNum, sd.currentTrack, sd.seasonTrack[2].isCleared, sd.seasonTrack[2].starNum) = (2, "t03", true, 3);
		// Tapping t04 later picks up this challenger. The retry setup below makes the retry tab
		// show 1 with t05's sprite.
		sd.seasonTrack[3].newChallenger = "o02";
		(ud.retryTrack, ud.retryGameMode) = ("t05", (int)GameMode.ChampionShip);
		var sb = Fsm(Storyboard(), "idle", "BACK", "back");
		var slots = new TrackSimpleSlot[5];
		var ts = SceneObject<TrackSelect>("ts", t => {
			GameObject g = t.gameObject;
			for (int i = 0; i < 5; i++)
			{
				slots[i] = Ui<TrackSimpleSlot>(g, "s" + i);
				(slots[i].trackImage, slots[i].starText) = (Ui<Image>(g, "i" + i), Ui<Text>(g, "t" + i));
				// Slots are placed 100 apart, so focusing t03 at x 200 moves the content to -200.
				slots[i].transform.localPosition = new Vector3(100 * i, 0, 0);
			}
			t.trackSlot = slots;
			(t.scrollRect = Ui<ScrollRect>(g, "sr")).content = Ui<Transform>(g, "c");
			t.seasonNumText = Ui<Text>(g, "n");
			(t.trackModeCardObj = Go(g, "k")).AddComponent<TrackModeSelect>().trackImage = Ui<Image>(g, "ci");
			(t.trackDifficultStartObj, t.clearAnimObj) = (Go(g, "d"), Go(g, "cl"));
			(t.retryBtnTab, t.retryTrackImage) = (Tab(g, "r", 2), Ui<Image>(g, "ri"));
			// CLEAR_ANIM appears twice, so a second request would show up as the state "again".
			t.fsm = Fsm(Ui<PlayMakerFSM>(g, "f"), "idle", "CLEAR_ANIM", "anim", "CLEAR_ANIM", "again");
		});
		GameObject card = ts.trackModeCardObj, diff = ts.trackDifficultStartObj;
		Assert.Equal(("3", "3", 1, sp[2], sp[4]), (ts.seasonNumText.text, slots[2].starText.text, ShownTab(ts.retryBtnTab), slots[2].trackImage.sprite, ts.retryTrackImage.sprite));
		ts.FocusToCurrentTrack();
		Assert.True(ts.scrollRect.content.localPosition == new Vector3(-200, 0, 0));
		// The first request, followed by ShowClearAnim, sends CLEAR_ANIM and places clearAnimObj
		// over slot 2 at x 200.
		ts.SwitchClearAnimRequire();
		ts.ShowClearAnim();
		ts.SwitchClearAnimRequire(); // already shown: not asked again
		Assert.Equal("anim", ts.fsm.ActiveStateName);
		Assert.True(ts.clearAnimObj.activeSelf && ts.clearAnimObj.transform.localPosition == new Vector3(200, 0, 0));
		// Tapping t04 selects that track and its challenger o02, and opens the mode card with
		// t04's sprite.
		slots[3].ButtonAct_Self();
		var gd = D.gameData;
		Assert.Equal(("t04", "o02", true, sp[3]), (gd.currentGameTrack, gd.currentChallenger, card.activeSelf, card.GetComponent<TrackModeSelect>().trackImage.sprite));
		// Retry switches to t05 in ChampionShip mode and clears the challenger.
		ts.ButtonAct_Retry();
		Assert.Equal(("t05", GameMode.ChampionShip, ""), (gd.currentGameTrack, gd.currentGameMode, gd.currentChallenger));
		// Each Escape closes the innermost open panel: first the difficulty start, then the mode
		// card, and the third sends BACK to the storyboard.
		diff.SetActive(true);
		Esc();
		Assert.Equal((false, true), (diff.activeSelf, card.activeSelf));
		Esc();
		Esc();
		Assert.Equal((false, "back"), (card.activeSelf, sb.ActiveStateName));
	}

	/// <summary>
	/// Catches the SelectSeason message that the slots send to their activator and keeps the
	/// number. -1 means no message came.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public int got = -1;
		void SelectSeason(int n) => got = n;
	}

	[Fact]
	public void SeasonSlotsShowRecordAndTapSelectsOrWarns()
	{
		BuildBase();
		AddDialoguePrefab();
		var ud = D.userData;
		// Season 0 is cleared with 12 stars, season 1 is not cleared and has 10, and season 1 is
		// current.
		ud.seasonData.seasonNum = 1;
		(ud.gameRecord.seasonRecord[0], ud.gameRecord.seasonRecord[1]) = (new() { isCleared = true, starNum = 12 }, new() { starNum = 10 });
		var rec = new GameObject("activator").AddComponent<Receiver>();
		var s = Enumerable.Range(0, 3).Select(n => SceneObject<SeasonSelectSlot>("slot", x => {
			GameObject g = x.gameObject;
			(x.activator, x.seaonNumText, x.starNumText) = (rec.gameObject, Ui<Text>(g, "n"), Ui<Text>(g, "st"));
			(x.buttonColorTab, x.trophyTab) = (Tab(g, "c", 2), Tab(g, "t", 4));
			(x.starNumObject, x.currentSeasonMark) = (Go(g, "s"), Go(g, "m"));
		})).ToArray();
		// Season 1 shows trophy tab 3 despite its 10 stars because it isn't cleared. Season 2 lies
		// beyond the current one, so it is locked: button tab 1 and no stars.
		for (int n = 0; n < 3; n++)
			s[n].Init(n);
		// number, trophy, button, stars shown, current, stars
		Assert.Equal(new[] { "1 1 0 True False 12", "2 3 0 True True 10", "3 3 1 False False " }, s.Select(x =>
			$"{x.seaonNumText.text} {ShownTab(x.trophyTab)} {ShownTab(x.buttonColorTab)} {x.starNumObject.activeSelf} {x.currentSeasonMark.activeSelf} {x.starNumText.text}"));
		// Tapping the current season sends 1 and opens no dialogue. Tapping the locked one below
		// opens a warning and sends nothing.
		s[1].ButtonAct_Self();
		Assert.Equal((1, null), (rec.got, OpenDialogue()));
		s[2].ButtonAct_Self();
		Assert.Equal((1, "Clear the previous season to open this one."), (rec.got, OpenDialogue().descText.text));
		// A save with no season record: Init rebuilds it.
		ud.gameRecord.seasonRecord = null;
		// Init rebuilds the record with 50 entries, so season 0 now shows no trophy and "0" stars.
		s[0].Init(0);
		Assert.Equal((50, 3, "0"), (ud.gameRecord.seasonRecord.Count, ShownTab(s[0].trophyTab), s[0].starNumText.text));
	}

	/// <summary>
	/// Builds a storyboard idle -NEXT-&gt; next, gives every season track the same star count, and
	/// builds the clear screen with 15 star objects.
	/// </summary>
	static SeasonClearUI SeasonClear(int seasonNum, int starsEach)
	{
		BuildBase();
		SceneObject<DCAchievementManager>("ach");
		Fsm(Storyboard(), "idle", "NEXT", "next");
		var sd = D.userData.seasonData;
		sd.seasonNum = seasonNum;
		sd.seasonTrack.ForEach(t => t.starNum = starsEach);
		return SceneObject<SeasonClearUI>("clear", c => {
			GameObject g = c.gameObject;
			(c.seasonNumText, c.finalGetStarText, c.getPointText) = (Ui<Text>(g, "n"), Ui<Text>(g, "s"), Ui<Text>(g, "p"));
			c.finalGetStarEffect = Go(g, "fx");
			c.starObj = Enumerable.Range(0, 15).Select(i => Go(g, "s" + i)).ToArray();
		});
	}

	/// <summary>
	/// The star line, exactly as the screen writes it.
	/// </summary>
	static string Stars(int n) => $"YOU GET <color=yellow>{n}</color> STARTS";
	/// <summary>
	/// How many times an achievement has been counted.
	/// </summary>
	static int Done(string name) => DCAchievementManager.Instance.GetAchieveEntityByName(name).count;
	static int Lit(SeasonClearUI c) => c.starObj.Count(s => s.activeSelf);
	static string Sb() => GameObjectProvider.Instance.GetFSM("storyboard").ActiveStateName;

	[Fact]
	public void SeasonClearCountsStarsUnscaledMovesOnAndCompletes()
	{
		// Time is stopped, yet the stars below still count up.
		Time.timeScale = 0;
		// Five tracks at 2 stars make 10 stars and 50 pts. Season index 0 gives achievement
		// season1, and there is no goldTrophy with fewer than 15 stars.
		var c = SeasonClear(0, 2);
		Assert.Equal(("1", "50 pts", Stars(0), 0, 1, 0), (c.seasonNumText.text, c.getPointText.text, c.finalGetStarText.text, Lit(c), Done("season1"), Done("goldTrophy")));
		// After 15 steps two stars are lit, the final effect is still off and the storyboard is
		// idle.
		Step(15);
		Assert.Equal((Stars(2), 2, true, false, "idle"), (c.finalGetStarText.text, Lit(c), c.starObj[1].activeSelf, c.finalGetStarEffect.activeSelf, Sb()));
		// After 47 more steps all 10 stars are lit, the effect is on and NEXT has been sent.
		Step(47);
		Assert.Equal((Stars(10), 10, true, "next"), (c.finalGetStarText.text, Lit(c), c.finalGetStarEffect.activeSelf, Sb()));
		D.userData.seasonData.seasonTrack.ForEach(t => t.starNum = 1);
		// StarNumComplete jumps straight to the end using the current stars: five tracks at 1 star
		// light 5.
		c.StarNumComplete();
		Assert.Equal((Stars(5), 5, true), (c.finalGetStarText.text, Lit(c), c.starObj[4].activeSelf));
		var rank = SceneObject<SeasonRank>("rank", r => r.trophyPointText = Ui<Text>(r.gameObject, "t")).trophyPointText;
		var trophy = SceneObject<SeasonTrophy>("trophy", t => t.trophyTab = Tab(t.gameObject, "t", 4)).trophyTab;
		// 5 stars fall in the 20-point band, shown as trophy tab 2.
		Assert.Equal(("+20 pts", 2), (rank.text, ShownTab(trophy)));
	}

	[Fact]
	public void SeasonClearWithNoStarsMovesOnAtOnce()
	{
		// With 0 stars there is nothing to count, so NEXT is sent at once. Season index 4 counts
		// achievement season5.
		var c = SeasonClear(4, 0);
		Assert.Equal(("next", "0 pts", Stars(0), 1), (Sb(), c.getPointText.text, c.finalGetStarText.text, Done("season5")));
	}

	[Theory]
	[InlineData(GameMode.ChampionShip, 3, 2)]
	[InlineData(GameMode.Racing, 4, 3)]
	[InlineData(GameMode.All, 1, 4)]
	[InlineData(GameMode.All, 2, 5)]
	public void MedalByPlaceAndMode(GameMode mode, int pos, int tab)
	{
		SceneObject<DataClass>("data");
		(D.gameData.currentGameMode, D.gameData.finalPos) = (mode, pos);
		var m = SceneObject<MedalDisaply>("medal", x => {
			(x.haloObject = Go(x.gameObject, "h")).SetActive(false);
			x.medalTab = Tab(x.gameObject, "t", 6);
		});
		// In these rows the tab is place − 1 for ChampionShip and Racing and place + 3 for All.
		// The halo is switched on in every case.
		Assert.Equal((true, tab), (m.haloObject.activeSelf, ShownTab(m.medalTab)));
	}
}
