using UnityEngine;

public class GameControl : MonoBehaviour
{
	public static GameControl Instance;

	// The game's storyboard state machine on this object.
	public PlayMakerFSM fsm;

	// Raised by the back key; open screens decide what going back means.
	public DCEvent OnUIDontBackEvent = new DCEvent();
	public DCEvent OnLevelLoadEnd = new DCEvent();

	void Awake()
	{
		Instance = this;
		if(fsm == null)
			fsm = GetComponent<PlayMakerFSM>();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			OnUIDontBackEvent.Invoke();
	}

	void OnLevelWasLoaded(int level)
	{
		OnLevelLoadEnd.Invoke();
	}

	public static void PauseGame()
	{
		Time.timeScale = 0f;
	}

	public static void ResumeGame()
	{
		Time.timeScale = 1f;
	}

	// Queried by name from PMGameControlBoolTest and PMGameControlIntTest, so neither may be overloaded.
	public bool IsPaused()
	{
		return Time.timeScale == 0f;
	}

	public int GetPlayerPos()
	{
		return DataClass.Instance.gameData.playerPos;
	}
}
