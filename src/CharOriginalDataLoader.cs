using UnityEngine;

/// <summary>
/// Registers its serialized character into the shared dictionary when the scene object wakes.
/// </summary>
public class CharOriginalDataLoader : MonoBehaviour
{
	public CharOriginalData charData;

	private void Awake()
	{
		if(CharOriginalData.dict == null) CharOriginalData.dict = new System.Collections.Generic.Dictionary<string, CharOriginalData>();

		// First loader with a given id wins; the list is rebuilt so it is ready without a MakeList call.
		if(!CharOriginalData.dict.ContainsKey(charData.id))
			CharOriginalData.dict.Add(charData.id, charData);
		CharOriginalData.MakeList();
	}
}
