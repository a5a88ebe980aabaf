/*
 * Shows the SceneTransition cover, loads sceneName, and waits for GameControl's level-load-end
 * callback. It then waits until transtionTime has elapsed, hides the cover, sends finishEvent and
 * finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GameObject")]
	public class PMSceneTransition : FsmStateAction
	{

		public string sceneName;
		
		//all in seconds
		public float transtionTime;
		
		public FsmEvent finishEvent;
		public bool realTime;
		
		private float startTime, timer;
		private bool loadEnd;
		

		public override void Reset()
		{
			transtionTime = 0.15f;
		}

		public override void OnEnter()
		{
			loadEnd = false;
			GameControl.Instance.OnLevelLoadEnd.OnAction += LoadIsEnd;
			SceneTransition.Instance.TurnOn();
			
			Application.LoadLevel(sceneName);
			
			// Measured from entry, so in realTime mode the load time counts toward transtionTime.
			// With 0.15 s and a 1 s load, the action finishes on the first update after loading,
			// while scaled time then waits about 0.15 s more.
			startTime = FsmTime.RealtimeSinceStartup;
			timer = 0f;
		}
		
		void LoadIsEnd()
		{
			// Unsubscribing keeps the handler to one call per state entry.
			GameControl.Instance.OnLevelLoadEnd.OnAction -= LoadIsEnd;
			loadEnd = true;
		}

		public override void OnUpdate()
		{
			if(!loadEnd)
				return;
			
			if (realTime)
			{
				timer = FsmTime.RealtimeSinceStartup - startTime;
			}
			else
			{
				timer += Time.deltaTime;
			}
			
			if(timer >= transtionTime)
			{
				
				SceneTransition.Instance.TurnOff();
				
				Fsm.Event(finishEvent);
				
				Finish();
			}
		}

	}

}
