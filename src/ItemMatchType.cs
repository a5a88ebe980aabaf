// How many equipped slots share an item id.
public enum ItemMatchType
{
	None,
	OnePair,
	TwoPair,
	Triple,
	Perfect
}
