/*
 * Shows the coin count collected, updating its text and replaying a pop animation whenever the
 * game data reports a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinGetInfo : MonoBehaviour
{
	public Text coinText;
	Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	void OnEnable()
	{
		if(DataClass.Instance == null)
			return;

		GameData gameData = DataClass.Instance.gameData;
		gameData.OnGoldGetNumChange.OnAction += UpdateCoin;
	}

	void OnDisable()
	{
		if(DataClass.Instance == null)
			return;

		GameData gameData = DataClass.Instance.gameData;
		gameData.OnGoldGetNumChange.OnAction -= UpdateCoin;
	}

	void UpdateCoin(int num)
	{
		// Normalized time 0 restarts the pop from its start on every change.
		anim.Play("pop", 0, 0);
		coinText.text = num.ToString();
	}
}
