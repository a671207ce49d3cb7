/*
 * Holds the player's saved progress with the same layout as version 11, except that gold and
 * dollar live in ACValue wrappers and a list of outpost upgrades is added. SetDefaultData creates
 * a new profile, and UpgradeFromPreviousVersion takes over a PlayerSaveDataVersion11 and wraps its
 * plain currency values. SetNewDataDefaultValue fills the outpost upgrade list from Configurator
 * when the list is still null. GetOrSetGold and GetOrSetDollar go through the wrappers,
 * GetListQuest prepares each quest's reward wrappers on its first call, and GetField and SetField
 * expose the scalar fields and the upgrade list by PlayerSave.SaveField.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// PlayerSaveDataVersion12
/// </summary>
public class PlayerSaveDataVersion12 : PlayerSaveDataVersion
{

	public int armorLevelNum = 1;
	public int armorRemainHP = 2;
	public int claimAllDailyQuestDay = -1;
	public List<QuestModel> listQuests = new List<QuestModel>();
	public int lastLoginDay = -1;
	public int loginStreak = 1;
	public bool soundOn = true;
	public bool musicOn = true;
	public float sensitive = 0.5f;
	public List<long> listTrainingMileStone = new List<long>();
	public List<PlayerSave.PlayerItem> listPlayerItem = new List<PlayerSave.PlayerItem>();
	public List<PlayerSave.MissionRedoData> listMissionRedoData = new List<PlayerSave.MissionRedoData>();
	public List<GunSave> listEquipGunHistory = new List<GunSave>();
	public int lastShareDay = -1;

	/// <summary>
	/// There is no plain long for gold or dollar in this version. In this class the wrappers are
	/// assigned only by SetDefaultData and UpgradeFromPreviousVersion; while one is null, its
	/// GetOrSet method throws NullReferenceException.
	/// </summary>
	public ACValue acvGold;
	public ACValue acvDollar;

	public long exp;
	public List<GunSave> listOwnedGun;
	public bool noReload;
	public bool infiniteBullet;
	public bool x2Dollar;
	public bool x2Exp;
	public List<PlayerSave.ArchievementSave> listArchievement;
	public int claimedLoginStreak = 0;
	public int invitedFriendsCount = 0;
	public int claimedInviteFriendsCount = 0;
	public bool chargedFirstTime = false;
	public int tapjoyBalance = 0;
	public List<int> listFinishedMissionsIdx;
	public int timeStartToSaleOffTesla = 0;
	public int lastRedoMissionDay = 0;

	//Jul 28
	public int shareCount=0;
	public int rewardShareidx = 0;

	// ------ Outpost Component System -----------//
	public List<PlayerOutPostUpgrade> listPlayerUpgrade;

	/// <summary>
	/// Per-instance flag for GetListQuest, so the quests' InitACValue runs once for this object
	/// rather than on every call.
	/// </summary>
	private bool initQuestACValue;

	public PlayerSaveDataVersion12():base()
	{

	}

	/// <summary>
	/// Uses the same boxed mapping as version 11, plus List_PlayerUpgrade. Gold and dollar can't be
	/// reached here, only through the GetOrSet methods, and an unknown field returns null.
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
		}else if(field == PlayerSave.SaveField.List_PlayerUpgrade)
		{
			// Returned by reference. It stays null after an upgrade until SetNewDataDefaultValue
			// or SetField assigns it.
			return listPlayerUpgrade;
		}
		return null;
	}

	public override List<int> GetListFinishedMissionIdx ()
	{
		return listFinishedMissionsIdx;
	}

	public override List<PlayerSave.ArchievementSave> GetListPlayerArchievement ()
	{
		return listArchievement;
	}

	public override List<GunSave> GetListPlayerGuns ()
	{
		return listOwnedGun;
	}

	public override List<PlayerSave.PlayerItem> GetListPlayerItems ()
	{
		return listPlayerItem;
	}

	/// <summary>
	/// On the first call only, every quest in the list rebuilds its reward wrappers from its plain
	/// rewardGold and rewardDollar. This covers quest objects whose wrappers were not created by
	/// the QuestModel constructor. Quests added after that first call are not visited here, but the
	/// constructor prepares those itself.
	/// </summary>
	public override List<QuestModel> GetListQuest ()
	{
		if (!initQuestACValue) {
			initQuestACValue = true;
			foreach (var item in listQuests) {
				item.InitACValue ();
			}
		}
		return listQuests;
	}

	/// <summary>
	/// With -1, reads the wrapped value through GetSecureValue&lt;long&gt;. Any other value is
	/// written through SetValue and returned as passed, without being read back. As in version 11,
	/// -1 cannot be stored this way.
	/// </summary>
	public override long GetOrSetDollar (long value = -1)
	{
		if (value == -1) {
			return acvDollar.GetSecureValue<long> ();
		} else {
			acvDollar.SetValue (value);
			return value;
		}
	}

	/// <summary>
	/// Experience stays a plain long with the same -1 read sentinel.
	/// </summary>
	public override long GetOrSetExp (long value = -1)
	{
		if (value != -1) {
			exp = value;
		}
		return exp;
	}

	/// <summary>
	/// Same read and write pattern as GetOrSetDollar, applied to acvGold.
	/// </summary>
	public override long GetOrSetGold (long value = -1)
	{
		if (value == -1) {
			return acvGold.GetSecureValue<long> ();
		} else {
			acvGold.SetValue (value);
			return value;
		}
	}

	/// <summary>
	/// Resets to a new profile as version 11 does, except that gold and dollar start as wrappers
	/// created from 300 and 1000. The L suffix passes long values, the same type the getters ask
	/// for from GetSecureValue.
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
		listOwnedGun.Add(new GunSave(Constants.ZCWeapon.Glock,true,0,30,1));
		listOwnedGun.Add(new GunSave(Constants.ZCWeapon.P90,true,0,30,2));

		acvGold = ACValue.Create (300L);
		acvDollar = ACValue.Create (1000L);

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
		// Setting the list to null makes the following SetNewDataDefaultValue rebuild the default
		// upgrades; without this, a reset would keep whatever list the object held before.
		listPlayerUpgrade = null;
		SetNewDataDefaultValue();
	}

	/// <summary>
	/// Follows the same exact-type unboxing rules as version 11. The List_PlayerUpgrade branch
	/// replaces the list reference, and a null data leaves the list null until
	/// SetNewDataDefaultValue runs again.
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
		}else if(field == PlayerSave.SaveField.List_PlayerUpgrade)
		{
			listPlayerUpgrade = (List<PlayerOutPostUpgrade>)data;
		}
	}

	/// <summary>
	/// Takes over a PlayerSaveDataVersion11; the as cast gives null for any other type, and the
	/// first read then throws. Lists are assigned by reference and shared with ver11. Fields not
	/// copied here, such as listMissionRedoData, listEquipGunHistory, lastRedoMissionDay and the
	/// share fields, keep this object's initializer values. listPlayerUpgrade stays null, because
	/// this method does not call SetNewDataDefaultValue.
	/// </summary>
	public override void UpgradeFromPreviousVersion (PlayerSaveDataVersion other)
	{
		var ver11 = other as PlayerSaveDataVersion11;
		armorLevelNum = ver11.armorLevelNum;
		armorRemainHP = ver11.armorRemainHP;
		chargedFirstTime = ver11.chargedFirstTime;
		claimAllDailyQuestDay = ver11.claimAllDailyQuestDay;
		claimedInviteFriendsCount = ver11.claimedInviteFriendsCount;
		claimedLoginStreak = ver11.claimedLoginStreak;
		// The plain long currency values become new wrappers here, so after the upgrade
		// GetOrSetDollar and GetOrSetGold read them through acvDollar and acvGold.
		acvDollar = ACValue.Create (ver11.dollar);
		exp = ver11.exp;
		acvGold = ACValue.Create (ver11.gold);
		infiniteBullet = ver11.infiniteBullet;
		invitedFriendsCount = ver11.invitedFriendsCount;
		lastLoginDay = ver11.lastLoginDay;
		listArchievement = ver11.listArchievement;
		listFinishedMissionsIdx = ver11.listFinishedMissionsIdx;
		listOwnedGun = ver11.listOwnedGun;
		listPlayerItem = ver11.listPlayerItem;
		// The version-11 quest list is taken as it is; GetListQuest prepares its reward wrappers
		// on its first call.
		listQuests = ver11.listQuests;
		listTrainingMileStone = ver11.listTrainingMileStone;
		loginStreak = ver11.loginStreak;
		musicOn = ver11.musicOn;
		noReload = ver11.noReload;
		sensitive = ver11.sensitive;
		soundOn = ver11.soundOn;
		tapjoyBalance = ver11.tapjoyBalance;
		x2Dollar = ver11.x2Dollar;
		x2Exp = ver11.x2Exp;
	}

	internal override List<long> GetListTrainingMileStone ()
	{
		return listTrainingMileStone;
	}

	/// <summary>
	/// Here: new version assign new field value if we have
	/// </summary>
	public override void SetNewDataDefaultValue ()
	{
		// Only a null list is filled, and an existing list, even an empty one, is kept. The
		// default has two entries for the main outpost from Configurator: upgrade BasicTurrel in
		// slot "Turrel1" and BasicWall in slot "Wall", each passed true. Configurator.Ins must
		// already provide the main outpost when SetDefaultData reaches this call.
		if (listPlayerUpgrade == null) {
			var playerOutpost = Configurator.Ins.GetPlayerMainOutPost ();
			listPlayerUpgrade = new List<PlayerOutPostUpgrade> {
				new PlayerOutPostUpgrade( playerOutpost.GetID(),
				                         playerOutpost.GetSlot("Turrel1").uniqueID,
				                         Constants.OutPostUpgradeID.BasicTurrel ,true),
				new PlayerOutPostUpgrade(playerOutpost.GetID(),
				                         playerOutpost.GetSlot("Wall").uniqueID,
				                         Constants.OutPostUpgradeID.BasicWall,true)
			};
		}
	}
}
