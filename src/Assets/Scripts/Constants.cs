/*
 * Gathers the game's shared names and numbers in one class: string keys for stored config text and
 * versions, object tag strings, target names, a resource path, two tuning floats, and many nested
 * enums for events, items, weapons, zombies, resources and sounds. Everything is static or a
 * nested type, so callers read it through the class name without creating an instance. The
 * directive turns off warning CS0108, which is raised when a member hides an inherited member
 * without the new keyword.
 */
#pragma warning disable 0108
using System;

public class Constants
{
	/// <summary>
	/// Creating an instance gives nothing extra, since every field here is static and the
	/// constructor does no work.
	/// </summary>
	public Constants() { }
	
	/// <summary>
	/// The config keys come in two pairs, each holding one key for the JSON text and one for its
	/// version. The fields are static but not const or readonly, so any code can reassign them at
	/// runtime.
	/// </summary>
	public static string KEY_MISSON_CONFIG_FILE_JSON	= "missionConfieFileJson";
	public static string KEY_MISSON_CONFIG_FILE_VERSION	= "missionConfigFileVersion";
		
	public static string KEY_OTHERCONFIG_FILE_JSON  = "otherConfigFileJson";
	public static string KEY_OTHERCONFIG_FILE_VERSION  = "otherConfigFileVersion";
	
	public static float minDistanceBeetweenCrossHaire = 18f;
	
// tag
	public static string Tag_Zombie = "zombie";
	/// <summary>
	/// "Player" matches the tag that Unity projects include by default.
	/// </summary>
	public static string Tag_Player = "Player";
	public static string Tag_MarkPoint = "markPoint";
	public static string Tag_MarkPoint_NemesisDrop = "NemesisDrop";
	public static string Tag_MarkPoint_NemesisFlee = "NemesisFlee";
	/// <summary>
	/// This value ends with an underscore, unlike the other tags, so any string built from it or
	/// compared with it depends on that last character.
	/// </summary>
	public static string Tag_MarkPoint_BatFlyPoint = "BatPoint_";
	public static string Tag_MarkPoint_SpawnGroup = "SpawnGroup";
	
	public static string Tag_ZombieVulnerableSpot = "zombieVulnerableSpot";
	
// Bia constants
	public static string ZombieTargetName_Player = "player";
	public static string ZombieTargetName_MainGate = "mainGate";
	public static string ZombieTargetName_MainOutPost = "mainOutPost";
	
	
	
	public static string ResPath_WireframeMaterial = "BaseDefense/Mat_WireFrame";
	
// General value
	public static float TurrelBulletFlySpeed = 50f;

	
	/// <summary>
	/// Enum members with no explicit values are numbered from 0 in declaration order. Inserting or
	/// reordering members shifts every later number, which matters wherever a value is cast to int
	/// or saved.
	/// </summary>
	public enum ZCSceneName {Menu};
	public enum AffectZombieType {GetShot, GetSlash};

	/// <summary>
	/// Add new events at the end of the list so that existing events keep their numbers; for
	/// example, GunHit is 0 and PlayerGetHit is 1.
	/// </summary>
	public enum ZCEvent
	{ 
		GunHit,
		PlayerGetHit,
		ResourceLoaded,
		EndWave,
		OnMissionSuccess,
		ZombieDie,
		OnChooseLevel,

		UI_Click_GunInShop,
		ChangeLanguage,

		OnSceneLoaded,

		UI_Click_WeaponShop,
		UI_Click_Yes_BuyBoost,
		UI_Click_TopMenuBack,
		UI_Click_MissionInfo_Accept,
		UI_Click_Inventory_Change,
		UI_ToStoreScene,
		UI_Click_Yes_BuyItem,
		UI_Click_Fight,

		OnGunReloaded,
		ThrowGrenade,
		UseMedKit,
		BuyAmmo,

		BulletHitHead,
		UI_ToQuestScene,
		UI_ToTraining,
		OnBiaShowedDown,
		OnBiaGetHit,
		
		OnPressPause,
		OnPressSetting,
		
		RewardVideoAvailable,
		
		TestEvent,
		
		ToWordMapScene,
		
		TapjoyOpenChestComplete,
		TapjoyOfferWallComplete,
		
		OnMissionFailed,
		RankUp,
		
		AK47VIP_Reload,
		OnQuickPlay,
		
		TapjoyWatchVideoForTrainingComplete,

		ToArchievement,
		
		ToInviteFriendScene,
		
		RewardFirstTimeCharge,
		
		OutOfAmmo,
		AmmoSufficent,
		
		FirstTimePlay,
		
		ToCouponScene,
		
		OnBalanceInfo,
		
		NemesisReachedFleePoint,
		NemesisLanded,
		NemesisSpawned,
		
		Nemesis_CameraManFlewedBack,

		GunPullTrigger,
		GunInitialize,
		OnBulletLoadToReceiver,
		RequestBulletLoadToReceiver,
		OnBulletToBarrel,
		ClipNeedToReload,
		GunRequestReload,
		GunReleaseTrigger,
		GunClipReloaded,
		OnBulletThroughFilter,
		OnBulletThroughTracer,
		GunHit2,
		UpdateAmmo,
		UpdateGunFireFx,
		OnReceiverOutOfBullet,

		OnOneSecond,
		
		OnboughtSaleOffTesla,
		
		OnSelectZombieMassacre,

		NextPopup,
		
		BulletHitWall,
		
		RequestGetAimRay,
		ResponseGetAimRay,
		
		// Base Defense
		UI_ToMainBase,
		UI_ToMainBaseDefense,
		
		WallCollapsed,
		ZombieReachedDestination,
		
		Request_GetAllZombieInMap,
		Request_IsWallCollapsed
	};
	
	/// <summary>
	/// None is last here, so its value is 3, not 0, and default(Tapjoy_UserTapAction) is
	/// TapFreeGold.
	/// </summary>
	public enum Tapjoy_UserTapAction {TapFreeGold, TapOpenChest, TapWatchVideoForEnterTraining, None};
	public enum BulletType {Midium, Heavy};
	public enum LanguageName {TiengViet, English, ThaiLand, Info};
	
	/// <summary>
	/// default(Error) is NoInternetConnection (0), and None is 4.
	/// </summary>
	public enum Error {NoInternetConnection, CanNotConnectToAdServer, Tapjoy_ContentNotAvailable, Tapjoy_ContentIsNotReady, None};
	public enum M_SlotUpgradeType 
	{
		None,
		Turrel,
		Wall,
		Trap,
		Drone,
	}
	
	/// <summary>
	/// None is the last member here, with value 7.
	/// </summary>
	public enum HitLimp
	{
		LeftHand,
		RightHand,
		LeftLeg,
		RightLeg,
		Head,
		Body,
		NemesisEyes,
		None
	}

	public enum ItemType
	{
		Item,
		Boost,
		Money,
		Coupon
	}
	
	/// <summary>
	/// None is 0 here, so Grenade is 1 and Medkit is 2.
	/// </summary>
	public enum ItemID
	{
		None,
		Grenade,
		Medkit,
		Gold,
		Dollar,
		InfiniteBullet,
		NoReload,
		DoubleDollar,
		DoubleExp,
		BoostDamage,
		BoostFireRate,
		CouponMoney10,
		CouponMoney20,
		CouponMoney30,
		CouponWeapon10,
		CouponWeapon20,
		CouponWeapon30
	}
	
	public enum MissionType
	{
		None,
		ShootZombie,
		ShootDummy
	}

	/// <summary>
	/// Grenade is 0 here but 1 in ItemID, so the two enums do not share numbers for the same item.
	/// </summary>
	public enum Item
	{
		Grenade,
		Medkit
	}

	public enum MoneyType
	{
		Gold,
		Cash
	}

	public enum Reason
	{
		None,
		ObjectOutOfHP
	}
	/// <summary>
	/// InfiniteBullet is 0 here but 5 in ItemID.
	/// </summary>
	public enum BoostItem
	{
		InfiniteBullet,
		NoReload,
		X2Dollar,
		X2Exp,
		Damage,
		FireRate
	}

	public enum OutPostUpgradeID
	{
		None,
		BasicTurrel,
		AdvanceTurrel,
		EliteTurrel,
		EpicTurrel,
		BasicWall,
		Drone,
		firerateTurrel_1,
		firerateTurrel_2,
		firerateTurrel_4
	}

	public enum PlacementName
	{
		TapFreeGold,
		TapOpenChest,
		None
	}
	//achievement
	public enum QuestType
	{
		InviteFriends,
		Share,
		WinMission,
		HeadShot,
		DismemberArm,
		DismemberLeg,
		PlayTraining,
		UseGrenade,
		UseMedkit,
		Charge,
		UpgradeWeapon,
		WatchVideo
	}
	
	
	public enum ArchievementType
	{
		InviteFriends,
		WinMission,
		HeadShot,
		DismemberArm,
		DismemberLeg,
		PlayTraining,
		UseGrenade,
		UseMedkit,
		Charge,
		UpgradeWeapon,
		WatchVideo
	}
	
	/// <summary>
	/// None is 0, so default(ZCZombie) is None.
	/// </summary>
	public enum ZCZombie
	{
		None,
		Creeper,
		Walker,
		Skinner,
		Swat,
		Boomer,
		Nemesis,
		WhiteWidow,
		Witcher,
		Bat
	}
	
	public enum ZCWeapon
	{
		None,
		M4A1,
		AK47,
		Glock,
		KSG,
		P90,
		P90VIP,
		AK47VIP,
		M4A1VIP,
		Tesla,
		Katana
	}
	
	/// <summary>
	/// None sits in the middle of this list with value 16, after Nemesis at 15, so
	/// default(ZCResName) is Fx_BulletHitBlood, not None.
	/// </summary>
	public enum ZCResName
	{
	    Fx_BulletHitBlood,
	    KSG_WithHand,
	    M4A1_WithHand,
	    M4A1VIP_WithHand,
	    Glock_WithHand,
	    P90_WithHand,
	    AK47_WithHand,
	    BulletLine,
	    GunFlare,
	    
	    Walker,
	    Skinner,
	    Creeper,
	    Swat,
	    Boomer,
	    Witcher,
	    Nemesis,
		None,
		Bullet,
		
		Font_Common,
		BulletHole,
		LevelChoose,
		
		Fx_CameraBlood,
		GunInShop,
		P90VIP_WithHand,
		AK47VIP_WithHand,
		
		Font_Archen,
		Font_GoThic,
		
		
		Tesla_WithHand,
		Bat
	};
	
	public enum ZombieTargetID
	{
		None,
		Player,
		Wall,
		AOE
	}

	public enum WeaponType
	{
		Melee,
		Range
	}

	/// <summary>
	/// This enum has no None member, so default(ZCSound) is AK47_ReloadClipOut.
	/// </summary>
	public enum ZCSound
	{
		AK47_ReloadClipOut,
		AK47_ReloadClipIn,
		AK47_ReloadDeploy,
		
		P90_Fire,
		P90_ClipOut,
		P90_ClipIn,
		P90_Deploy,
		
		KSG_Fire,
		KSG_ReloadAfterShoot,
		KSG_PutBulletIn,
		
		
		M4A1_Fire,
		M4A1_Reload,
		M4A1_ReloadClipOut,
		M4A1_ReloadClipIn,
		M4A1_ReloadDeploy,
		
		Glock_Fire,
		Glock_ReloadClipOut,
		Glock_ReloadClipIn,
		Glock_ReloadDeploy,
		
		
		
		HorrorTheme1,
		HorrorSound1,
		SlowMo_1,
		SlowMo_2,
		HorrorTheme2,
		MainTheme,
		MainTheme2,
		
		GrenadeBoom,
		
		HeadShot,
		
		AK47_Fire,
		
		FireInTheHole,
		
		M4A1_GreLaunch,
		
		Intensity_Hard,
		Intensity_Medium,
		
		Boomer_Die,
		
		MissionAccomplished,
		MissionFailed,
		
		OpenChest,
		
		OnFight,
		
		ZombieDieNormal,
		ZombieDieByKSG,
		
		FemaleCilivianGetHit,
		
		ChooseWeapon,
		
		ZombieSpawn1,
		ZombieSpawn2,
		ZombieSpawn3,
		ZombieSpawn4,
		
		ZombieSpawnBoomer,
		
		OutOfAmmo,
		
		Tesla_Fire1,
		Tesla_Fire2,
		Tesla_Fire3,
		Tesla_Fire4,
		
		BatDie
	}
}
