/*
 * Sends a PlayMaker event when this object is disabled, to an FSM looked up by name, to a directly
 * assigned FSM, or to both if both are set.
 */
using UnityEngine;

public class DisableToEvent : MonoBehaviour
{
	public PlayMakerFSM fsmObj;
	public string fsmObjName;
	
	public string eventName;
	
	void OnDisable () 
	{
		if(!string.IsNullOrEmpty(fsmObjName))
		{
			PlayMakerFSM fsm = GameObjectProvider.Instance.GetFSM(fsmObjName);
			fsm.SendEvent(eventName);
		}
		
		if(fsmObj != null)
		{
			fsmObj.SendEvent(eventName);
		}
	}
}
