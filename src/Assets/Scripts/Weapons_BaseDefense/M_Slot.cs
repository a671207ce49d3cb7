/*
 * One upgrade slot of an outpost.
 */
using System;

[Serializable]
public class M_Slot
{
	public string slotName;
	/// <summary>
	/// M_OutPost.CreateSlot builds this as outpost id x 100 + position, so the first slot of
	/// outpost 1 gets 101.
	/// </summary>
	public int uniqueID;
	public Constants.M_SlotUpgradeType upgradeType;

	public M_Slot(string slotName, int uniqueID, Constants.M_SlotUpgradeType upgradeType)
	{
		this.slotName = slotName;
		this.uniqueID = uniqueID;
		this.upgradeType = upgradeType;
	}
}
