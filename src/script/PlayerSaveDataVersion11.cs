/*
 * Holds the player's saved progress as public fields and serves it to the game through overridden
 * base-class accessors. A new profile comes from SetDefaultData, which also clears some stored
 * preferences. An older profile comes from UpgradeFromPreviousVersion, which copies a
 * PlayerSaveDataVersion10 and folds its separate consumable counts and mission index into the item
 * list and the finished-mission list. Callers then read whole lists through the GetList methods,
 * currency and experience through the GetOrSet methods, and the other scalar fields through
 * GetField and SetField, keyed by PlayerSave.SaveField.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The save data version11.
/// Change new player data version. mainly for create PlayerItem inventory.
/// </summary>
public class PlayerSaveDataVersion11:PlayerSaveDataVersion
{
	/// <summary>
	/// These initializers, 10 and 10000, never reach a new or an upgraded profile: SetDefaultData
	/// writes 300 and 1000, and the upgrade copies version 10's values.
	/// </summary>
	public long gold = 10;
	public long dollar = 10000;
	public long exp ;
	public List<GunSave> listOwnedGun;
	public bool noReload;
	public bool infiniteBullet;
	public bool x2Dollar;
	public bool x2Exp;
	/// <summary>
	/// SetDefaultData leaves armorLevelNum, armorRemainHP, claimAllDailyQuestDay, the invite counts
	/// and the sound, music and sensitive settings untouched, so a new profile keeps these
	/// initializer values.
	/// </summary>
	public int armorLevelNum = 1;
	public int armorRemainHP = 2;
	public int claimAllDailyQuestDay = -1;
	public List<QuestModel> listQuests = new List<QuestModel>();
	public int lastLoginDay = -1;
	public int loginStreak = 1;
	public List<PlayerSave.ArchievementSave> listArchievement;
	public int claimedLoginStreak = 0;
	public int invitedFriendsCount = 0;
	public int claimedInviteFriendsCount = 0;
	public bool chargedFirstTime = false;
	public int tapjoyBalance = 0;
	public bool soundOn = true;
	public bool musicOn = true;
	public float sensitive = 0.5f;
	public List<int> listFinishedMissionsIdx;
	public int timeStartToSaleOffTesla = 0;
	public List<long> listTrainingMileStone = new List<long>();
	/// <summary>
	/// UpgradeFromPreviousVersion does not copy lastRedoMissionDay, listMissionRedoData,
	/// listEquipGunHistory or the share fields, so an upgraded profile starts them at their
	/// initializers: 0, empty lists, 0, -1 and 0.
	/// </summary>
	public int lastRedoMissionDay = 0;
	public List<PlayerSave.PlayerItem> listPlayerItem = new List<PlayerSave.PlayerItem>();
	public List<PlayerSave.MissionRedoData> listMissionRedoData = new List<PlayerSave.MissionRedoData>();
	public List<GunSave> listEquipGunHistory = new List<GunSave>();

	//Jul 28
	public int shareCount=0;
	public int lastShareDay = -1;
	public int rewardShareidx = 0;

	public PlayerSaveDataVersion11 ():base()
	{
		
	}

	/// <summary>
	/// Resets this object to a new-player profile. The PlayerPrefs deletions drop the stored
	/// mission and other config JSON together with their version keys, so none of them carries over
	/// to the new profile.
	/// </summary>
	public override void SetDefaultData ()
	{
		//Exist in old version
		PlayerPrefs.DeleteKey ("firstTimePlay");

		//Fix
		PlayerPrefs.DeleteKey(Constants.KEY_MISSON_CONFIG_FILE_JSON);
		PlayerPrefs.DeleteKey(Constants.KEY_MISSON_CONFIG_FILE_VERSION);
		PlayerPrefs.DeleteKey(Constants.KEY_OTHERCONFIG_FILE_JSON);
		PlayerPrefs.DeleteKey(Constants.KEY_OTHERCONFIG_FILE_VERSION);

		//Exist in PlayerDataVersion11
		listOwnedGun = new List<GunSave>();
		// The lists are replaced rather than cleared, so a list reference handed out earlier by a
		// GetList method no longer belongs to this profile.
		listOwnedGun.Add(new GunSave(Constants.ZCWeapon.Glock,true,0,30,1));
		listOwnedGun.Add(new GunSave(Constants.ZCWeapon.P90,true,0,30,2));

		gold = 300;
		dollar = 1000;
		exp = 0;
		listPlayerItem = new List<PlayerSave.PlayerItem>();
		noReload = false;
		infiniteBullet = false;
		x2Dollar = false;
		x2Exp = false;
		lastLoginDay = -1;
		loginStreak = 1;
		claimedLoginStreak = 0;
		listQuests = new List<QuestModel>();
		listArchievement = new List<PlayerSave.ArchievementSave> ();
		chargedFirstTime = false;
		listFinishedMissionsIdx = new List<int>();

		timeStartToSaleOffTesla = 0;
		lastRedoMissionDay = 0;
		listMissionRedoData = new List<PlayerSave.MissionRedoData>();
		listEquipGunHistory = new List<GunSave>();

		shareCount = 0;
		lastShareDay = -1;
		rewardShareidx = 0;

		// assign new value to variable, if new variable added
		SetNewDataDefaultValue ();
	}

	/// <summary>
	/// Builds this profile from a version-10 profile; other must be a PlayerSaveDataVersion10,
	/// because the as cast gives null for any other type and the first read then throws
	/// NullReferenceException. The lists are assigned by reference, so this object and ver10 share
	/// the same list instances afterwards.
	/// </summary>
	public override void UpgradeFromPreviousVersion (PlayerSaveDataVersion other)
	{
		var ver10 = other as PlayerSaveDataVersion10;
		armorLevelNum = ver10.armorLevelNum;
		armorRemainHP = ver10.armorRemainHP;
		chargedFirstTime = ver10.chargedFirstTime;
		claimAllDailyQuestDay = ver10.claimAllDailyQuestDay;
		claimedInviteFriendsCount = ver10.claimedInviteFriendsCount;
		claimedLoginStreak = ver10.claimedLoginStreak;
		dollar = ver10.dollar;
		exp = ver10.exp;
		gold = ver10.gold;
		infiniteBullet = ver10.infiniteBullet;
		invitedFriendsCount = ver10.invitedFriendsCount;
		lastLoginDay = ver10.lastLoginDay;
		listArchievement = ver10.listArchievement;
		listFinishedMissionsIdx = ver10.listFinishedMissionsIdx;
		listOwnedGun = ver10.listOwnedGun;
		// listPlayerItem has to be taken over before the consumable conversion below, because
		// GetItem looks up entries in this list.
		listPlayerItem = ver10.listPlayerItem;
		listQuests = ver10.listQuests;
		listTrainingMileStone = ver10.listTrainingMileStone;
		loginStreak = ver10.loginStreak;
		musicOn = ver10.musicOn;
		noReload = ver10.noReload;
		sensitive = ver10.sensitive;
		soundOn = ver10.soundOn;
		tapjoyBalance = ver10.tapjoyBalance;
		x2Dollar = ver10.x2Dollar;
		x2Exp = ver10.x2Exp;

		//Convert boosters
		var boostDmg = PlayerSave.Ins.GetItem(Constants.ItemID.BoostDamage, listPlayerItem);
		// Version 10 kept consumables as plain counts. Each count is added to the amount of the
		// matching entry that GetItem returns, so existing amounts are kept; for example, amount 2
		// plus boostDmgNum 3 gives 5. Medkits and grenades follow the same rule.
		boostDmg.amount += ver10.boostDmgNum;
		var boostFireRate = PlayerSave.Ins.GetItem(Constants.ItemID.BoostFireRate, listPlayerItem);
		boostFireRate.amount += ver10.boostFRateNum;

		//Convert healths
		var health = PlayerSave.Ins.GetItem(Constants.ItemID.Medkit, listPlayerItem);
		health.amount += ver10.medKitNum;

		//Convert grenade
		var grenade = PlayerSave.Ins.GetItem(Constants.ItemID.Grenade, listPlayerItem);
		grenade.amount += ver10.grenadeNum;

		//Convert OutPost
		if( ver10.curMissionIdx > 0 )
		{
			// When version 10 recorded a mission index above 0, the finished list is rebuilt as
			// every index below it; for curMissionIdx 3 it becomes 0, 1, 2. An index of 0 or less
			// keeps the copied list unchanged. Clear acts on the instance shared with ver10.
			listFinishedMissionsIdx.Clear();
			for (int i = 0; i < ver10.curMissionIdx; i++) {
				listFinishedMissionsIdx.Add (i);
			}
		}
	}

	/// <summary>
	/// The list getters return the live fields, so adding or removing entries changes the saved
	/// data directly without any setter.
	/// </summary>
	public override List<PlayerSave.PlayerItem> GetListPlayerItems ()
	{
		return listPlayerItem;
	}

	public override List<PlayerSave.ArchievementSave> GetListPlayerArchievement ()
	{
		return listArchievement;
	}

	public override List<QuestModel> GetListQuest ()
	{
		return listQuests;
	}

	public override List<GunSave> GetListPlayerGuns ()
	{
		return listOwnedGun;
	}

	public override List<int> GetListFinishedMissionIdx ()
	{
		return listFinishedMissionsIdx;
	}

	internal override List<long> GetListTrainingMileStone ()
	{
		return listTrainingMileStone;
	}

	/// <summary>
	/// -1 is the read sentinel: any other value is stored and then returned, so -1 itself can never
	/// be written through this method. For example, GetOrSetGold(500) stores and returns 500, and a
	/// later GetOrSetGold() returns 500. Dollar and exp follow the same rule.
	/// </summary>
	public override long GetOrSetGold(long value = -1)
	{
		if (value != -1) {
			gold = value;
		}
		return gold;
	}

	public override long GetOrSetDollar(long value = -1)
	{
		if (value != -1) {
			dollar = value;
		}
		return dollar;
	}

	public override long GetOrSetExp(long value = -1)
	{
		if (value != -1) {
			exp = value;
		}
		return exp;
	}

	/// <summary>
	/// Returns the backing field for each SaveField, boxed, so callers cast to the type named by
	/// the prefix: (int) for Int_, (bool) for Bool_ and (float) for Float_. List_ fields come back
	/// as live references. A SaveField with no branch here returns null.
	/// </summary>
	public override object GetField (PlayerSave.SaveField field)
	{
		if (field == PlayerSave.SaveField.Bool_InfiniteBullet) {
			return infiniteBullet;
		} else if (field == PlayerSave.SaveField.Bool_NoReload) {
			return noReload;
		} else if (field == PlayerSave.SaveField.Bool_X2Dollar) {
			return x2Dollar;
		} else if (field == PlayerSave.SaveField.Bool_X2Exp) {
			return x2Exp;
		} else if (field == PlayerSave.SaveField.Int_ArmorLevelNum) {
			return armorLevelNum;
		} else if (field == PlayerSave.SaveField.Int_ArmorRemainHP) {
			return armorRemainHP;
		} else if (field == PlayerSave.SaveField.Int_ClaimAllDailyQuestDay) {
			return claimAllDailyQuestDay;
		} else if (field == PlayerSave.SaveField.Int_LastLoginDay) {
			return lastLoginDay;
		} else if (field == PlayerSave.SaveField.Int_LoginStreak) {
			return loginStreak;
		} else if (field == PlayerSave.SaveField.Int_ClaimedLoginStreak) {
			return claimedLoginStreak;
		}else if(field == PlayerSave.SaveField.Bool_SoundOn)
		{
			return soundOn;
		}else if(field == PlayerSave.SaveField.Bool_MusicOn)
		{
			return musicOn;
		}else if(field == PlayerSave.SaveField.Float_Sensitive)
		{
			return sensitive;
		}else if(field == PlayerSave.SaveField.Int_InvitedFriendsCount)
		{
			return invitedFriendsCount;
		}else if(field == PlayerSave.SaveField.Int_ClaimedInviteFriendsCount)
		{
			return claimedInviteFriendsCount;
		}else if(field == PlayerSave.SaveField.Bool_ChargedFirstTime)
		{
			return chargedFirstTime;
		}else if(field == PlayerSave.SaveField.Int_TapjoyBalance)
		{
			return tapjoyBalance;
		}else if (field == PlayerSave.SaveField.Int_TimeStartSaleOffTesla) {
			return timeStartToSaleOffTesla;
		} else if (field == PlayerSave.SaveField.List_MissionRedoData) {
			return listMissionRedoData;
		} else if (field == PlayerSave.SaveField.Int_LastRedoMissionDay) {
			return lastRedoMissionDay;
		}else if(field == PlayerSave.SaveField.List_EquipWeaponHistory)
		{
			return listEquipGunHistory;
		}else if(field == PlayerSave.SaveField.Int_ShareCount)
		{
			return shareCount;
		}else if(field == PlayerSave.SaveField.Int_LastShareDay)
		{
			return lastShareDay;
		}else if(field ==PlayerSave.SaveField.Int_RewardShareIdx)
		{
			return rewardShareidx;
		}
		return null;
	}

	/// <summary>
	/// Unboxes data with an exact-type cast, so data must hold exactly the target type; an int
	/// field given a boxed long throws InvalidCastException. A null data throws
	/// NullReferenceException for bool, int and float fields and stores null for list fields. An
	/// unknown SaveField is ignored.
	/// </summary>
	public override void SetField (PlayerSave.SaveField field, object data)
	{
		if (field == PlayerSave.SaveField.Bool_InfiniteBullet) {
			infiniteBullet = (bool) data;
		} else if (field == PlayerSave.SaveField.Bool_NoReload) {
			noReload = (bool) data;
		} else if (field == PlayerSave.SaveField.Bool_X2Dollar) {
			x2Dollar = (bool) data;
		} else if (field == PlayerSave.SaveField.Bool_X2Exp) {
			x2Exp = (bool) data;
		} else if (field == PlayerSave.SaveField.Int_ArmorLevelNum) {
			armorLevelNum = (int) data;
		} else if (field == PlayerSave.SaveField.Int_ArmorRemainHP) {
			armorRemainHP = (int) data;
		} else if (field == PlayerSave.SaveField.Int_ClaimAllDailyQuestDay) {
			claimAllDailyQuestDay = (int) data;
		} else if (field == PlayerSave.SaveField.Int_LastLoginDay) {
			lastLoginDay = (int) data;
		} else if (field == PlayerSave.SaveField.Int_LoginStreak) {
			loginStreak = (int) data;
		} else if (field == PlayerSave.SaveField.Int_ClaimedLoginStreak) {
			claimedLoginStreak = (int) data;
		}else if(field == PlayerSave.SaveField.Bool_SoundOn)
		{
			soundOn = (bool) data;
		}else if(field == PlayerSave.SaveField.Bool_MusicOn)
		{
			musicOn = (bool) data;
		}else if(field == PlayerSave.SaveField.Float_Sensitive)
		{
			sensitive = (float) data;
		}else if(field == PlayerSave.SaveField.Int_InvitedFriendsCount)
		{
			invitedFriendsCount = (int) data;
		}else if(field == PlayerSave.SaveField.Int_ClaimedInviteFriendsCount)
		{
			claimedInviteFriendsCount = (int) data;
		}else if(field == PlayerSave.SaveField.Bool_ChargedFirstTime)
		{
			chargedFirstTime = (bool) data;
		}else if(field == PlayerSave.SaveField.Int_TapjoyBalance)
		{
			tapjoyBalance = (int) data;
		}else if (field == PlayerSave.SaveField.Int_TimeStartSaleOffTesla) {
			timeStartToSaleOffTesla = (int) data;
		} else if (field == PlayerSave.SaveField.List_MissionRedoData) {
			listMissionRedoData = (List<PlayerSave.MissionRedoData>)data;
		} else if (field == PlayerSave.SaveField.Int_LastRedoMissionDay) {
			lastRedoMissionDay = (int) data;
		}else if(field == PlayerSave.SaveField.List_EquipWeaponHistory)
		{
			listEquipGunHistory = (List<GunSave>)data;
		}else if(field == PlayerSave.SaveField.Int_ShareCount)
		{
			 shareCount =(int)data;
		}else if(field == PlayerSave.SaveField.Int_LastShareDay)
		{
			lastShareDay =(int)data;
		}else if(field ==PlayerSave.SaveField.Int_RewardShareIdx)
		{
			rewardShareidx = (int)data;

		}
	}

	/// <summary>
	/// Empty because this version has no field that needs a late default; SetDefaultData still
	/// calls it as its last step.
	/// </summary>
	public override void SetNewDataDefaultValue ()
	{
		//Here: new version assign new field value if we have
	}
}
