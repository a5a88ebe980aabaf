using UnityEngine;

// Short messages shown over the screen for a while.
public class ToasterMessage : MonoBehaviour
{
	public static ToasterMessage Instance;

	public Transform displayAnchor;
	public float showTime = 2f;

	void Awake()
	{
		Instance = this;
	}

	public void SetSimpleMessage(string msg, string sound)
	{
		GameObject go = PrefabProvider.Instance.InstancePrefab("msgSimpleText", displayAnchor, null);
		MsgSimpleText text = go.GetComponent<MsgSimpleText>();
		text.Init(msg, sound);
		text.PopSound();
		// Timed on this object in real time, as the game may be paused.
		DCAnimation.AddWaitAnim(gameObject, showTime, () => {
			if(go != null)
				Destroy(go);
		}, true, false);
	}
}
