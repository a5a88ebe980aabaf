/*
 * Opens a dialogue saying there is not enough gold or diamonds, offering a buy button that opens
 * the credit screen.
 */
using UnityEngine;

public static class NotEnoughCredit
{
	public static void PopNotEnoughDig(DCCost cost)
	{
		Dialogue dig = 
			PrefabProvider.Instance.InstancePrefab("dlg", null, "UIAnchor").GetComponent<Dialogue>();
		// Any cost type other than gold uses the diamond texts.
		if(cost.type == DCCostType.gold)
		{
			dig.Init(Localization.Get("notEnoughGold"), null, 
			Localization.Get("notEnoughGoldDesc"), 
			Localization.Get("buy"), Localization.Get("ok"), 
			num => 
			{
				// Button index 0 is the buy button; other indices just close the dialogue.
				if(num == 0)
				{
					GameObjectProvider.Instance.StartupObject("credit");
				}
			}, null, null);
		}
		else
		{
			dig.Init(Localization.Get("notEnoughDia"), null, 
			Localization.Get("notEnoughDiaDesc"), 
			Localization.Get("buy"), Localization.Get("ok"), 
			num => 
			{
				if(num == 0)
				{
					GameObjectProvider.Instance.StartupObject("credit");
				}
			}, null, null);
		}
	}
}
