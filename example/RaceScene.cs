// The engine's part for the race scene: builds in code what the scene would hold, with blank
// placeholder prefabs, and starts the race as the scene's state machine would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RaceScene
{
	static Transform prefabHolder;

	// A prefab: kept under an inactive holder, so nothing runs on it until it is instantiated.
	public static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(prefabHolder, false);
		return go;
	}

	// A scene object: its fields are set before it wakes, as serialized fields would be.
	public static T SceneObject<T>(string name, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T component = go.AddComponent<T>();
		if (setup != null)
			setup(component);
		go.SetActive(true);
		return component;
	}

	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// track01, a closed loop of radius 60 starting at (60, 0, 0).
	public static Vector3 TrackPoint(float percent, float side = 0)
	{
		float a = percent * 2 * Mathf.PI;
		return new Vector3(Mathf.Cos(a), 0, Mathf.Sin(a)) * (60 + side);
	}

	// Data, game control, providers, the four characters and track01.
	public static void BuildBase()
	{
		var holder = new GameObject("prefabs");
		holder.SetActive(false);
		prefabHolder = holder.transform;

		SceneObject<DataClass>("DataClass");
		SceneObject<PlayMakerFSM>("GameControl").gameObject.AddComponent<GameControl>();

		GameObject player = PlayerCar();
		for (int i = 0; i < 4; i++)
		{
			var charData = new CharOriginalData { id = "c0" + i, playModelPrefab = player, showCasePrefab = Prefab("show-c0" + i) };
			charData.stat = new RunnerStat { speed = 50 + i, accel = 40 - i, turbo = 30, handle = 20 + i };
			SceneObject<CharOriginalDataLoader>(charData.id, l => l.charData = charData);
		}

		SceneObject<PrefabProvider>("PrefabProvider", p => p.prefabs = new[] {
			Prefab("ptc-bump"), Prefab("ptc-explo"), Prefab("ptc-get"), OppCar("opp01") });
		SceneObject<GameObjectProvider>("GameObjectProvider", p => p.objects = new GameObject[0]);

		SceneObject<iTweenPathExtand>("track01", path => {
			path.pathName = "track01";
			path.isClosedPath = true;
			path.nodes = new List<Vector3>();
			for (int i = 0; i <= 12; i++)
				path.nodes.Add(TrackPoint(i % 12 / 12f));
		});
	}

	static GameObject PlayerCar()
	{
		GameObject car = Prefab("player");
		car.AddComponent<CharacterController>().radius = 1;
		var control = car.AddComponent<CarMainControl>();
		control.enabled = false;
		control.ptcGrind = Child<ParticleSystem>(car, "ptcGrind");
		control.turboEffectObject = Child<Transform>(car, "turbo").gameObject;
		control.hornObject = Child<Transform>(car, "horn").gameObject;
		car.AddComponent<RankManager>();
		car.AddComponent<CoinGetter>();
		return car;
	}

	static GameObject OppCar(string name)
	{
		GameObject car = Prefab(name);
		car.tag = "player";
		var trigger = car.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.radius = 1;
		car.AddComponent<RankManager>();
		car.AddComponent<CarAIControl>();
		return car;
	}

	static Transform Anchor(string name, Transform parent, float percent, float side)
	{
		var anchor = new GameObject(name).transform;
		anchor.SetParent(parent, false);
		anchor.position = TrackPoint(percent, side);
		return anchor;
	}

	// The race scene: track anchors (the player on the line, three opponents ahead), the car
	// collection, coins, the steering UI and the rank tester.
	public static CarCollectionControl BuildRace()
	{
		BuildBase();
		DataClass.Instance.gameData.UpdateFinalStat();

		SceneObject<TrackControl>("TrackControl", track => {
			track.racingModePlayerPosAnchor = track.championModePlayerPosAnchor = Anchor("playerPos", track.transform, 0, 0);
			track.racingModeCarPosAnchor = track.championModeCarPosAnchor = new GameObject("carPos").transform;
			track.racingModeCarPosAnchor.SetParent(track.transform, false);
			for (int i = 0; i < 3; i++)
				Anchor("car" + i, track.racingModeCarPosAnchor, 0.02f * (i + 1), i % 2 == 0 ? -3 : 3);
		});
		SceneObject<GameTestControl>("GameTestControl");

		GameObject coin = Prefab("coin");
		coin.tag = "Coin";
		coin.AddComponent<Collider>().isTrigger = true;
		SceneObject<CoinBuilder>("CoinBuilder", b => {
			b.coinPrefab = coin;
			b.coinInterval = 0.1f;
			b.startdist = 40;
			b.coinPopOffset = new Vector3(0, 0.5f, 0);
		});

		SceneObject<ControlUI>("ControlUI", ui => {
			ui.controlModeTab = Child<DCTab>(ui.gameObject, "controlModeTab");
			ui.controlModeTab.tabs = new[] { new GameObject("oneSide"), new GameObject("bothSide") };
		}).gameObject.SetActive(false);

		return SceneObject<CarCollectionControl>("CarCollection", c => c.carPrefabs = new[] { OppCar("car01"), OppCar("car02") });
	}

	// What the race's state machine does at the start: place the cars, let the ranks settle (in
	// the first frame every car tracks its distance, in the second each counts the others'), start
	// the cars, show the steering UI and build coins.
	public static void StartRace(CarCollectionControl race)
	{
		race.Init();
		Host.Step(0.02f);
		Host.Step(0.02f);
		race.EnableCarControl();
		ControlUI.Instance.gameObject.SetActive(true);
		CoinBuilder.Instance.StartCoinBuild();
	}
}
