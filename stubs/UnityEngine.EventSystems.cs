// Stand-in for Unity's event system (UnityEngine.EventSystems): it only keeps the drag threshold.
using UnityEngine;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public int pixelDragThreshold = 10;
	}
}
