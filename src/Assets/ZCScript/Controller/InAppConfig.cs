/*
 * Holds one in-app purchase entry. storeID falls back to the abstract ID unless a non-empty store
 * ID is passed.
 */
using UnityEngine;

public class InAppConfig {
	public ACValue amount;
	public float dollar;
	public int bonus;
	public string storeAbstractID;
	public string storeID;
	public InAppConfig(long amount, float dollar, int bonus, string abstractID, string storeID = ""){
		this.amount = ACValue.Create (amount);
		this.dollar = dollar;
		this.bonus = bonus;
		this.storeAbstractID = abstractID;

		if (storeID == string.Empty) {
			this.storeID = this.storeAbstractID;
		} else {
			this.storeID = storeID;
		}
	}
}
