/*
 * Holds one shop item's amount, gold price and bonus. The constructor sets itemName only for
 * Grenade and Medkit.
 */
using UnityEngine;

public class ItemInfo {
	public Constants.Item name;
	public int amount;
	public int priceGold;
	public int bonus;
	public string itemName;
	public ItemInfo(Constants.Item itemName, int amount, int priceGold, int bonus){
		this.name = itemName;
		this.amount = amount;
		this.priceGold = priceGold;
		this.bonus = bonus;

		if (itemName == Constants.Item.Grenade) {
			this.itemName = "Grenade";
		} else if (itemName == Constants.Item.Medkit) {
			this.itemName = "Medkit";
		}
	}
}
