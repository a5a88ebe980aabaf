using UnityEngine;
using UnityEngine.UI;

// One gold pack in the shop.
public class ShopGoldSlot : MonoBehaviour
{
	public Text goldText;
	public Text bonusText;

	GoldItemData item;

	public void Init(GoldItemData item)
	{
		this.item = item;
		goldText.text = string.Format("{0:N0}", item.gold);
		bonusText.text = (int)item.bonus > 0 ? string.Format("+{0}%", item.bonus) : "";
	}

	// A pack bought but not yet given (state -1) is given again instead of bought.
	public void ButtonAct_Self()
	{
		SendMessageUpwards(item.state == -1 ? "ReteyGetGoldItem" : "GoldItemSelect", item);
	}
}
