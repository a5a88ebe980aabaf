using UnityEngine;

public class FootStepSpeed : MonoBehaviour {

	public float speedRatio;
	public string footAnimName;
	public AudioSource footStep;
	Transform myTrans;
	Vector3 oldPos;

	// Use this for initialization
	void Awake () {
		myTrans = transform;
		oldPos = myTrans.position;
	}


	public void SoundPop()
	{
		footStep.Play();
	}

	// Update is called once per frame
	void Update () {
		float curSpeed = Vector3.Distance(myTrans.position, oldPos);
		// Clip speed is distance times speedRatio. A distance of 2 with ratio 0.5 gives 1, and a
		// ratio of 0 freezes it.
		animation[footAnimName].speed = curSpeed * speedRatio;
		oldPos = myTrans.position;
	}
}
