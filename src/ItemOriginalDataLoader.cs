using UnityEngine;

public class ItemOriginalDataLoader : MonoBehaviour 
{
	public ItemOriginalData itemData;
	
	/// <summary>
	/// Creates the shared containers on first use, then adds this item under its "id.Type" key and
	/// rebuilds the lists.
	/// </summary>
	private void Awake()
	{
		if(ItemOriginalData.dict == null) ItemOriginalData.dict = new System.Collections.Generic.Dictionary<string, ItemOriginalData>();
		if(ItemOriginalData.list == null) ItemOriginalData.list = new System.Collections.Generic.List<ItemOriginalData>();
		
		// First registration of a key wins; a duplicate id with the same type is skipped without
		// error.
		if(!ItemOriginalData.dict.ContainsKey(string.Format("{0}.{1}", itemData.id, itemData.itemType.ToString())))
			ItemOriginalData.dict.Add(string.Format("{0}.{1}", itemData.id, itemData.itemType.ToString()), itemData);
		ItemOriginalData.MakeList();
	}
}
