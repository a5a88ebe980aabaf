/*
 * Starts up the named transition object, then waits transtionTime. After that it quits all active
 * objects through GameObjectProvider, or disables them when forcedDisable is set, keeping the
 * names in quitExceptObj, and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GameObject")]
	public class PMTransition : FsmStateAction
	{

		public string transitionObj;
		
		//all in seconds
		public float transtionTime;

		public string[] quitExceptObj;
		
		public bool forcedDisable;
		
		public bool realTime;
		
		private float startTime, timer;
		

		public override void Reset()
		{
			transitionObj = "transition";
			transtionTime = 0.15f;
			quitExceptObj = new string[0];
		}

		public override void OnEnter()
		{	
			GameObjectProvider.Instance.StartupObject(transitionObj);
			startTime = FsmTime.RealtimeSinceStartup;
			timer = 0f;
		}


		public override void OnUpdate()
		{
			
			if (realTime)
			{
				// Real time ignores Time.timeScale, so the transition still ends while the game is
				// paused; with timeScale 0, deltaTime stays 0 and the scaled timer never advances.
				timer = FsmTime.RealtimeSinceStartup - startTime;
			}
			else
			{
				timer += Time.deltaTime;
			}
			
			if(timer >= transtionTime)
			{
				if(!forcedDisable)
				{
					GameObjectProvider.Instance.QuitAllActivedObject(quitExceptObj);
				}
				else
				{
		
					GameObjectProvider.Instance.DisableAllActivedObject(quitExceptObj);
				}
				
				Finish();
			}
		}

	}

}
