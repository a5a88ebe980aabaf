/*
 * Swaps a skinned mesh renderer's mesh, materials and bones for an item's mesh while enabled, and
 * restores the captured originals when disabled.
 */
using UnityEngine;

public class TestItemSet : MonoBehaviour 
{
	public string id;
	public string animalID;
	public ItemType itemType;

	private Mesh originalMesh;
	private Material[] originalMat;
	private Transform[] originalBones;
	
	private SkinnedMeshRenderer skinRenderer;
	
	
	/// <summary>
	/// Captures the originals before the first OnEnable overwrites them.
	/// </summary>
	private void Awake()
	{
		skinRenderer = GetComponent<SkinnedMeshRenderer>();
		originalMesh = skinRenderer.sharedMesh;
		originalMat = skinRenderer.sharedMaterials;
		originalBones = skinRenderer.bones;
	}
	
	
	private void OnEnable()
	{
		// An unregistered item yields null here; an unmatched animal falls back to the first mesh
		// entry.
		ItemMeshData imd = ItemOriginalData.GetItemMeshData(id, itemType, animalID);
		skinRenderer.sharedMesh = imd.itemMeshRender.sharedMesh;
		skinRenderer.sharedMaterials = imd.mat;
		skinRenderer.bones  = BoneReplace(skinRenderer.bones, imd.itemMeshRender.bones);
	}
	
	
	private void OnDisable()
	{
		SkinnedMeshRenderer thisSkin = GetComponent<SkinnedMeshRenderer>();
		thisSkin.sharedMesh = originalMesh;
		thisSkin.sharedMaterials = originalMat;
		thisSkin.bones = originalBones;
	}
	
	
	// Swap the default bones located at character model with mesh's original bones.
	private Transform[] BoneReplace(Transform[] original, Transform[] target)
	{
		// Result follows the item's bone order: each slot takes the character bone with the same
		// name, and unmatched names are searched for under the parent.
		Transform[] result = new Transform[target.Length];
		
		for(int i=0; i<original.Length; i++)
		{
			for(int j=0; j<target.Length; j++)
			{
				if(original[i].name == target[j].name)			
					result[j] = original[i];	
			}
		}
		
		for(int i=0; i<result.Length; i++)
		{
			if(result[i] == null)
				result[i] = transform.parent.FindRecursively(target[i].name);
		}

		return result;
	}
}
