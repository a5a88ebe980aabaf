/*
 * Positions a camera rig for character selection. Position and rotation sit on separate anchors,
 * so they can be snapped instantly or tweened together, and the current character's ID picks which
 * preset point to use.
 */
using UnityEngine;

public class CharSelectCamControl : MonoBehaviour 
{
	public GameObject camPosAnchor;
	public GameObject camRotAnchor;
	
	public GameObject[] charCamPoint;
	public float defaultDuration = 0.2f;

	public void FixToPoint (GameObject point) 
	{
		// Running tweens are stopped first, or they would keep moving the anchors away from the
		// snapped pose.
		iTween.Stop(camPosAnchor);
		iTween.Stop(camRotAnchor);
		
		camPosAnchor.transform.position = point.transform.position;
		camRotAnchor.transform.rotation = point.transform.rotation;
	}
	
	public void MoveToPoint(GameObject point, float duration = 0)
	{
		// A duration of 0 means defaultDuration; both tweens use the same time and easing so
		// position and rotation arrive together.
		iTween.MoveTo(camPosAnchor, iTween.Hash(
			"position", point.transform.position, "time", (duration == 0)? defaultDuration : duration, "easetype", iTween.EaseType.easeInOutSine
		));
		
		iTween.RotateTo(camRotAnchor, iTween.Hash(
			"rotation", point.transform.eulerAngles, "time", (duration == 0)? defaultDuration : duration, "easetype", iTween.EaseType.easeInOutSine
		));
	}
	
	public void MoveToCurrentCharCam(float duration = 0)
	{
		string ID = DataClass.Instance.userData.CurrentCharID;
		// The numeric postfix of the character ID is used directly as the index, so it must fall
		// inside charCamPoint.
		int pos = ID.getPostFixOfNumberedString();
		
		MoveToPoint(charCamPoint[pos], duration);
	}
}
