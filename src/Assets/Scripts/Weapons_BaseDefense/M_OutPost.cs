using System;
using System.Collections.Generic;

// The player's outpost and its upgrade slots. The save (PlayerOutPostUpgrade) refers to the outpost
// and slot ids, so they follow from the creation order and are the same on every run.
[Serializable]
public class M_OutPost
{
	public const int MAIN_OUTPOST_ID = 1;

	public int id;
	public List<M_Slot> listSlots = new List<M_Slot>();

	public static M_OutPost Create()
	{
		M_OutPost outPost = new M_OutPost();
		outPost.id = MAIN_OUTPOST_ID;
		return outPost;
	}

	public void CreateSlot(string slotName, Constants.M_SlotUpgradeType upgradeType)
	{
		listSlots.Add(new M_Slot(slotName, id * 100 + listSlots.Count + 1, upgradeType));
	}

	public int GetID()
	{
		return id;
	}

	public List<M_Slot> GetListSlots()
	{
		return listSlots;
	}

	public M_Slot GetSlot(string slotName)
	{
		foreach (M_Slot slot in listSlots) {
			if (slot.slotName == slotName) {
				return slot;
			}
		}
		return null;
	}
}
