/*
 * Finds a sprite by name in the sprites array, taking the first match. It returns null when there
 * is none. Instance is set in Awake.
 */
using UnityEngine;

public class SpriteProvider : MonoBehaviour
{
	public static SpriteProvider Instance;

	public Sprite[] sprites;

	void Awake()
	{
		Instance = this;
	}

	public Sprite GetSprite(string name)
	{
		if(sprites == null)
			return null;
		foreach(Sprite sprite in sprites)
		{
			if(sprite != null && sprite.name == name)
				return sprite;
		}
		return null;
	}
}
