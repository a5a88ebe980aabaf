/*
 * Sets the UI drag threshold from a physical length so dragging feels the same on screens of any
 * density.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhysicalDragThreshold : MonoBehaviour
{
	private const float inchToCm = 2.54f;
 
	[SerializeField]
	private EventSystem eventSystem;
 
	//Drag threshold in cm
	[SerializeField]
	private float dragThresholdCM = 0.5f;
	
	void Start()
	{
		if (eventSystem == null)
		{
			eventSystem = GetComponent<EventSystem>();
		}
		SetDragThreshold();
	}
	
	private void SetDragThreshold()
	{
		if (eventSystem != null)
		{
			// Centimetres times dots per inch, divided by 2.54, gives pixels: 0.5 cm at 320 dpi is
			// 62.99, truncated to 62.
			eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
		}
	}
}
