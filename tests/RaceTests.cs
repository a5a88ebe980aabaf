/*
 * Tests of a full race. Race builds the race scene, puts a Probe on the explosion, opponent and
 * coin prefabs so their clones can be counted, runs an optional setup and starts the race. By
 * default it then deactivates the AI cars so the player drives alone. The tests steer the player
 * with keys, place walls on the car, move opponents onto it and step frames, then check speed
 * caps, lane offset, rank, scoring and coins. Smaller theories check rank lap counting, the coin
 * path offset and the pool directly on a base scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class RaceTests : GameTest
{
	// Receives the challenger's Equip and counts clones of the prefabs it is put on.
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// The static list is never cleared, so Clones filters out entries whose objects have been
		/// destroyed; Unity's destroyed objects test false.
		/// </summary>
		public static List<Probe> all = new List<Probe>();
		public object got;
		void Awake() => all.Add(this);
		/// <summary>
		/// Stores the data it receives, so a test can check it is the same object that was loaded.
		/// </summary>
		void Equip(OppCharOriginalData d) => got = d;
	}

	CarCollectionControl r;
	CarMainControl P => r.playerControl;
	GameData Gd => DataClass.Instance.gameData;

	void Race(bool solo = true, Action before = null)
	{
		r = RaceScene.BuildRace();
		// The probes are added before StartRace, so every instance spawned during the race carries
		// one and registers in Awake.
		foreach (var p in new[] { "ptc-explo", "opp01" })
			PrefabProvider.Instance.GetPrefabObject(p).AddComponent<Probe>();
		CoinBuilder.Instance.coinPrefab.AddComponent<Probe>();
		// Runs after the scene is built but before the race starts, so loaders and challenger
		// settings are in place when cars are set up.
		before?.Invoke();
		RaceScene.StartRace(r);
		if (solo)
			r.carControl.ForEach(c => c.gameObject.SetActive(false));
	}

	/// <summary>
	/// Matches by name prefix, because Unity names a clone after its prefab.
	/// </summary>
	static List<Probe> Clones(string name) => Probe.all.Where(p => p && p.name.StartsWith(name)).ToList();

	static void Press(KeyCode k)
	{
		// The key is held for one frame and released for one.
		Input.SetKey(k, true);
		Step();
		Input.SetKey(k, false);
		Step();
	}

	// A "Wall" trigger kept on the car for n frames.
	Collider Wall(int n)
	{
		var w = RaceScene.SceneObject<Collider>("wall", c => { c.isTrigger = true; c.radius = 5; });
		w.tag = "Wall";
		for (int i = 0; i < n; i++)
		{
			// The trigger is moved each frame so it stays on the moving car.
			w.transform.position = P.transform.position;
			Step();
		}
		return w;
	}

	// Opponent 0 rejoins the path where the player is.
	CarAIControl OppOnPlayer()
	{
		var o = r.carControl[0];
		// The car is disabled while it is moved and then enabled again.
		o.enabled = false;
		o.transform.position = P.transform.position;
		o.enabled = true;
		return o;
	}

	[Fact]
	public void Driving_FollowsTrackToCapWrapsLapAndWallSlows()
	{
		Race();
		var rank = r.playerRnakInfo;
		// One hundred frames of 0.1 s reach the 30 cap and about half a lap; another hundred
		// complete round 1.
		Step(100, 0.1f);
		Assert.Equal(30f, P.maxSpeed, 3);
		Assert.Equal(30f, P.currentSpeed, 3);
		Assert.InRange(rank.currentPercent, 0.4f, 0.6f);
		Step(100, 0.1f);
		Assert.Equal(1, rank.currntRound);
		Assert.Equal(30f, P.currentSpeed, 3);
		var w = Wall(20);
		// While on the wall the multiplier is 0.3; moving the wall 500 units up restores it to 1
		// on the next frame.
		Assert.Equal(0.3f, P.wallMultiple);
		Assert.InRange(P.currentSpeed, 20f, 29f);
		w.transform.position = Vector3.up * 500;
		Step();
		Assert.Equal(1f, P.wallMultiple);
	}

	[Theory, InlineData(KeyCode.Z, -1), InlineData(KeyCode.X, 1)]
	public void SteeringKeys_MoveSidewaysButNotFurtherOutOnAWall(KeyCode key, int sign)
	{
		Race();
		Input.SetKey(key, true);
		Step(15);
		float m = P.move * sign;
		// Fifteen held frames move the car more than 1 in the key's direction. The wall then
		// allows under 1 more outward, and Reset sets move to -4 times sign.
		Assert.True(m > 1);
		Wall(30);
		Assert.InRange(P.move * sign, m, m + 1);
		ControlUI.Instance.Reset(-4 * sign);
		Step();
		Assert.Equal(-4f * sign, P.move, 2);
	}

	// The slower car gains the difference, the faster keeps half of what remains.
	[Theory, InlineData(20f, 10f, 30f), InlineData(40f, 40f, 15f)]
	public void Bump_TradesSpeedKnocksOpponentAndPlayerRejoins(float opp, float player, float oppAfter)
	{
		Race(false);
		// For opponent 20 against player 30, the opponent gains the difference of 10 to reach 30,
		// and the player keeps half of the remaining 20, so 10. For opponent 40, the player rises
		// to 40 and the opponent keeps half of 30, so 15.
		P.currentSpeed = 30;
		var o = OppOnPlayer();
		o.originalSpeed = o.moveSpeed = opp;
		Step();
		Assert.Equal(player, P.currentSpeed, 3);
		Assert.Equal(oppAfter, o.moveSpeed, 3);
		Step(20);
		// The knocked opponent ends between 0.25 and 3 units from the nearest point of the path
		// map. The player keeps its sideways offset steady afterwards.
		Assert.InRange(iTweenPathExtand.pathMap.Min(v => (v - o.transform.position).magnitude), 0.25f, 3f);
		float m = P.move;
		Assert.True(m > 0.05f);
		Step(10);
		Assert.Equal(m, P.move, 3);
	}

	[Fact]
	public void TurboBump_ScoresAndLiftsOpponentWithoutSpeedLoss()
	{
		Race(false);
		Gd.turboGauge = 1;
		P.TorboOn();
		Step();
		var o = OppOnPlayer();
		float s = P.currentSpeed;
		Step();
		// A bump during turbo scores 1000, raises the player's speed and lifts the opponent above
		// 0.5.
		Assert.Equal(1000, Gd.Score);
		Assert.True(P.currentSpeed > s);
		Step(5);
		Assert.True(o.transform.position.y > 0.5f);
	}

	[Theory, InlineData(1f, false), InlineData(1f, true), InlineData(0.99f, false)]
	public void TurboKeys_NeedFullGaugeRaiseCapShowEffectAndIgnoreWalls(float gauge, bool super)
	{
		Race();
		Gd.turboGauge = gauge;
		Gd.superTurboEnable = super;
		Press(KeyCode.C);
		Press(KeyCode.C);
		// Turbo needs a gauge of at least 1, so 0.99 leaves the cap at 30. Super turbo shows the
		// horn instead of the turbo effect.
		bool on = gauge >= 1;
		Assert.Equal(on ? 50f : 30f, P.maxSpeed, 3);
		Assert.Equal(on && !super, P.turboEffectObject.activeSelf);
		Assert.Equal(on && super, P.hornObject.activeSelf);
		Wall(3);
		// During turbo the wall leaves the multiplier at 1.
		Assert.Equal(on ? 1f : 0.3f, P.wallMultiple);
		Step(240);
		// After 240 frames and a V press, the cap and speed are back to 30 and both effects are
		// off.
		Press(KeyCode.V);
		Assert.Equal(30f, P.maxSpeed, 3);
		Assert.Equal(30f, P.currentSpeed, 3);
		Assert.False(P.turboEffectObject.activeSelf || P.hornObject.activeSelf);
	}

	[Fact]
	public void CameraTurboMode_SwitchesParticleTabAndAnimator()
	{
		// A DataClass object is added here because this test skips the race build.
		RaceScene.SceneObject<DataClass>("data");
		var cam = RaceScene.SceneObject<CameraControl>("cam", c => {
			c.turboPtcRateTab = Tab(c.gameObject, "ptc", 2);
			c.anim = c.gameObject.AddComponent<Animator>();
		});
		Assert.Equal(0, ShownTab(cam.turboPtcRateTab));
		cam.TurboMode(true);
		Assert.Equal(1, ShownTab(cam.turboPtcRateTab));
		Assert.Equal("turboEnterTrigger", cam.anim.lastTrigger);
		cam.TurboMode(false);
		Assert.Equal(0, ShownTab(cam.turboPtcRateTab));
		Assert.Equal("turboExitTrigger", cam.anim.lastTrigger);
	}

	[Fact]
	public void Setup_PlacesCarsOnAnchorsChallengerLastAndEquipped()
	{
		var data = new OppCharOriginalData { id = "o1", animalID = "mb01" };
		Race(false, () => {
			RaceScene.SceneObject<OppCharOriginalDataLoader>("o1", l => l.charData = data);
			Gd.currentChallenger = "o1";
		});
		var anchors = TrackControl.Instance.racingModeCarPosAnchor;
		for (int i = 0; i < 3; i++)
			Assert.Equal(anchors.GetChild(i).position, r.carControl[i].transform.position);
		// The three opponents sit on the anchors and the player sits on the path start.
		Assert.Equal(RaceScene.TrackPoint(0), P.transform.position);
		var last = r.carControl[2];
		Assert.Same(data, last.GetComponent<Probe>().got);
		// The challenger is the last car, gets its loaded data through Equip, and is 5.25 faster
		// than car 1.
		Assert.Equal(r.carControl[1].originalSpeed + 5.25f, last.originalSpeed, 3);
		// There are four racers, and the player starts in fourth place.
		Assert.Equal((4, 4, 4, 4), (r.GetRacerCount(), r.GetPlayerPos(), Gd.racerCount, GameControl.Instance.GetPlayerPos()));
		Step(30);
		Assert.Equal(r.playerRnakInfo.rankingNumber, r.GetPlayerPos());
		Assert.Equal(r.GetPlayerPos(), GameControl.Instance.GetPlayerPos());
		Assert.Equal(r.playerRnakInfo.streetDistance, r.GetPlayerStreetDistance());
		r.DisableCarControl();
		Assert.False(P.enabled || r.carControl.Any(c => c.enabled));
	}

	[Theory, InlineData(1, true), InlineData(4, false)]
	public void RemoveOppChar_ThrowsUpTheOpponentAtThatRankOnly(int pos, bool hit)
	{
		Race(false);
		var car = Object.FindObjectOfType<GameTestControl>().GetRanker(pos);
		// Rank 1 belongs to the challenger and rank 4 to the player, so only the first case throws
		// up a car and spawns an explosion.
		Assert.Same(hit ? r.carControl[2].GetComponent<RankManager>() : r.playerRnakInfo, car);
		r.RemoveOppChar(pos);
		Step(5);
		Assert.Equal(hit, car.transform.position.y > 0.5f);
		Assert.Equal(hit ? 1 : 0, Clones("ptc-explo").Count);
	}

	[Fact]
	public void Coins_BuiltAheadBetweenWallsTakenAndShown()
	{
		Race();
		var info = RaceScene.SceneObject<CoinGetInfo>("info", c => {
			c.gameObject.AddComponent<Animator>();
			c.coinText = Ui<Text>(c.gameObject, "text");
		});
		Step(150);
		var coins = Clones("coin");
		// After 150 frames, five coins lie between 43 and 77 units from the origin.
		Assert.Equal(5, coins.Count);
		Assert.All(coins, c => Assert.InRange(c.transform.position.magnitude, 43f, 77f));
		coins[0].transform.position = P.transform.position;
		Step();
		Assert.Equal(1, Gd.GoldGetNum);
		Assert.False(coins[0].gameObject.activeSelf);
		Assert.Equal("1", info.coinText.text);
		Assert.Equal("pop", info.GetComponent<Animator>().lastState);
		// Only layer 9 counts as wall. The walls at 8 and -12 have radius 1, so their surfaces are
		// 7 or 11 away; the layer 0 walls at ±4 are ignored.
		CoinBuilder.Instance.wallMask = 1 << 9;
		CoinBuilder.Instance.coinPopOffset = new Vector3(0, 0.8f, 0);
		foreach (var (side, layer) in new[] { (8, 9), (-12, 9), (4, 0), (-4, 0) })
			RaceScene.SceneObject<Collider>("wall", c => { c.radius = 1; c.gameObject.layer = layer; })
				.transform.position = RaceScene.TrackPoint(0.5f, side) + new Vector3(0, 0.8f, 0);
		Assert.Contains(Mathf.Round(CoinBuilder.Instance.GetDistToWall(0.5f) * 100), new[] { 700f, 1100f });
		// With no wall near percent 0.25, the distance is 20.
		Assert.Equal(20, CoinBuilder.Instance.GetDistToWall(0.25f));
	}

	[Fact]
	public void Coins_KeepTheirSpacingAfterALap()
	{
		Race();
		// After 170 frames of 0.1 s the player is in round 1 with 40 to 60 coins built. Fifty more
		// frames add 10 to 25.
		Step(170, 0.1f);
		Assert.Equal(1, r.playerRnakInfo.currntRound);
		int n = Clones("coin").Count;
		Assert.InRange(n, 40, 60);
		Step(50, 0.1f);
		Assert.InRange(Clones("coin").Count - n, 10, 25);
	}

	// A zero frame time must not move the cars nor turn the body roll into NaN.
	[Fact]
	public void Paused_CarsHoldStillThenResume()
	{
		Race(false);
		Step(30);
		Vector3 at = P.transform.position, o = r.carControl[0].transform.position;
		GameControl.PauseGame();
		Step(5);
		Assert.Equal(at, P.transform.position);
		Assert.Equal(o, r.carControl[0].transform.position);
		GameControl.ResumeGame();
		Step();
		// After resuming, a single frame moves the car more than 0.1.
		Assert.True(Vector3.Distance(at, P.transform.position) > 0.1f);
		Assert.False(float.IsNaN(P.transform.eulerAngles.z));
	}

	// from/to are path percents; a jump of over half a lap is a wrap.
	[Theory, InlineData(0.2f, 0.4f, 0), InlineData(0.9f, 0.1f, 0), InlineData(0.1f, 0.9f, -1), InlineData(0.9f, 0.6f, -1), InlineData(0.76f, 0.25f, 0), InlineData(0.74f, 0.25f, -1)]
	public void Rank_CountsLapWrapsAndOrdersByDistance(float from, float to, int round)
	{
		RaceScene.BuildBase();
		iTweenPathExtand.MakePathMap("track01");
		var a = RaceScene.SceneObject<RankManager>("a");
		var b = RaceScene.SceneObject<RankManager>("b");
		b.transform.position = RaceScene.TrackPoint(0.3f);
		a.transform.position = RaceScene.TrackPoint(from);
		Step();
		a.transform.position = RaceScene.TrackPoint(to);
		Step();
		Assert.Equal(round, a.currntRound);
		// The street distance is (round + to) laps of the path length, and rank compares it with b
		// at 0.3. For example, 0.1 to 0.9 gives round -1, so -0.1 laps, and a ranks second.
		Assert.Equal((round + to) * iTween.PathLength(iTweenPath.GetPath("track01")), a.streetDistance, 1);
		bool ahead = round + to > 0.3f;
		Assert.Equal(ahead ? 1 : 2, a.rankingNumber);
		Assert.Equal(ahead ? 2 : 1, b.rankingNumber);
	}

	// A tenth of the path as a straight distance on the circle is 0.1018 of a lap.
	[Theory, InlineData(0.5f, 0.6018f), InlineData(0.95f, 0.0518f)]
	public void CoinPathOffset_WrapsPastTheLine(float from, float expected)
	{
		RaceScene.BuildBase();
		var path = iTweenPath.GetPath("track01");
		float p = RaceScene.SceneObject<CoinBuilder>("b").GetPointOnPathOffset(path, from, iTween.PathLength(path) * 0.1f, 0, 0.1f);
		// Starting at 0.95, adding 0.1018 passes 1 and wraps to 0.0518.
		Assert.Equal(expected, p, 0.003f);
	}

	[Theory, InlineData(true, true, true), InlineData(false, true, false), InlineData(true, false, false)]
	public void Pool_ReusesInactiveInstanceOfSamePrefabAndPool(bool samePrefab, bool samePool, bool reuse)
	{
		RaceScene.BuildBase();
		GameObject a = RaceScene.Prefab("a"), b = RaceScene.Prefab("b");
		var first = PoolManagerUtility.Spawn("p", a, Vector3.zero, Quaternion.identity);
		// A second spawn while the first is still active gives a new instance. After despawning,
		// only the same pool and the same prefab reuse it; the result is active and placed at
		// Vector3.one.
		Assert.NotSame(first, PoolManagerUtility.Spawn("p", a, Vector3.zero, Quaternion.identity));
		PoolManagerUtility.Despawn("p", first);
		var next = PoolManagerUtility.Spawn(samePool ? "p" : "q", samePrefab ? a : b, Vector3.one, Quaternion.identity);
		Assert.Equal(reuse, next == first);
		Assert.True(next.gameObject.activeSelf);
		Assert.Equal(Vector3.one, next.position);
	}

	[Fact]
	public void RaceInfo_WithoutDataOrPlayerIs99()
	{
		var c = RaceScene.SceneObject<CarCollectionControl>("c");
		// With only Init and no race data or player, both queries return 99.
		c.Init();
		Assert.Equal(99, c.GetPlayerPos());
		Assert.Equal(99f, c.GetPlayerStreetDistance());
	}
}
