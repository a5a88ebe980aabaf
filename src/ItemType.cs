// Equipment slot of an item; 0 means no item.
public enum ItemType
{
	None,
	Rider,
	Head,
	Body,
	Leg
}
