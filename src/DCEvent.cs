using System;

// A plain event holder: listeners add to OnAction, the owner calls Invoke.
public class DCEvent
{
	public event Action OnAction;

	public void Invoke()
	{
		if(OnAction != null)
			OnAction();
	}
}

public class DCEvent<T>
{
	public event Action<T> OnAction;

	public void Invoke(T value)
	{
		if(OnAction != null)
			OnAction(value);
	}
}
