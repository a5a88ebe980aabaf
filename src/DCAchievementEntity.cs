// One achievement's progress.
public class DCAchievementEntity
{
	public string name;
	public int goal;
	public int count;

	public DCAchievementEntity(string name, int goal)
	{
		this.name = name;
		this.goal = goal;
	}

	/// <summary>
	/// True once count reaches goal, so a goal of 0 or less counts as complete from the start.
	/// </summary>
	public bool isComplete
	{
		get { return count >= goal; }
	}

	public void Increase(int n)
	{
		count += n;
	}
}
