/*
 * Holds one animal's skinned item mesh and its material set.
 */
using UnityEngine;

[System.Serializable]
public class ItemMeshData
{
	public string animalID;
	public SkinnedMeshRenderer itemMeshRender;
	public Material[] mat;
}
