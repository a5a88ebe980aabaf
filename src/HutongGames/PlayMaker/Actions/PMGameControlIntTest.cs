/*
 * Invokes a named public method on the GameControl singleton through reflection, with FSM
 * variables as arguments, and matches its int result against a list of compare values. Each entry
 * in compareTo is paired by index with an entry in sendEvent. DoCache looks up the target and
 * MethodInfo, and DoMethodCall reruns it whenever the cached object is not the current
 * GameControl.Instance. OnEnter allocates the argument buffer and makes the first call; the action
 * then finishes unless everyFrame is set. ErrorCheck validates the method name, argument count and
 * types, and an int return type in the editor.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	public class PMGameControlIntTest : FsmStateAction
	{
		FsmObject behaviour;
		
		[Tooltip("Name of the method to call on the component")]
		public FsmString methodName;		
		[Tooltip("Method paramters. NOTE: these must match the method's signature!")]
		public FsmVar[] parameters;
		[CompoundArray("Int Switches", "Compare Int", "Send Event")]
		public FsmInt[] compareTo;
		/// <summary>
		/// Must have at least as many entries as compareTo, because the event is looked up by the
		/// matching compare index.
		/// </summary>
		public FsmEvent[] sendEvent;
		[Tooltip("Repeat every frame.")]
		public bool everyFrame;
		
		UnityEngine.Object cachedBehaviour;
		Type cachedType;
		MethodInfo cachedMethodInfo;
		ParameterInfo[] cachedParameterInfo;
		object[] parametersArray;
		string errorString;
		
		public override void OnEnter()
		{					
			// Sized from parameters on entry and refilled before every invocation.
			parametersArray = new object[parameters.Length];
			
			DoMethodCall();

			if(!everyFrame)
				Finish();
		}
		
		public override void OnUpdate()
		{
			DoMethodCall();
		}
		
		void DoMethodCall()
		{
			// Relooks up the method when the singleton is replaced or on first use once it exists;
			// a failed lookup logs the errors and ends the action.
			if(cachedBehaviour != GameControl.Instance)
			{
				errorString = string.Empty;
				if(!DoCache())
				{
					UnityEngine.Debug.LogError(errorString);
					Finish();
					return;
				}
			}
			
			// handle null method parameters
			object o = null;
			if(cachedParameterInfo.Length == 0){
				// A method without parameters is invoked with a null argument array.
				o = cachedMethodInfo.Invoke(cachedBehaviour, null);
			}else{
				for(int i = 0; i < parameters.Length; i++)
				{	
					FsmVar fsmVar = parameters[i];
					fsmVar.UpdateValue();
					parametersArray[i] = fsmVar.GetValue();
				}
				o = cachedMethodInfo.Invoke(cachedBehaviour, parametersArray);
			}
			
			// see if result matches up with any of the compare values
			for(int i = 0; i < compareTo.Length; i++)
			{
				// The unboxing requires a boxed int. Every matching index fires its paired event:
				// a result of 2 with compareTo {1, 2, 2} calls Fsm.Event for indexes 1 and 2, and
				// no match sends nothing.
				if(compareTo[i].Value == (int)o){
					Fsm.Event(sendEvent[i]);
				}
			}
		}
		
		bool DoCache()
		{
			if(GameControl.Instance == null){
				// Falls back to a scene search while the singleton field is null.
				cachedBehaviour = UnityEngine.Object.FindObjectOfType(typeof(GameControl));
			}else{
				cachedBehaviour = GameControl.Instance;
			}
			if(cachedBehaviour == null)
			{
				errorString += "Behaviour is invalid!\n";
				Finish();
				return false;
			}
			
			cachedType = cachedBehaviour.GetType();
			// GetMethod by name covers public methods only and throws AmbiguousMatchException if
			// the name is overloaded.
			cachedMethodInfo = cachedType.GetMethod(methodName.Value);
			if(cachedMethodInfo == null){
				errorString += "Method Name is invalid: " + methodName.Value + "\n";
				Finish();
				return false;
			}
			cachedParameterInfo = cachedMethodInfo.GetParameters();
			return true;
		}	
		
		// Checks for common user errors:
		// - method signature/parameters have changed
		// - variables are the wrong type
		public override string ErrorCheck()
		{
			errorString = string.Empty;
			
			DoCache();
			
			if(!string.IsNullOrEmpty(errorString))
				return errorString;
			
			if(parameters.Length != cachedParameterInfo.Length){
				return "Parameter count does not match method.\nMethod has " + 
					cachedParameterInfo.Length + " parameters.\nYou specified " + 
					parameters.Length + " paramaters.";
			}
			
			// check for variable type mismatch
			for(int i = 0; i < parameters.Length; i++)
			{
				FsmVar fsmVar = parameters[i];
				Type variableType = fsmVar.RealType;
				Type methodParameterType = cachedParameterInfo[i].ParameterType;
				if(!object.ReferenceEquals(variableType, methodParameterType)){
					return "Parameters do not match method signature.\n" +
						"Parameter " + (i + 1) + " (" + variableType + ") " +
						"should be of type: " + methodParameterType;
				}
			}
			
			// check return type
			if(!object.ReferenceEquals(cachedMethodInfo.ReturnType, typeof(int))){
				return "Store Result is of the wrong type.\n" +
					"It should be of type: " + cachedMethodInfo.ReturnType;
			}
			
			return string.Empty;
		}
	}
}
