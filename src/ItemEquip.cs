/*
 * Swaps a skinned mesh between its own look and an equipped item's mesh. The original mesh,
 * materials and bones are captured in Awake so that UnEquip can restore them. Equip reads the item
 * from game data and rebinds the item's bones onto this character's skeleton.
 */
using UnityEngine;

public class ItemEquip : MonoBehaviour 
{
	public string animalID;
	public ItemType itemType;
	
	public bool equipWithEnable;
	
	Mesh originalMesh;
	Material[] originalMat;
	Transform[] originalBones;
	
	SkinnedMeshRenderer skinRenderer;
	
	void Awake()
	{
		skinRenderer = GetComponent<SkinnedMeshRenderer>();
		
		originalMesh = skinRenderer.sharedMesh;
		originalMat = skinRenderer.sharedMaterials;
		originalBones = skinRenderer.bones;
	}
	
	void OnEnable()
	{
		if(equipWithEnable)
			Equip();
	}
	
	public void Equip()
	{
		if(DataClass.Instance == null)
			return;
		
		GameData data = DataClass.Instance.gameData;
		ItemOriginalData item = data.GetItemData(itemType);
		// A null or empty item reverts the renderer to its original look.
		if(!ItemOriginalData.IsNullOrEmpty(item))
		{
			ItemMeshData meshData = item.GetMeshData(animalID);
			skinRenderer.sharedMesh = meshData.itemMeshRender.sharedMesh;
			skinRenderer.sharedMaterials = meshData.mat;
			skinRenderer.bones = BoneReplace(skinRenderer.bones, meshData.itemMeshRender.bones);
		}
		else
			UnEquip();
	}
	
	public void UnEquip()
	{
		SkinnedMeshRenderer skinRenderer = GetComponent<SkinnedMeshRenderer>();
		skinRenderer.sharedMesh = originalMesh;
		skinRenderer.sharedMaterials = originalMat;
		skinRenderer.bones = originalBones;
	}
	
	/// <summary>
	/// Builds a bone array in the item mesh's order: each target bone takes the same-named original
	/// bone, and the last match wins. Any bone still unmatched is looked up by name under the
	/// parent. For example, target [Hip, Hat] with original [Hip, Spine] gives [original Hip, Hat
	/// found under the parent].
	/// </summary>
	Transform[] BoneReplace(Transform[] original, Transform[] target)
	{
		Transform[] result = new Transform[target.Length];
		
		for(int i = 0; i < original.Length; i++)
		{
			for(int j = 0; j < target.Length; j++)
			{
				if(original[i].name == target[j].name)
					result[j] = original[i];
			}
		}
		
		for(int i = 0; i < result.Length; i++)
		{
			if(result[i] == null)
				result[i] = transform.parent.FindRecursively(target[i].name);
		}
		
		return result;
	}
	
}
