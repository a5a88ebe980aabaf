using System;
using System.Collections.Generic;
using UnityEngine;

// Timed waits and counts on an object, advanced in its Update; one component holds all of the object's.
public class DCAnimation : MonoBehaviour
{
	class Anim
	{
		public float duration, elapsed;
		public bool ignoreTimeScale;
		public Action onEnd;
		// Counting only.
		public Action<long> onCount;
		public long from, to;
		public int steps, done;
	}

	List<Anim> anims = new List<Anim>();

	static DCAnimation Get(GameObject go)
	{
		DCAnimation anim = go.GetComponent<DCAnimation>();
		return anim != null ? anim : go.AddComponent<DCAnimation>();
	}

	public static void Stop(GameObject go)
	{
		DCAnimation anim = go.GetComponent<DCAnimation>();
		if(anim != null)
			anim.anims.Clear();
	}

	// Calls onEnd after seconds; overwrite stops the object's other animations first.
	public static void AddWaitAnim(GameObject go, float seconds, Action onEnd, bool ignoreTimeScale, bool overwrite)
	{
		if(overwrite)
			Stop(go);
		Get(go).anims.Add(new Anim { duration = seconds, onEnd = onEnd, ignoreTimeScale = ignoreTimeScale });
	}

	// Calls onCount with from at once, then with the values up to to in steps even steps over seconds, then onEnd.
	public static void AddCountAnim(GameObject go, long from, long to, int steps, float seconds, Action<long> onCount, Action onEnd, bool ignoreTimeScale)
	{
		Anim anim = new Anim { duration = seconds, onEnd = onEnd, ignoreTimeScale = ignoreTimeScale,
			onCount = onCount, from = from, to = to, steps = Mathf.Max(1, steps) };
		Get(go).anims.Add(anim);
		if(onCount != null)
			onCount(from);
	}

	void Update()
	{
		// A copy, as callbacks may add or stop animations.
		foreach(Anim anim in anims.ToArray())
		{
			if(!anims.Contains(anim))
				continue;
			anim.elapsed += anim.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			bool end = anim.elapsed >= anim.duration;
			if(anim.onCount != null)
			{
				int step = end ? anim.steps : (int)(anim.elapsed / anim.duration * anim.steps);
				while(anim.done < step && anims.Contains(anim))
				{
					anim.done++;
					anim.onCount(anim.from + (anim.to - anim.from) * anim.done / anim.steps);
				}
			}
			if(end && anims.Remove(anim) && anim.onEnd != null)
				anim.onEnd();
		}
	}
}
