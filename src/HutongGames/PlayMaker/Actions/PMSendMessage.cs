/*
 * Finds a GameObject by name through GameObjectProvider and sends it the named message without
 * requiring a receiver, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("GameObject")]
	public class PMSendMessage : FsmStateAction
	{
	
		public FsmString obj;

		public FsmString eventName;
		
		public override void OnEnter()
		{
			GameObject go = GameObjectProvider.Instance.GetObject(obj.Value);
			// A name with no matching object sends nothing.
			if(go != null)
				go.SendMessage(eventName.Value,SendMessageOptions.DontRequireReceiver);
			
			Finish();
		}

	}
	
}
