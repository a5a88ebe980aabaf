using UnityEngine;

public static class DCExtensions
{
	// Destroys every child; they are detached first, so childCount is 0 at once.
	public static void ClearChild(this Transform t)
	{
		for(int i = t.childCount - 1; i >= 0; i--)
		{
			Transform child = t.GetChild(i);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}

	// Leaves one instance of prefab as the only child, at local zero.
	public static GameObject FillAndReset(this Transform t, GameObject prefab)
	{
		t.ClearChild();
		GameObject go = Object.Instantiate(prefab);
		go.transform.SetParent(t, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	// Depth first over the descendants; null when none has that name.
	public static Transform FindRecursively(this Transform t, string name)
	{
		for(int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if(child.name == name)
				return child;
			Transform found = child.FindRecursively(name);
			if(found != null)
				return found;
		}
		return null;
	}

	// Wraps value into 0..max (a path percent of 1.2 is 0.2, of -0.1 is 0.9).
	public static float GetRoundFloat(this float value, float max)
	{
		float r = value % max;
		if(r < 0f)
			r += max;
		return r >= max ? 0f : r;
	}

	// The number the string ends with ("c02" gives 2); -1 when it ends with no digit.
	public static int getPostFixOfNumberedString(this string s)
	{
		int i = s.Length;
		while(i > 0 && char.IsDigit(s[i - 1]))
			i--;
		return i < s.Length ? int.Parse(s.Substring(i)) : -1;
	}
}
