/*
 * Describes one quest: its type, daily flag, claim and receive days, required count, progress and
 * plain integer rewards. It also keeps a second copy of the gold and dollar rewards in ACValue
 * wrappers, which the constructor fills through InitACValue and GetRewardGold and GetRewardDollar
 * hand out; changing rewardGold later does not update a wrapper until InitACValue runs again.
 */
using System;

[Serializable]
public class QuestModel
{
	public Constants.QuestType questType;
	public bool isDaily = true;
	public int claimDay = -1;
	public int receiveDay = -1;
	public LanString questName;
	public int countRequire;
	public int rewardGold;
	public int rewardDollar;
	public int currentCount;
	public long lastReceiveTime;

	private ACValue acvRewardGold;
	private ACValue acvrewardDollar;

	public QuestModel(Constants.QuestType questType, bool isDaily, LanString questName, int countRequire, int rewardGold,int rewardDollar)
	{
		this.questType = questType;
		this.isDaily = isDaily;
		this.questName = questName;
		this.countRequire = countRequire;
		this.rewardGold = rewardGold;
		this.rewardDollar = rewardDollar;
		InitACValue ();
	}

	public ACValue GetRewardGold()
	{
		return acvRewardGold;
	}

	public ACValue GetRewardDollar()
	{
		return acvrewardDollar;
	}

	internal void InitACValue ()
	{
		acvRewardGold = ACValue.Create (rewardGold);
		acvrewardDollar = ACValue.Create (rewardDollar);
	}

}
