/*
 * On enable, gives source the shared mesh of target.
 */
using UnityEngine;

public class ReplaceSkinnedMesh : MonoBehaviour {

	public SkinnedMeshRenderer source;
	public SkinnedMeshRenderer target;

	void OnEnable() {
		source.sharedMesh = target.sharedMesh;
	}
	
}
