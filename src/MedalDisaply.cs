/*
 * Chooses a medal image from the final race position and the game mode when the panel opens.
 */
using UnityEngine;

public class MedalDisaply : DCAnimateClose 
{
	public GameObject haloObject;
	public DCTab medalTab;
	
	void OnEnable()
	{
		if(DataClass.Instance == null)
			return;
		
		haloObject.SetActive(true);
		int pos = DataClass.Instance.gameData.finalPos;
		switch (DataClass.Instance.gameData.currentGameMode)
		{
			// In All mode, tab 4 is shown for first place and tab 5 for any other place.
			case GameMode.All :
				if(pos == 1)
					medalTab.TabSelect(4);
				else
					medalTab.TabSelect(5);
				break;
			default :
				// In other modes, places 1 to 3 map to tabs 0 to 2, and any other place shows tab
				// 3.
				if(pos > 0 && pos <= 3)
					medalTab.TabSelect(pos - 1);
				else
					medalTab.TabSelect(3);
				break;	
		}
	}
}
