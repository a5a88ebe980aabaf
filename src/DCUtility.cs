using System.Globalization;
using UnityEngine;

public static class DCUtility
{
	// How long a sound's object stays out of the pool (no clip lengths here).
	const float soundTime = 1f;

	static GameObject soundPrefab;

	// Plays the named sound from a pooled object at position; one that does not loop goes back to the pool after soundTime.
	public static AudioSource soundPop(string name, Vector3 position, float volume, bool loop)
	{
		if(soundPrefab == null)
		{
			soundPrefab = new GameObject("sound");
			soundPrefab.AddComponent<AudioSource>();
			soundPrefab.SetActive(false);
		}
		Transform t = PoolManagerUtility.Spawn("sound", soundPrefab, position, Quaternion.identity);
		t.name = name;
		AudioSource source = t.GetComponent<AudioSource>();
		source.volume = volume;
		source.loop = loop;
		source.Play();
		if(!loop)
			DCAnimation.AddWaitAnim(t.gameObject, soundTime, () => PoolManagerUtility.Despawn("sound", t), true, false);
		return source;
	}

	public static AudioSource soundPopAtOrigin(string name, bool loop)
	{
		return soundPop(name, Vector3.zero, 1f, loop);
	}

	// 1200 gives "1.2K" and 3400000 "3.4M" (whole gives "1K", "3M"); below 1000 the plain number.
	public static string intToSimple(long value, bool whole)
	{
		if(value >= 1000000)
			return Simple(value, 1000000, whole) + "M";
		if(value >= 1000)
			return Simple(value, 1000, whole) + "K";
		return value.ToString();
	}

	static string Simple(long value, long unit, bool whole)
	{
		double v = whole ? value / unit : value / (unit / 10) / 10.0;
		return v.ToString("0.#", CultureInfo.InvariantCulture);
	}
}
