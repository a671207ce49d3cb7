/*
 * Holds one daily bonus entry: the item, its day number and a count kept in an ACValue instead of
 * a plain int.
 */
using UnityEngine;


public class DailyBonusModel {
    public int dayNum;
    public Constants.ItemID itemID;
    public object subEnum;
    private ACValue count;

    public DailyBonusModel(Constants.ItemID itemID, int dayNum, int count) {
        this.itemID = itemID;
        this.dayNum = dayNum;
        this.count = ACValue.Create(count);
    }
    public ACValue GetCountACV_Int() {
        return count;
    }
}
