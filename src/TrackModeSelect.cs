using UnityEngine;
using UnityEngine.UI;

// The card choosing the game mode for the selected track.
public class TrackModeSelect : MonoBehaviour
{
	public Image trackImage;

	public void Init(SeasonTrackData trackData)
	{
		trackImage.sprite = TrackOriginalData.dict[trackData.id].trackSprite;
	}

	public void ButtonAct_Racing()
	{
		DataClass.Instance.gameData.currentGameMode = GameMode.Racing;
	}

	public void ButtonAct_Champion()
	{
		DataClass.Instance.gameData.currentGameMode = GameMode.ChampionShip;
	}
}
