/*
 * Plays the camera's turbo enter or exit animation and switches the particle-rate tab to match,
 * with 1 for turbo and 0 for normal.
 */
using UnityEngine;

public class CameraControl :  MonoBehaviour 
{
	public static CameraControl Instance;

	public DCTab turboPtcRateTab;
	
	public Animator anim;
	
	void OnEnable()
	{
		// Without DataClass loaded, Instance stays unset and the tab is not reset.
		if(DataClass.Instance == null)
			return;
		
		Instance = this;
		
		turboPtcRateTab.TabSelect(0);
	}
		
	public void TurboMode(bool enableMode)
	{
		if(enableMode)
		{
			anim.SetTrigger("turboEnterTrigger");
			turboPtcRateTab.TabSelect(1);
		}
		else
		{
			anim.SetTrigger("turboExitTrigger");
			turboPtcRateTab.TabSelect(0);
		}
	}
	
}
