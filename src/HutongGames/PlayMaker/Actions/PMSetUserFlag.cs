/*
 * Writes the integer into the named user flag in DataClass user data and saves at once, then
 * finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Sends Events based on the comparison of 2 Integers.")]
    [ActionCategory(ActionCategory.PlayerPrefs)]
    public class PMSetUserFlag : FsmStateAction
    {
        
        [RequiredField]
        public string flagName;
        
        [RequiredField]
        public FsmInt integer;
        
        public override void Reset()
        {
            flagName = string.Empty;
            integer = 1;
        }
        
        public override void OnEnter()
        {
			DataClass.Instance.userData.SetFlag(flagName, integer.Value);
			// Saving after each set means the new flag value is stored before the state machine
			// moves on.
			DataClass.Instance.SaveUserData();
            Finish();
        }
    }
}
