// A price: an amount of one currency.
public class DCCost
{
	public DCCostType type;
	public int value;
}
