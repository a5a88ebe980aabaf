/// <summary>
/// Which of two currencies, gold or dia, a cost is paid in.
/// </summary>
public enum DCCostType
{
	gold,
	dia,
}
