// Stand-in for Unity's UI package (UnityEngine.UI): the widgets keep what they are given and draw
// nothing.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public void SetNativeSize() { }
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class ScrollRect : MonoBehaviour
	{
		public Transform content;
		public void StopMovement() { }
	}
}
