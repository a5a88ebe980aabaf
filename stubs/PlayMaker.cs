// Stand-in for the PlayMaker visual state machine plug-in (HutongGames.PlayMaker, PlayMakerFSM).
// The host builds states in code: a name, its actions and its transitions (event name to state).
using System;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	public Fsm Fsm = new Fsm();

	public string ActiveStateName { get { return Fsm.ActiveStateName; } }

	public void SendEvent(string eventName)
	{
		Fsm.Event(new FsmEvent(eventName));
	}

	void Start()
	{
		Fsm.Start();
	}

	void Update()
	{
		Fsm.Update();
	}
}

namespace HutongGames.PlayMaker
{
	public class FsmState
	{
		public string Name;
		public FsmStateAction[] Actions;
		public Dictionary<string, string> Transitions = new Dictionary<string, string>();
	}

	public class Fsm
	{
		public List<FsmState> States = new List<FsmState>();
		public FsmState ActiveState;
		bool finishedSent;

		public string ActiveStateName { get { return ActiveState == null ? null : ActiveState.Name; } }

		public FsmState AddState(string name, params FsmStateAction[] actions)
		{
			var state = new FsmState { Name = name, Actions = actions };
			States.Add(state);
			return state;
		}

		public void AddTransition(string stateName, string eventName, string toState)
		{
			States.Find(s => s.Name == stateName).Transitions[eventName] = toState;
		}

		// Enters the first state unless a state is already active.
		public void Start()
		{
			if (ActiveState == null && States.Count > 0)
				Enter(States[0]);
		}

		public void Event(FsmEvent fsmEvent)
		{
			Start();
			string toState;
			if (FsmEvent.IsNullOrEmpty(fsmEvent) || ActiveState == null || !ActiveState.Transitions.TryGetValue(fsmEvent.Name, out toState))
				return;
			Enter(States.Find(s => s.Name == toState));
		}

		void Enter(FsmState state)
		{
			ActiveState = state;
			finishedSent = false;
			foreach (var action in state.Actions)
			{
				action.Fsm = this;
				action.Finished = false;
			}
			foreach (var action in state.Actions)
			{
				action.OnEnter();
				// An action that left the state ends the entry.
				if (ActiveState != state)
					return;
			}
			SendFinished(state);
		}

		// FINISHED goes to the state once all its actions have finished, once per entry.
		void SendFinished(FsmState state)
		{
			if (ActiveState != state || finishedSent || !Array.TrueForAll(state.Actions, a => a.Finished))
				return;
			finishedSent = true;
			Event(new FsmEvent("FINISHED"));
		}

		public void Update()
		{
			Start();
			var state = ActiveState;
			if (state == null)
				return;
			foreach (var action in state.Actions)
			{
				if (!action.Finished)
					action.OnUpdate();
				if (ActiveState != state)
					return;
			}
			SendFinished(state);
		}
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public bool Finished;

		public virtual void Reset() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual string ErrorCheck() { return string.Empty; }

		public void Finish()
		{
			Finished = true;
		}
	}

	public class FsmEvent
	{
		public string Name;

		public FsmEvent(string name)
		{
			Name = name;
		}

		public static bool IsNullOrEmpty(FsmEvent fsmEvent)
		{
			return fsmEvent == null || string.IsNullOrEmpty(fsmEvent.Name);
		}
	}

	public class FsmString
	{
		public string Value;
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	public class FsmInt
	{
		public int Value;
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public class FsmObject
	{
		public UnityEngine.Object Value;
		public static implicit operator FsmObject(UnityEngine.Object value) { return new FsmObject { Value = value }; }
	}

	// Holds its value itself, so UpdateValue has no variable to read from.
	public class FsmVar
	{
		object value;

		public FsmVar(object value)
		{
			this.value = value;
		}

		public Type RealType { get { return value == null ? typeof(object) : value.GetType(); } }

		public void UpdateValue() { }

		public object GetValue()
		{
			return value;
		}
	}

	public static class FsmTime
	{
		public static float RealtimeSinceStartup { get { return Time.realtimeSinceStartup; } }
	}

	public enum ActionCategory { ScriptControl, PlayerPrefs }

	public class ActionCategoryAttribute : Attribute
	{
		/// <summary>
		/// The category is discarded here, whereas PlayMaker's attribute keeps it.
		/// </summary>
		public ActionCategoryAttribute(ActionCategory category) { }
		public ActionCategoryAttribute(string category) { }
	}

	public class TooltipAttribute : Attribute
	{
		/// <summary>
		/// The text is discarded here, whereas PlayMaker's attribute keeps it for display.
		/// </summary>
		public TooltipAttribute(string text) { }
	}

	public class RequiredFieldAttribute : Attribute { }

	public class CompoundArrayAttribute : Attribute
	{
		public CompoundArrayAttribute(string name, string firstArrayName, string secondArrayName) { }
	}
}
