using UnityEngine;
using UnityEngine.UI;

// One track of the season on the track select screen.
public class TrackSimpleSlot : MonoBehaviour
{
	public SeasonTrackData trackData;

	public Image trackImage;
	public Text starText;

	public void Init(SeasonTrackData trackData)
	{
		this.trackData = trackData;
		trackImage.sprite = TrackOriginalData.dict[trackData.id].trackSprite;
		starText.text = trackData.starNum.ToString();
	}

	public void ButtonAct_Self()
	{
		SendMessageUpwards("SelectTrackSlot", this);
	}
}
