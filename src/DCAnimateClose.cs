using UnityEngine;

// A screen that closes after a short wait (its closing animation).
public class DCAnimateClose : MonoBehaviour
{
	public float closeTime = 0.2f;

	public void Close()
	{
		if(!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return;
		}
		DCAnimation.AddWaitAnim(gameObject, closeTime, () => gameObject.SetActive(false), true, false);
	}
}
