using UnityEngine;

// The cover shown while a scene loads.
public class SceneTransition : MonoBehaviour
{
	public static SceneTransition Instance;

	public GameObject cover;

	void Awake()
	{
		Instance = this;
	}

	public void TurnOn()
	{
		cover.SetActive(true);
	}

	public void TurnOff()
	{
		cover.SetActive(false);
	}
}
