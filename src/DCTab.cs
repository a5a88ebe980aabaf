using UnityEngine;

// Shows one of its tabs at a time.
public class DCTab : MonoBehaviour
{
	public GameObject[] tabs;

	// Shows tab i alone; -1 or an index out of range shows none.
	public void TabSelect(int i)
	{
		for(int n = 0; n < tabs.Length; n++)
		{
			if(tabs[n] != null)
				tabs[n].SetActive(n == i);
		}
	}
}
