/*
 * Keeps the child transforms of a PathEditor as an ordered waypoint list in a static property and
 * draws it in the editor. Path rebuilds the list when it is null or when any entry has been
 * destroyed, and stays null if no PathEditor exists.
 */
using UnityEngine;

public class PathEditor : MonoBehaviour {
	private static Transform[] path;
	public Color rayColor = Color.white;

	public static Transform[] Path {
		get {

			if(path == null)
			{
				PathEditor pe = FindObjectOfType<PathEditor>();

				if (pe != null)
					pe.GetPathGroup();
			} 
			else 
			{
				// Validation
				for (int i = 0; i < path.Length; i++)
				{
					if (path[i] == null)
					{
						PathEditor pe = FindObjectOfType<PathEditor>();
						
						if (pe != null)
							pe.GetPathGroup();

						break;
					}
				}
			}
			
			return path;
		}
	}

	void GetPathGroup()
	{
		path = new Transform[transform.childCount];

		for (int i = 0; i < transform.childCount; i++)
		{
			path[i] = transform.GetChild(i);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = rayColor;
		GetPathGroup();
		
		// Starting at 1 draws each segment from the previous point; the first point gets no
		// sphere.
		for (int i = 1; i < path.Length; i++)
		{
			Vector3 prev = path[i - 1].position;
			Vector3 curr = path[i].position;
			
			Gizmos.DrawLine(prev, curr);

			Gizmos.DrawSphere(curr, 1f);
		}
	}
}
