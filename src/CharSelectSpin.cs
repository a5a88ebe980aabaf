/*
 * Spins an object about its vertical axis from horizontal touch drags. Touch callbacks only set a
 * target speed, and Update eases the applied rotation toward it every frame, so the spin ramps up
 * and decays smoothly.
 */
using UnityEngine;

public class CharSelectSpin : MonoBehaviour 
{
	public Transform rotAnchor;
	
	public float spinSpeed = 10;
	Vector2 oldPos;
	float spinObjectSpeed;
	float spinSpeedLerp;
	
	void OnEnable()
	{
		if(DataClass.Instance == null || TouchHandler.Instance == null)
			return;
		
		// Subscription happens only when both singletons exist, and OnDisable removes the same
		// handlers so no callbacks reach a disabled object.
		TouchHandler.Instance.OnTouchBegin.OnAction += TouchBegin;
	    TouchHandler.Instance.OnTouchMove.OnAction += TouchMove;
	    TouchHandler.Instance.OnTouchEnd.OnAction += TouchEnd;
	}
	
	void OnDisable()
	{
		if(DataClass.Instance == null || TouchHandler.Instance == null)
			return;
		
		TouchHandler.Instance.OnTouchBegin.OnAction -= TouchBegin;
	    TouchHandler.Instance.OnTouchMove.OnAction -= TouchMove;
	    TouchHandler.Instance.OnTouchEnd.OnAction -= TouchEnd;
	}
	
	void TouchBegin(Vector2 pos)
	{
		oldPos = pos;
	}
	
	void TouchMove(Vector2 pos)
	{
		// Dragging left gives a positive speed: moving 4 pixels left with spinSpeed 10 gives a
		// target of 40 degrees per frame.
		spinObjectSpeed = (oldPos.x - pos.x) * spinSpeed;
		oldPos = pos;
	}
	
	void TouchEnd(Vector2 pos)
	{
		spinObjectSpeed = 0;
	}
	
	void Update () 
	{
		// After TouchEnd sets the target to 0, this lerp makes the spin slow down gradually
		// instead of stopping dead.
		spinSpeedLerp = Mathf.Lerp(spinSpeedLerp, spinObjectSpeed, Time.smoothDeltaTime * 10);
		
		rotAnchor.Rotate(new Vector3(0,spinSpeedLerp,0));
	}
}
