/*
 * Tests for HUD, animation, input, path and save components, run against a base race scene that is
 * rebuilt for every test. Each test creates its components with RaceScene.SceneObject, using a
 * setup callback to attach the UI children they read from. It then advances frames with Step and
 * checks visible results such as text, sprites, animator floats and path points. The path tests
 * rely on the "track01" path from the base scene and compare against RaceScene.TrackPoint.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HudTests : GameTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts from a freshly built base
	/// scene.
	/// </summary>
	public HudTests()
	{
		RaceScene.BuildBase();
	}

	/// <summary>
	/// Returns null when no AudioSource exists, so Assert.Null(Sound()) means playing the message
	/// created no audio object.
	/// </summary>
	static string Sound() => Object.FindObjectOfType<AudioSource>()?.name;

	/// <summary>
	/// The tolerance is 0.05 units, and the failure message shows the actual vector.
	/// </summary>
	static void AssertNear(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.05f, actual.ToString());

	[Fact]
	public void SimulatorMovesThePositionWithinTheRaceAndAddsLaps()
	{
		GameData data = DataClass.Instance.gameData;
		// Three racers with the player first; the moves below check both ends: up from 1 stays at
		// 1, and three downs from 1 stop at 3.
		data.racerCount = 3;
		data.playerPos = 1;
		var sim = RaceScene.SceneObject<Simulator>("sim");
		sim.ButtonAct_posUp();
		Assert.Equal(1, data.PlayerPos);
		for (int i = 0; i < 3; i++)
			sim.ButtonAct_posDown();
		Assert.Equal(3, data.PlayerPos);
		sim.ButtonAct_posUp();
		// After one move back up to 2, a lap raises LapCount to 1 and leaves the position at 2.
		sim.ButtonAct_lap();
		Assert.Equal(2, data.PlayerPos);
		Assert.Equal(1, data.LapCount);
	}

	[Fact]
	public void MessagesShowTheirTextAndPopTheirSound()
	{
		var msg = RaceScene.SceneObject<MsgSimpleText>("msg", m => m.msgText = Ui<Text>(m.gameObject, "text"));
		// Without a sound name, PopSound must not create any AudioSource.
		msg.Init("hello");
		msg.PopSound();
		Assert.Equal("hello", msg.msgText.text);
		Assert.Null(Sound());
		msg.Init("hi", "pop");
		msg.PopSound();
		Assert.Equal("pop", Sound());
		// Forty frames pass before the level-up message; the later check expects Sound() to find
		// "levelUp" rather than "pop".
		Step(40);
		var lv = RaceScene.SceneObject<MsgTownLvUp>("lv", m => {
			m.nameTab = Tab(m.gameObject, "name", 3);
			m.imageTab = Tab(m.gameObject, "image", 3);
			m.levelupText = Ui<Text>(m.gameObject, "text");
		});
		// Init(1, 0) shows entry 1 in both three-entry tabs and writes "Lv1".
		lv.Init(1, 0);
		lv.PopSound();
		Assert.Equal(new[] { 1, 1 }, new[] { ShownTab(lv.nameTab), ShownTab(lv.imageTab) });
		Assert.Equal("Lv1", lv.levelupText.text);
		Assert.Equal("levelUp", Sound());
	}

	/// <summary>
	/// The cases trace the choice: 12.6 is shown rounded as "+13"; accel and turbo tied at 7 pick
	/// Accel; all zeros fall back to Speed with "+0".
	/// </summary>
	[Theory]
	[InlineData(12.6f, 3, 4, 5, "stat-speed", "Speed", "+13")]
	[InlineData(1, 7, 7, 2, "stat-accel", "Accel", "+7")]
	[InlineData(1, 2, 9, 3, "stat-turbo", "Turbo", "+9")]
	[InlineData(1, 2, 3, 4, "stat-handle", "Handle", "+4")]
	[InlineData(0, 0, 0, 0, "stat-speed", "Speed", "+0")]
	public void BonusStatShowsTheHighestStat(float speed, float accel, float turbo, float handle, string sprite, string name, string num)
	{
		// The icon is checked by sprite name, so each provided sprite is named after its stat.
		RaceScene.SceneObject<SpriteProvider>("sprites", p => p.sprites = new[] { "stat-speed", "stat-accel", "stat-turbo", "stat-handle" }
			.Select(n => new Sprite { name = n }).ToArray());
		var bonus = RaceScene.SceneObject<BonusStatDisplay>("bonus", b => {
			b.statIconImage = Ui<Image>(b.gameObject, "icon");
			b.statNameText = Ui<Text>(b.gameObject, "name");
			b.statNumText = Ui<Text>(b.gameObject, "num");
		});
		bonus.Init(new RunnerStat { speed = speed, accel = accel, turbo = turbo, handle = handle });
		Assert.Equal(new[] { sprite, name, num }, new[] { bonus.statIconImage.sprite.name, bonus.statNameText.text, bonus.statNumText.text });
	}

	[Fact]
	public void SpinLampSwapsSpritesEachTurn()
	{
		Sprite a = new Sprite(), b = new Sprite();
		var lamp = RaceScene.SceneObject<SpinLamp>("lamp", l => {
			l.lampImage = Enumerable.Range(0, 3).Select(i => Ui<Image>(l.gameObject, "l" + i)).ToArray();
			l.lampSprite = new[] { a, b };
		});
		// Nothing is set during the first 14 frames. By frame 17 the lamps alternate a, b, a, and
		// 16 frames later every lamp has swapped.
		Step(14);
		Assert.All(lamp.lampImage, i => Assert.Null(i.sprite));
		Step(3);
		Assert.Equal(new[] { a, b, a }, lamp.lampImage.Select(i => i.sprite));
		Step(16);
		Assert.Equal(new[] { b, a, b }, lamp.lampImage.Select(i => i.sprite));
	}

	[Fact]
	public void MoveSpeedAndFootStepFollowTheMove()
	{
		var go = new GameObject("walker");
		// The object stays inactive while components are added, so they first run with anim,
		// footAnimName and speedRatio already set.
		go.SetActive(false);
		var anim = go.AddComponent<Animator>();
		go.AddComponent<Animation>();
		go.AddComponent<MoveSpeed>().anim = anim;
		var foot = go.AddComponent<FootStepSpeed>();
		foot.footAnimName = "walk";
		foot.speedRatio = 0.5f;
		go.SetActive(true);
		Step();
		go.transform.position = new Vector3(0.1f, 0, 0);
		Step();
		// A 0.1 move in one frame gives 0.6; the next frame without movement gives 0.48, which is
		// 0.8 of the previous value.
		Assert.Equal(0.6f, anim.GetFloat("speed"), 3);
		Step();
		Assert.Equal(0.48f, anim.GetFloat("speed"), 3);
		go.transform.position = new Vector3(2, 0, 0);
		Step();
		// A jump of 1.9 at speedRatio 0.5 gives a walk speed of 0.95, and a still frame drops it
		// to 0.
		Assert.Equal(0.95f, go.GetComponent<Animation>()["walk"].speed, 3);
		Step();
		Assert.Equal(0f, go.GetComponent<Animation>()["walk"].speed, 3);
	}

	[Fact]
	public void DragThresholdFollowsTheScreenDpi()
	{
		Screen.dpi = 320;
		var events = RaceScene.SceneObject<EventSystem>("events");
		events.gameObject.AddComponent<PhysicalDragThreshold>();
		Step();
		// At 320 dpi the threshold is 62 pixels.
		Assert.Equal(62, events.pixelDragThreshold);
	}

	[Fact]
	public void DisableToEventSendsToTheNamedAndTheAssignedMachine()
	{
		PlayMakerFSM named = Storyboard("idle", "closed"), own = Storyboard("idle", "closed");
		named.Fsm.AddTransition("idle", "closed", "closed");
		own.Fsm.AddTransition("idle", "closed", "closed");
		// Renaming the second machine leaves only the first to be found by the name "storyboard";
		// the second is reached through fsmObj.
		own.name = "own";
		var d = RaceScene.SceneObject<DisableToEvent>("popup", e => { e.fsmObjName = "storyboard"; e.fsmObj = own; e.eventName = "closed"; });
		Step();
		// Nothing is sent while the popup stays active; disabling it moves both machines to
		// "closed".
		Assert.Equal("idle", named.ActiveStateName);
		d.gameObject.SetActive(false);
		Assert.Equal(new[] { "closed", "closed" }, new[] { named.ActiveStateName, own.ActiveStateName });
	}

	[Fact]
	public void PathEditorListsChildrenAndRebuildsWhenOneIsDestroyed()
	{
		var editor = RaceScene.SceneObject<PathEditor>("path");
		var nodes = Enumerable.Range(0, 3).Select(i => Ui<Transform>(editor.gameObject, "n" + i)).ToArray();
		// Path lists the children in order, and destroying one removes it from the list.
		Assert.True(nodes.SequenceEqual(PathEditor.Path));
		Object.Destroy(nodes[1].gameObject);
		Assert.True(new[] { nodes[0], nodes[2] }.SequenceEqual(PathEditor.Path));
	}

	[Fact]
	public void PathExtandMapsSpeedsMovesAndLocalisesThePath()
	{
		var track = (iTweenPathExtand)iTweenPath.paths["track01"];
		iTweenPathExtand.MakePathMap("track01");
		AssertNear(RaceScene.TrackPoint(0), iTweenPathExtand.pathMap[0]);
		// Index 250 matches percent 0.25, so the map holds one point per thousandth of the path.
		AssertNear(RaceScene.TrackPoint(0.25f), iTweenPathExtand.pathMap[250]);
		// The lookup finds "Track01" for the path "track01", so case does not matter; an unknown
		// name gives null.
		Assert.Equal(new[] { 1f, 1f }, iTweenPathExtand.GetSpeed("Track01"));
		Assert.Null(iTweenPathExtand.GetSpeed("none"));
		track.transform.position = new Vector3(60, 0, 0);
		track.randomRange = new Vector4(70, 5, 70, 5);
		AssertNear(new Vector3(70, 5, 2), track.getPathRandomMove(2)[0]);
		// The local result is the world point at a quarter of the path minus the track's new
		// position of 60 on x.
		AssertNear(new Vector3(-60, 0, 60), track.pointOnPathInLocal(track.getMyPath(), 0.25f));
	}

	[Fact]
	public void PointOnPathHOffsetPushesSidewaysAndWraps()
	{
		Vector3[] path = iTweenPath.GetPath("track01");
		AssertNear(RaceScene.TrackPoint(0, 3), ItweenExtend.PointOnPathHOffest(path, 0, 3));
		// Percent 1.25 wraps to 0.25, and a negative offset pushes to the other side.
		AssertNear(RaceScene.TrackPoint(0.25f, -2), ItweenExtend.PointOnPathHOffest(path, 1.25f, -2));
	}

	[Fact]
	public void SavedUserDataComesBackOnTheNextStart()
	{
		UserData user = DataClass.Instance.userData;
		user.GoldNum = 1234;
		user.SetFlag("tutorial", 2);
		user.CurrentCharID = "c02";
		user.GetCurrentCharData().Level = 3;
		user.riderItem = "r1";
		user.legItem = "l2";
		user.seasonData = new SeasonData(2, new[] { "t06", "t07" });
		user.seasonData.seasonTrack[1].starNum = 3;
		DataClass.Instance.SaveUserData();
		// Resetting the host and rebuilding the base forces the next start to load from the saved
		// data.
		Host.Reset();
		RaceScene.BuildBase();
		user = DataClass.Instance.userData;
		Assert.Equal(1234, user.GoldNum);
		Assert.Equal(2, user.GetFlag("tutorial"));
		Assert.Equal(3, user.GetCharData("c02").Level);
		// headItem was never set and comes back as an empty string; the unstarred first track
		// comes back with 0 stars.
		Assert.Equal(new[] { "c02", "r1", "", "l2" }, new[] { user.CurrentCharID, user.riderItem, user.headItem, user.legItem });
		Assert.Equal(2, user.seasonData.seasonNum);
		Assert.Equal(new[] { 0, 3 }, user.seasonData.seasonTrack.Select(t => t.starNum));
	}
}
