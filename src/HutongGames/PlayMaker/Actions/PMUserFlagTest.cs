/*
 * Compares integer1 with the stored user flag named flagName and sends equal, lessThan or
 * greaterThan, then finishes in the same frame. ErrorCheck warns when none of the three events is
 * set.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Sends Events based on the comparison of 2 Integers.")]
	[ActionCategory(ActionCategory.PlayerPrefs)]
	public class PMUserFlagTest : FsmStateAction
	{
		[RequiredField]
		public string flagName;
		
		[RequiredField]
		public FsmInt integer1;

		[Tooltip("Event sent if Int 1 is less than userFlag")]
		public FsmEvent lessThan;
		
		[Tooltip("Event sent if Int 1 equals userFlag")]
		public FsmEvent equal;
		
		[Tooltip("Event sent if Int 1 is greater than userFlag")]
		public FsmEvent greaterThan;
		
		
		public override void Reset()
		{
			flagName = string.Empty;
			integer1 = 1;
			equal = null;
			lessThan = null;
			greaterThan = null;

		}
		
		public override void OnEnter()
		{
			DoIntCompare();
			
			Finish();
		}
		
		void DoIntCompare()
		{
			if(integer1.Value == DataClass.Instance.userData.GetFlag(flagName))
			{
				Fsm.Event(equal);
				return;
			}
			
			// The event names describe the flag relative to integer1: with integer1 3 and a flag
			// of 1, the flag is smaller, so lessThan is sent.
			if(integer1.Value > DataClass.Instance.userData.GetFlag(flagName))
			{
				Fsm.Event(lessThan);
				return;
			}

		
			// Reached only when the flag exceeds integer1, for example integer1 1 and a flag of 4.
			if(integer1.Value < DataClass.Instance.userData.GetFlag(flagName))
			{
				Fsm.Event(greaterThan);
			}
		}
		


		public override string ErrorCheck()
		{
			if (FsmEvent.IsNullOrEmpty(equal) &&
			    FsmEvent.IsNullOrEmpty(lessThan) &&
			    FsmEvent.IsNullOrEmpty(greaterThan)
			    )
			{
				return "Action sends no events!";
			}
			
			return string.Empty;
		}
	}
}
