/*
 * Feeds the Animator's speed parameter each frame with the distance moved divided by
 * smoothDeltaTime, scaled by speedTol, and eased 20% toward that value.
 */
using UnityEngine;

public class MoveSpeed : MonoBehaviour {

	public Animator anim;
	int speedHash;
	public float speedTol = 1.0f;
	Transform myTrans;
	Vector3 oldPos;
	float lerpSpeed;

	// Use this for initialization
	void Awake () {
		speedHash = Animator.StringToHash("speed");
		myTrans = transform;
		lerpSpeed = 0f;
	}
	
	void OnEnable()
	{
		// Resetting on enable keeps movement that happened while disabled from showing up as a
		// spike.
		oldPos = myTrans.position;
	}
	
	void Update () {
		lerpSpeed = Mathf.Lerp(lerpSpeed, Vector3.Distance(myTrans.position, oldPos) * speedTol / Time.smoothDeltaTime, 0.2f);
		oldPos = myTrans.position;
		anim.SetFloat(speedHash, lerpSpeed);
	}
}
