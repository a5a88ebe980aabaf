/**
 * @file Simulator
 * @brief Test Simulator 
 * @date 2015. 09. 21
 */
using UnityEngine;

public class Simulator : MonoBehaviour
{	
	public void ButtonAct_posUp()
	{
		GameData gameData = DataClass.Instance.gameData;
		// Position 1 is the top place, so moving up lowers the number and stops at 1.
		if( gameData.playerPos > 1 )
		{
			gameData.PlayerPos--;
		}
	}
	
	public void ButtonAct_posDown()
	{
		GameData gameData = DataClass.Instance.gameData;
		// racerCount is the last place, so moving down stops there.
		if( gameData.playerPos < gameData.racerCount )
		{
			gameData.PlayerPos++;
		}
	}
	
	public void ButtonAct_lap()
	{
		GameData gameData = DataClass.Instance.gameData;
		// Laps are raised with no upper bound here.
		gameData.LapCount++;
	}
}
