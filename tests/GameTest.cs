using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, fresh loaders' tables and its own save folder.
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		CharOriginalData.dict = null;
		TrackOriginalData.dict = null;
		OppCharOriginalData.dict = null;
		ItemOriginalData.dict = null;
		iTweenPath.paths.Clear();
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		TapjoyManager.Instance.isConnected = false;
		TapjoyUnity.Tapjoy.balance = 0;
		PurchaseHandler.nextResult = -1;
	}

	public void Dispose()
	{
		Host.Reset();
	}

	protected static void Step(int frames = 1, float dt = 1f / 30)
	{
		for (int i = 0; i < frames; i++)
			Host.Step(dt);
	}

	protected static T Ui<T>(GameObject parent, string name) where T : Component
	{
		return RaceScene.Child<T>(parent, name);
	}

	// A DCTab with n child tabs.
	protected static DCTab Tab(GameObject parent, string name, int n)
	{
		DCTab tab = Ui<DCTab>(parent, name);
		tab.tabs = Enumerable.Range(0, n).Select(i => Ui<Transform>(tab.gameObject, name + i).gameObject).ToArray();
		return tab;
	}

	protected static int ShownTab(DCTab tab)
	{
		return Array.FindIndex(tab.tabs, t => t.activeSelf);
	}

	// Adds scene objects to GameObjectProvider's named list.
	protected static void Provide(params GameObject[] objects)
	{
		GameObjectProvider.Instance.objects = GameObjectProvider.Instance.objects.Concat(objects).ToArray();
	}

	// An inactive named scene object in GameObjectProvider's list.
	protected static GameObject Named(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		Provide(go);
		return go;
	}

	protected static PlayMakerFSM Storyboard(params string[] states)
	{
		PlayMakerFSM fsm = RaceScene.SceneObject<PlayMakerFSM>("storyboard");
		foreach (string state in states)
			fsm.Fsm.AddState(state);
		Provide(fsm.gameObject);
		return fsm;
	}

	// The "dlg" prefab under the "UIAnchor" object, as SeasonSelectSlot, NotEnoughCredit and
	// SocialActivator open it.
	protected static void AddDialoguePrefab()
	{
		GameObject dlg = RaceScene.Prefab("dlg");
		Dialogue d = dlg.AddComponent<Dialogue>();
		d.titleText = Ui<Text>(dlg, "title");
		d.descText = Ui<Text>(dlg, "desc");
		d.image = Ui<Image>(dlg, "image");
		d.buttons = new[] { Ui<Button>(dlg, "button0"), Ui<Button>(dlg, "button1") };
		d.buttonTexts = d.buttons.Select(b => Ui<Text>(b.gameObject, "label")).ToArray();
		PrefabProvider.Instance.prefabs = PrefabProvider.Instance.prefabs.Append(dlg).ToArray();
		Provide(new GameObject("UIAnchor"));
	}

	// The newest dialogue under UIAnchor, null when none is open.
	protected static Dialogue OpenDialogue()
	{
		Transform anchor = GameObjectProvider.Instance.GetObject("UIAnchor").transform;
		return anchor.childCount == 0 ? null : anchor.GetChild(anchor.childCount - 1).GetComponent<Dialogue>();
	}
}
