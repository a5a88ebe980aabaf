/*
 * Runs the game's custom PlayMaker actions inside small FSMs built by Machine. Each test checks
 * which event an action sent by the state the FSM ends in, plus any game data the action changes.
 * The constructor rebuilds the base scene for each test, and timed actions are followed step by
 * step to see when they finish.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class StateMachineTests : GameTest
{
	public StateMachineTests()
	{
		RaceScene.BuildBase();
	}

	// The action's state first, then one state per event it may send; entered on the first Step.
	static PlayMakerFSM Machine(FsmStateAction action, params string[] events)
	{
		PlayMakerFSM fsm = RaceScene.SceneObject<PlayMakerFSM>("fsm");
		fsm.Fsm.AddState("act", action);
		// Event names double as state names, so the active state shows which event went out. If
		// none is sent, the FSM stays in "act".
		foreach (string e in events)
		{
			fsm.Fsm.AddState(e);
			fsm.Fsm.AddTransition("act", e, e);
		}
		Step();
		return fsm;
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BoolTestsSendTheMethodsResult(bool yes)
	{
		if (yes)
		{
			// Saving first makes LoadUserData return true, and pausing makes IsPaused return true.
			DataClass.Instance.SaveUserData();
			GameControl.PauseGame();
		}
		string expected = yes ? "yes" : "no";
		// The action calls the named method with no parameters and sends trueEvent or falseEvent
		// from its result.
		Assert.Equal(expected, Machine(new PMDataClassBoolTest { methodName = "LoadUserData", parameters = new FsmVar[0],
			trueEvent = new FsmEvent("yes"), falseEvent = new FsmEvent("no") }, "yes", "no").ActiveStateName);
		Assert.Equal(expected, Machine(new PMGameControlBoolTest { methodName = "IsPaused", parameters = new FsmVar[0],
			trueEvent = new FsmEvent("yes"), falseEvent = new FsmEvent("no") }, "yes", "no").ActiveStateName);
	}

	[Theory]
	[InlineData(2, "second")]
	[InlineData(4, "act")]
	public void IntTestSendsTheEventOfTheMatchingValue(int pos, string state)
	{
		DataClass.Instance.gameData.PlayerPos = pos;
		// Position 2 matches the second compare value and sends "second". Position 4 matches none,
		// so no event is sent and the FSM stays in "act".
		var test = new PMGameControlIntTest { methodName = "GetPlayerPos", parameters = new FsmVar[0],
			compareTo = new FsmInt[] { 1, 2, 3 }, sendEvent = new[] { new FsmEvent("first"), new FsmEvent("second"), new FsmEvent("third") } };
		Assert.Equal(state, Machine(test, "first", "second", "third").ActiveStateName);
	}

	[Fact]
	public void SceneTransitionCoversTheLoadThenFinishes()
	{
		GameObject cover = new GameObject("cover");
		cover.SetActive(false);
		RaceScene.SceneObject<SceneTransition>("transition", t => t.cover = cover);
		// The cover is on at once, still on after 5 steps and off after 7, when "done" is sent, so
		// the 0.2 s transition ends in between.
		PlayMakerFSM fsm = Machine(new PMSceneTransition { sceneName = "race", transtionTime = 0.2f, finishEvent = new FsmEvent("done") }, "done");
		Assert.True(cover.activeSelf);
		Step(5);
		Assert.True(cover.activeSelf);
		Step(2);
		Assert.False(cover.activeSelf);
		Assert.Equal("done", fsm.ActiveStateName);
	}

	[Fact]
	public void SendMessageReachesTheProvidedObject()
	{
		Provide(RaceScene.SceneObject<Simulator>("sim").gameObject);
		// The action finds "sim" among the provided objects and sends it ButtonAct_lap, raising
		// the lap count to 1.
		Machine(new PMSendMessage { obj = "sim", eventName = "ButtonAct_lap" });
		Assert.Equal(1, DataClass.Instance.gameData.LapCount);
	}

	[Fact]
	public void SetUserFlagSetsAndSaves()
	{
		Assert.Equal("FINISHED", Machine(new PMSetUserFlag { flagName = "tutorial", integer = 3 }, "FINISHED").ActiveStateName);
		Assert.Equal(3, DataClass.Instance.userData.GetFlag("tutorial"));
		// The flag was saved, so the reload succeeds and still reads 3.
		Assert.True(DataClass.Instance.LoadUserData());
		Assert.Equal(3, DataClass.Instance.userData.GetFlag("tutorial"));
	}

	// lessThan goes out when the flag is below integer1, greaterThan when above.
	[Theory]
	[InlineData(2, "equal")]
	[InlineData(3, "less")]
	[InlineData(1, "greater")]
	public void UserFlagTestComparesTheFlag(int integer1, string state)
	{
		DataClass.Instance.userData.SetFlag("tutorial", 2);
		// Flag 2 against 3 sends "less", and against 1 sends "greater".
		var test = new PMUserFlagTest { flagName = "tutorial", integer1 = integer1,
			equal = new FsmEvent("equal"), lessThan = new FsmEvent("less"), greaterThan = new FsmEvent("greater") };
		Assert.Equal(state, Machine(test, "equal", "less", "greater").ActiveStateName);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TransitionQuitsOtherStartedObjectsAfterItsTime(bool forced)
	{
		GameObject transition = Named("transition"), hud = Named("hud"), menu = Named("menu");
		menu.AddComponent<DCAnimateClose>();
		GameObjectProvider.Instance.StartupObject("hud");
		GameObjectProvider.Instance.StartupObject("menu");
		// After 0.25 s every started object except transition and hud is quit. The FSM stays in
		// "act" for 5 steps and has finished by step 8.
		PlayMakerFSM fsm = Machine(new PMTransition { transitionObj = "transition", transtionTime = 0.25f, quitExceptObj = new[] { "transition", "hud" }, forcedDisable = forced }, "FINISHED");
		Assert.True(transition.activeSelf);
		Step(5);
		Assert.True(menu.activeSelf);
		Assert.Equal("act", fsm.ActiveStateName);
		Step(3);
		// Forced disable switches the menu off at once. Otherwise the menu, which has
		// DCAnimateClose, is still on and is off 8 steps later.
		Assert.Equal(!forced, menu.activeSelf);
		Assert.Equal("FINISHED", fsm.ActiveStateName);
		Step(8);
		Assert.False(menu.activeSelf);
		Assert.True(hud.activeSelf && transition.activeSelf);
	}
}
