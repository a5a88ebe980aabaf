using UnityEngine;

// Turns the touch (mouse button 0) into begin, move and end events at its screen position.
public class TouchHandler : MonoBehaviour
{
	public static TouchHandler Instance;

	public DCEvent<Vector2> OnTouchBegin = new DCEvent<Vector2>();
	public DCEvent<Vector2> OnTouchMove = new DCEvent<Vector2>();
	public DCEvent<Vector2> OnTouchEnd = new DCEvent<Vector2>();

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if(Input.GetMouseButtonDown(0))
			OnTouchBegin.Invoke(pos);
		else if(Input.GetMouseButton(0))
			OnTouchMove.Invoke(pos);
		if(Input.GetMouseButtonUp(0))
			OnTouchEnd.Invoke(pos);
	}
}
