using UnityEngine;

/// <summary>
/// Registers its serialized opponent into the shared dictionary and list when the scene object
/// wakes.
/// </summary>
public class OppCharOriginalDataLoader : MonoBehaviour 
{
	public OppCharOriginalData charData;
	
	private void Awake()
	{
		if(OppCharOriginalData.dict == null) OppCharOriginalData.dict = new System.Collections.Generic.Dictionary<string, OppCharOriginalData>();
		if(OppCharOriginalData.list == null) OppCharOriginalData.list = new System.Collections.Generic.List<OppCharOriginalData>();
		
		// First loader with a given id wins; later duplicates are ignored silently.
		if(!OppCharOriginalData.dict.ContainsKey(charData.id))
			OppCharOriginalData.dict.Add(charData.id, charData);
		OppCharOriginalData.MakeList();
	}
}
