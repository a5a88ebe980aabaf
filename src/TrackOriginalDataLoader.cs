using UnityEngine;

/// <summary>
/// Registers its serialized track into the shared dictionary when the scene object wakes.
/// </summary>
public class TrackOriginalDataLoader : MonoBehaviour
{
	public TrackOriginalData trackData;

	private void Awake()
	{
		if(TrackOriginalData.dict == null) TrackOriginalData.dict = new System.Collections.Generic.Dictionary<string, TrackOriginalData>();

		// First loader with a given id wins.
		if(!TrackOriginalData.dict.ContainsKey(trackData.id))
			TrackOriginalData.dict.Add(trackData.id, trackData);
		TrackOriginalData.MakeList();
	}
}
