/*
 * Swaps an opponent's skinned mesh to the item given by that opponent's data, or back to the look
 * captured in Awake. It works like the player version but takes its data as a parameter, and
 * riders get the opponent's own second material.
 */
using UnityEngine;

public class OppItemEquip : MonoBehaviour 
{
	public string animalID;
	public ItemType itemType;

	Mesh originalMesh;
	Material[] originalMat;
	Transform[] originalBones;

	
	SkinnedMeshRenderer skinRenderer;
	OppCharOriginalData oppData;
	
	void Awake()
	{
		skinRenderer = GetComponent<SkinnedMeshRenderer>();
		
		originalMesh = skinRenderer.sharedMesh;
		originalMat = skinRenderer.sharedMaterials;
		originalBones = skinRenderer.bones;
	}
	
	public void Equip(OppCharOriginalData data)
	{
		if(DataClass.Instance == null)
			return;

		// The data is kept so the item lookup and riderMat come from the same opponent.
		oppData = data;
		ItemOriginalData item = oppData.GetItemData(itemType);
		
		if(!ItemOriginalData.IsNullOrEmpty(item))
		{
			ItemMeshData meshData = item.GetMeshData(animalID);
			skinRenderer.sharedMesh = meshData.itemMeshRender.sharedMesh;
			skinRenderer.sharedMaterials = meshData.mat;
			
			// For riders, slot 0 comes from the item and slot 1 from the opponent, which needs
			// meshData.mat to have at least one entry.
			if(itemType == ItemType.Rider)
			{
				Material[] tmp = new Material[2];
				tmp[0] = meshData.mat[0];
				tmp[1] = oppData.riderMat;
				
				skinRenderer.sharedMaterials = tmp;
			}
			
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
	/// The result follows target order, so indices match the item mesh. Same-named original bones
	/// are used first, and any still missing are found by name under the parent.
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
