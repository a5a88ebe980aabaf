/// <summary>
/// The four racing stats; the same shape serves characters, upgrades, items and opponents.
/// </summary>
[System.Serializable]
public struct RunnerStat
{
	public float speed;
	public float accel;
	public float turbo;
	public float handle;
}
