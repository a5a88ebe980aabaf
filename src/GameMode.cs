/// <summary>
/// Three game modes: Racing, ChampionShip and All.
/// </summary>
public enum GameMode
{
	Racing,
	ChampionShip,
	All
}
