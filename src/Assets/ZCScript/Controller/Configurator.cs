/*
 * Central singleton that supplies the game's tuning values and fixed tables: boost and combat
 * numbers, reward tiers, achievements, quests, in-app products, shop items, armor, weapons and
 * outpost upgrades. Most tables are built in code on first request and cached in private fields,
 * so every later call returns the same list object. Map data and the "other config" come from JSON
 * instead: a copy stored in PlayerPrefs is used when its key exists, otherwise the bundled
 * TextAsset under Resources/Misc is parsed. Other code reaches everything through Ins, which Awake
 * sets, so Awake must have run before any caller reads it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class Configurator : MonoBehaviour
{
    /// <summary>
    /// Set by the first Configurator whose Awake runs, and null until then.
    /// </summary>
    private static Configurator ins;

    /// <summary>
    /// Filled on the first GetListMap call by the private ParseMapData, or replaced at any time by
    /// ParseMapData(string).
    /// </summary>
    private List<MapDataParser.Map> listMap;
    private List<ArmorConfig> listArmorConfig;

    /// <summary>
    /// These tuning fields are marked NonSerialized, so Unity neither saves them nor shows them in
    /// the inspector, and each load starts from the values written here; being public, they can
    /// still be changed at runtime by other code.
    /// </summary>
    [System.NonSerialized]
    public float SLOWMO_BULLET_FLYTIME = 5;
    [System.NonSerialized]
    public float BOOST_DMG = 1.5f;
    [System.NonSerialized]
    public float BOOST_FIRE_RATE = 0.8f;
    [System.NonSerialized]
    public float BOOST_DOLLAR = 2f;
    [System.NonSerialized]
    public float BOOST_EXP = 2f;
    [System.NonSerialized]
    public int TIME_SAVE_DATA = 1;

    void Awake()
    {
        // Only the first instance to wake claims the singleton; a later Configurator leaves Ins
        // pointing at the first, and nothing in this class resets the field.
        if ( ins == null ) ins = GetComponent<Configurator>();
    }

    /// <summary>
    /// Returns null if read before any Configurator has run Awake, so scripts that read it in their
    /// own Awake depend on script execution order.
    /// </summary>
    public static Configurator Ins { get { return ins; } }

    public long  GetSaleOffGoldPrice(long originalPrice)
    {
        // Halves the price and truncates toward zero on the cast to long, so 750 gives 375 and
        // 6999 gives 3499.5, cut to 3499. The weapon table passes its gold prices through here.
        return (long)(0.5f * originalPrice);
    }

    /// <summary>
    /// Lower end of a fixed glow range that GetMaxGlowValue closes, giving a span of 0.01 to 0.04.
    /// </summary>
    public float GetMinGlowValue()
    {
        return 0.01f;
    }
    
    public float GetMaxGlowValue()
    {
        return 0.04f;
    }

    #region USER INTERFACE CONFIG
    
    /// <summary>
    /// The list is built on first request and cached, so every caller gets the same List instance,
    /// and a change made by one caller is seen by every later one.
    /// </summary>
    List<InviteFriendCfg> listInviteCfg;
    public List<InviteFriendCfg> GetListInviteFriendCfg()
    {
        if ( listInviteCfg == null )
        {
            // Four tiers that pair a friend count with a reward, which InviteFriendCfg wraps in
            // ACValue; the counts ascend 3, 10, 15, 20.
            listInviteCfg = new List<InviteFriendCfg>() {
                new InviteFriendCfg(3, 10), new InviteFriendCfg(10, 20), new InviteFriendCfg(15, 30), new InviteFriendCfg(20, 40)
            };
        }
        return listInviteCfg;
    }

    List<InviteFriendCfg> listShareFBCfg;
    public List<InviteFriendCfg> GetListShareFBCfg()
    {
        if ( listShareFBCfg == null )
        {
            // Same shape as the invite tiers, with counts 1, 3, 5, 7 and larger rewards per step.
            listShareFBCfg = new List<InviteFriendCfg>() {
                new InviteFriendCfg(1, 20), new InviteFriendCfg(3, 80), new InviteFriendCfg(5, 150), new InviteFriendCfg(7, 300)
            };
        }
        return listShareFBCfg;
    }

    List<ArchievementCfg> listArchievements;
    public List<ArchievementCfg> GetListArchievementCfg()
    {
        if ( listArchievements == null )
        {
            // Nine achievements, one for each ArchievementType named here. Each title holds a {0}
            // placeholder, and the targets and rewards lists line up by index, so in this entry
            // target 100 pairs with reward 50 and target 10000 with 500000.
            listArchievements = new List<ArchievementCfg>();
            listArchievements.Add( new ArchievementCfg("Finish {0} missions", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.WinMission ));
            listArchievements.Add( new ArchievementCfg("Head shot {0} zombies", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.HeadShot ));
            listArchievements.Add( new ArchievementCfg("Dismember {0} zombie arms", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.DismemberArm ));
            listArchievements.Add( new ArchievementCfg("Dismember {0} zombie leg", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.DismemberLeg ));
            listArchievements.Add( new ArchievementCfg("Play {0} training missions", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.PlayTraining ));
            listArchievements.Add( new ArchievementCfg("Use {0} grenades", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.UseGrenade ));
            listArchievements.Add( new ArchievementCfg("Use {0} medkits", new List<int>(){100,1000,10000}, new List<ACValue>(){ACValue.Create<int>(50), ACValue.Create<int>(100), ACValue.Create<int>(500000)}, Constants.ArchievementType.UseMedkit ));
            // The charge and upgrade achievements use smaller targets (5/10/100 and 1/5/10) but
            // larger rewards at every tier than the seven entries above.
            listArchievements.Add( new ArchievementCfg("Charge dollar or gold {0} times", new List<int>(){5,10,100}, new List<ACValue>(){ACValue.Create<int>(20000), ACValue.Create<int>(50000), ACValue.Create<int>(100000)}, Constants.ArchievementType.Charge ));
            listArchievements.Add( new ArchievementCfg("Upgrade weapon {0} time(s)", new List<int>(){1,5,10}, new List<ACValue>(){ACValue.Create<int>(10000), ACValue.Create<int>(20000), ACValue.Create<int>(100000)}, Constants.ArchievementType.UpgradeWeapon ));
        }
        return listArchievements;
    }

    /// <summary>
    /// Plain data holder whose constructor keeps the caller's lists by reference, so it holds the
    /// very lists built in GetListArchievementCfg.
    /// </summary>
    public class ArchievementCfg
    {
        public string title;
        /// <summary>
        /// Index i here corresponds to index i in rewardDollar; every entry built in this class
        /// gives both lists three items.
        /// </summary>
        public List<int> targets;
        public List<ACValue> rewardDollar;
        public Constants.ArchievementType type;

        public ArchievementCfg( string title, List<int> targets, List<ACValue> rewardDollar, Constants.ArchievementType type )
        {
            this.title            = title;
            this.targets          = targets;
            this.rewardDollar     = rewardDollar;
            this.type             = type;
        }
    }

    /// <summary>
    /// One reward tier; the constructor takes the reward as an int and converts it with
    /// ACValue.Create&lt;int&gt;, so callers never build the ACValue themselves.
    /// </summary>
    public class InviteFriendCfg
    {
        public int friendNum;
        public ACValue rewardGold;

        public InviteFriendCfg( int friendNum, int rewardGold )
        {
            this.friendNum      = friendNum;
            this.rewardGold     = ACValue.Create<int>( rewardGold );
        }
    }

    internal float GetRecoilSpeed()
    {
        return 0.06f;
    }

    public float GetDestroyBodySec()
    {
        return 4;
    }
    
    #endregion

    /// <summary>
    /// Like the other literal getters in this class, the value is returned fresh on each call with
    /// no cached copy, so editing it here changes it for every caller.
    /// </summary>
    public float GetWaveDelay()
    {
        return 8;
    }

    /// <summary>
    /// A factor of 0.1, so multiplying 2000 by it gives 200.
    /// </summary>
    public float GetFailedMissionRewardEXPMul()
    {
        return 0.1f;
    }

    public float GetFailedMissionRewardDollarMul()
    {
        return 0.1f;
    }

    internal float GetDmgOfZombie( string zombieName )
    {
        // Resolves the name through Controller.Ins, so that singleton must already exist. A
        // Creeper deals 15, and every other ID returned deals 10.
        Constants.ZCZombie zombieID = Controller.Ins.GetZombie( zombieName );
        if ( zombieID == Constants.ZCZombie.Creeper ) return 15;
        return 10;
    }

    public int GetRewardDollarForShotDummy(int dummyShotted)
    {
        // Ten per dummy with no cap, so 7 dummies give 70.
        return dummyShotted * 10;
    }

    #region  INAPP CONFIG
    /// <summary>
    /// Selects the products to register. "cash" gives only the cash packs, "gold" only the gold
    /// packs, the default empty string both, and any other name an empty list. Each pack becomes a
    /// Consumable product under its storeAbstractID, with the same storeID registered for both
    /// Google Play and the Apple App Store.
    /// </summary>
    public List<ProductConfig> GetListProductInapp(string productName = "")
    {
        List<ProductConfig> result = new List<ProductConfig>();
        if ( productName == "cash" || productName == string.Empty )
        {
            var cashCfg = GetListInappCash();
            foreach ( var cfg in cashCfg )
            {
                result.Add( new ProductConfig(cfg.storeAbstractID, ProductType.Consumable, new IDs()
                {
                    { cfg.storeID, GooglePlay.Name },
                    { cfg.storeID, AppleAppStore.Name }
                }));   
            }
        }

        if ( productName == "gold" || productName == string.Empty )
        {
            var goldCfg = GetListInappGold();
            foreach ( var cfg in goldCfg )
            {
                result.Add( new ProductConfig(cfg.storeAbstractID, ProductType.Consumable, new IDs()
                {
                    { cfg.storeID, GooglePlay.Name },
                    { cfg.storeID, AppleAppStore.Name }
                }));
            }
        }
        return result;
    }

    /// <summary>
    /// Fixed value of 35 returned to every caller.
    /// </summary>
    internal float GetM4A1VIPLaunchCoolDownTime()
    {
        return 35;
    }

    public int GetDailyQuestClaimCount()
    {
        return 6;
    }

    #endregion
    
    /// <summary>
    /// Searches the cash packs first, then the gold packs, and returns the first config whose
    /// storeAbstractID matches. An unknown ID logs "error" and returns null, so callers must handle
    /// null.
    /// </summary>
    public InAppConfig GetProductCfg( string abstractProductID )
    {
        var cashCfg = GetListInappCash();
        foreach ( var cfg in cashCfg )
        {
            if ( cfg.storeAbstractID == abstractProductID ) return cfg;
        }
        
        var goldCfg = GetListInappGold();
        foreach ( var cfg in goldCfg )
        {
            if ( cfg.storeAbstractID == abstractProductID ) return cfg;
        }
        Debug.Log( "error" );
        return null;
    }

    #region MAP DATA CONFIG
    /// <summary>
    /// Clamps the request to the number of maps before searching: with 40 maps, asking for level 50
    /// looks for the map whose level is 40, so requests past the end reuse that entry. Requests at
    /// or below the count are looked up as given. If no map carries the number, for example 0, the
    /// miss is logged through ZDebug and null is returned.
    /// </summary>
    internal MapDataParser.Map GetMapData(int levelNum)
    {
        var list = GetListMap();
        int num = System.Math.Min( levelNum, list.Count );
        foreach ( var map in list )
        {
            if ( map.level == num ) return map;
        }
        ZDebug.Ins.AppendLine("Can not get map data of level: " + levelNum);
        return null;
    }

    private List<MapDataParser.Map> GetListMap()
    {
        // Parsing happens on first use, so PlayerPrefs is read at that moment; a copy stored there
        // later is not picked up unless ParseMapData(string) is called.
        if ( listMap == null ) ParseMapData();
        return listMap;
    }

    List<DailyBonusModel> listDailyBonus;
    public List<DailyBonusModel> GetDailyBonusCfg()
    {
        if ( listDailyBonus == null )
        {
            // Five entries kept in list order; the middle constructor argument runs 1 to 5 across
            // them.
            listDailyBonus = new List<DailyBonusModel>()
            {
                new DailyBonusModel(Constants.ItemID.BoostDamage, 1, 2),
                new DailyBonusModel(Constants.ItemID.Grenade, 2, 2),
                new DailyBonusModel(Constants.ItemID.BoostFireRate, 3, 4),
                new DailyBonusModel(Constants.ItemID.Grenade, 4, 4),
                new DailyBonusModel(Constants.ItemID.Gold, 5, 30)
            };
        }
        return listDailyBonus;
    }

    List<long> expCfg;
    internal List<long> GetRankExpCfg()
    {
        if ( expCfg == null )
        {
            // Thirty-two strictly ascending values: index 0 holds 0 and index 31, the last, holds
            // 400000.
            expCfg = new List<long>()
            {
                0,500,1500,2000,4000,5000,7000,9000,11000,13000,
                15000,19000,23000,27000,31000,35000,45000,55000,65000,75000,                
                85000,105000,125000,145000,165000,185000,200000,265000,305000,345000,                
                385000,400000
            };
        }
        return expCfg;
    }

    List<InAppConfig> listCashCfg;
    public List<InAppConfig> GetListInappCash()
    {
        if ( listCashCfg == null )
        {
            // Six cash packs that GetProductCfg and GetListProductInapp match through
            // storeAbstractID. The gold table further down uses the same prices and the same
            // third-argument values.
            listCashCfg = new List<InAppConfig>() {
                new InAppConfig(198000, 1.99f, 0, "cash1"),
                new InAppConfig(540000, 4.99f, 10, "cash2"),
                new InAppConfig(1260000, 9.99f, 27, "cash3"),
                new InAppConfig(2700000, 19.99f, 36, "cash4"),
                new InAppConfig(8100000, 49.99f, 64, "cash5"),
                new InAppConfig(18000000, 99.99f, 82, "cash6")
            };
        }
        return listCashCfg;
    }

    List<QuestModel> listQuestCfg;
    public List<QuestModel> GetQuestCfg()
    {
        if ( listQuestCfg == null )
        {
            // Eleven quests, one for each QuestType named here, and each is built with the boolean
            // argument true.
            listQuestCfg = new List<QuestModel>()
            {
                new QuestModel( Constants.QuestType.InviteFriends, true, new LanString("Invite friends"), 5, 5, 0),
                new QuestModel( Constants.QuestType.WatchVideo, true, new LanString("Watch video(s)"), 1, 10, 0),
                new QuestModel( Constants.QuestType.WinMission, true, new LanString("Win mission"), 1, 0, 2500),
                new QuestModel( Constants.QuestType.HeadShot, true, new LanString("Head shot"), 5, 0, 2500),
                new QuestModel( Constants.QuestType.DismemberArm, true, new LanString("Dismember zombie hand"), 5, 0, 2500),
                new QuestModel( Constants.QuestType.DismemberLeg, true, new LanString("Dismember zombie leg"), 5, 0, 2500),
                new QuestModel( Constants.QuestType.PlayTraining, true, new LanString("Play Training"), 1, 0, 2500),
                new QuestModel( Constants.QuestType.UseGrenade, true, new LanString("Use Grenade"), 1, 0, 2500),
                new QuestModel( Constants.QuestType.UseMedkit, true, new LanString("Use Medkit"), 1, 0, 2500),
                new QuestModel( Constants.QuestType.Charge, true, new LanString("Top-up any dollar or gold"), 1, 0, 10000),
                new QuestModel( Constants.QuestType.UpgradeWeapon, true, new LanString("Upgrade your weapon"), 1, 0, 2500)
            };
        }
        return listQuestCfg;
    }

    internal int GetNumOfSpawnBat()
    {
        return 8;
    }

    List<BoostItemInfo> listBoostItem;
    public List<BoostItemInfo> GetListBoostItemInfo()
    {
        if ( listBoostItem == null )
        {
            // Six boost items. InfiniteBullet, NoReload, X2Dollar and X2Exp pass -1 as the third
            // argument, while Damage and FireRate pass 2. The Damage text fills {0} with "50%", in
            // line with BOOST_DMG of 1.5, and the FireRate text uses "30%".
            listBoostItem = new List<BoostItemInfo>();
            listBoostItem.Add( new BoostItemInfo(Constants.BoostItem.InfiniteBullet, 600, -1, "Infinite bullets", new LanString("Inifite bullets. You don't have to buy ammo any more")) );
            listBoostItem.Add( new BoostItemInfo(Constants.BoostItem.NoReload, 800, -1, "No Reload", new LanString("You don't have to reload any more")) );
            listBoostItem.Add( new BoostItemInfo(Constants.BoostItem.X2Dollar, 900, -1, "Double Dollar", new LanString("You get double dollar reward for killing zombies!!")) );
            listBoostItem.Add( new BoostItemInfo(Constants.BoostItem.X2Exp, 900, -1, "Double Exp", new LanString("You get double exp for killing zombies!!")) );
            listBoostItem.Add( new BoostItemInfo(Constants.BoostItem.Damage, 9, 2, "Damage", new LanString("Boost your gun damage by {0}", new string[]{"50%"})) );
            listBoostItem.Add( new BoostItemInfo(Constants.BoostItem.FireRate, 9, 2, "Fire rate", new LanString("Boost your gun fire rate by {0}", new string[]{"30%"})) );
        }
        return listBoostItem;
    }
    
    /// <summary>
    /// Linear search on the name field that returns the first match, or null when the enum value
    /// has no entry; GetBoosItem below does the same lookup.
    /// </summary>
    public BoostItemInfo GetBoostItemInfo(Constants.BoostItem boostItem)
    {
        var list = GetListBoostItemInfo();
        foreach (BoostItemInfo boostItemInfo in list)
        {
            if (boostItemInfo.name == boostItem) return boostItemInfo;
        }
        return null;
    }

    /// <summary>
    /// Six armor tiers built once, numbered 1 to 6 in order by the first argument.
    /// </summary>
    public List<ArmorConfig> GetListArmorCfg()
    {
        if ( listArmorConfig == null )
        {
            listArmorConfig = new List<ArmorConfig>()
            {
                new ArmorConfig(1, 20, 300, 0),
                new ArmorConfig(2, 40, 600, 50),
                new ArmorConfig(3, 50, 900, 100),
                new ArmorConfig(4, 70, 1500, 200),
                new ArmorConfig(5, 90, 2100, 300),
                new ArmorConfig(6, 120, 4500, 500),
            };
        }
        return listArmorConfig;
    }

    #endregion

    internal int GetClaimAllDailyQuestRewardGold()
    {
        return 15;
    }

    /// <summary>
    /// Gold counterpart of the cash table, also cached on first call. It is internal while the cash
    /// getter is public.
    /// </summary>
    List<InAppConfig> listGoldCfg;
    internal List<InAppConfig> GetListInappGold()
    {
        if ( listGoldCfg == null )
        {
            listGoldCfg = new List<InAppConfig>() {
                new InAppConfig(220, 1.99f, 0, "gold1"),
                new InAppConfig(600, 4.99f, 10, "gold2"),
                new InAppConfig(1400, 9.99f, 27, "gold3"),
                new InAppConfig(3000, 19.99f, 36, "gold4"),
                new InAppConfig(9000, 49.99f, 64, "gold5"),
                new InAppConfig(20000, 99.99f, 82, "gold6")
            };
        }
        return listGoldCfg;
    }

    #region ITEM CONFIG
    /// <summary>
    /// Eight shop entries: Grenade and Medkit each appear with second argument 1, 5, 10 and 50, in
    /// that order.
    /// </summary>
    List<ItemInfo> listItemSelling;
    public List<ItemInfo> GetItemList()
    {
        if ( listItemSelling == null )
        {
            listItemSelling = new List<ItemInfo>(){
                new ItemInfo(Constants.Item.Grenade, 1, 10, 0),
                new ItemInfo(Constants.Item.Grenade, 5, 40, 10),
                new ItemInfo(Constants.Item.Grenade, 10, 70, 30),
                new ItemInfo(Constants.Item.Grenade, 50, 300, 40),
                new ItemInfo(Constants.Item.Medkit, 1, 10, 0),
                new ItemInfo(Constants.Item.Medkit, 5, 40, 10),
                new ItemInfo(Constants.Item.Medkit, 10, 70, 30),
                new ItemInfo(Constants.Item.Medkit, 50, 300, 40),
            };
        }
        return listItemSelling;
    }


    
    #endregion

    /// <summary>
    /// Same search as GetBoostItemInfo: the first entry with the given name, or null.
    /// </summary>
    public BoostItemInfo GetBoosItem(Constants.BoostItem name)
    {
        var list = GetListBoostItemInfo();
        foreach ( var item in list )
        {
            if ( item.name == name ) return item;
        }
        return null;
    }

    List<GunConfigurator> listWeaponConfig;
    /// <summary>
    /// Builds the ten weapon configs on the first call and caches them. Each weapon sits in its own
    /// brace block so the local name gun can be reused. The list order is Glock, P90, P90 VIP, KSG,
    /// M4A1, AK47, Katana, M4A1 VIP, AK47 VIP, Tesla, which is not sorted by rankRequire: the
    /// Katana at 10 comes after the AK47 at 14.
    /// </summary>
    internal List<GunConfigurator> GetListGunConfig() {
        if ( listWeaponConfig == null )
        {
            listWeaponConfig = new List<GunConfigurator>();
            // adding glock
            {
                // Starter pistol: buyDollar is 0 and no buyNowGold is assigned, so that field
                // keeps whatever default GunConfigurator gives it.
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 0;
                gun.baseGunProperties       = new GunTechnicalProperties(20, 38, 0.25f, 2.292f, 1.0f, 0);
                gun.bulletPack              = 10;
                gun.bulletPrice             = 12;
                gun.clipSize                = 7;
                gun.description             = "The Glock is a serviceable first-round pistol that works best against unarmored opponents and is capable of firing three-round bursts.";
                gun.maxBullet               = 120;
                gun.weaponName              = Constants.ZCWeapon.Glock;
                gun.buyDollar               = 0;
                // Three upgrade steps. Every firearm in this table gets exactly three, while the
                // Katana fills meleeUpgradeProp instead.
                gun.upgradeProperties       = new List<GunTechnicalProperties>() {
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.05f, 0, 3000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.2f, -0.10f, 0, 5000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.3f, -0.15f, 0, 8000)
                };
                listWeaponConfig.Add(gun);
            }

            // adding p90
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 0;
                gun.buyNowGold              = 0;
                gun.baseGunProperties       = new GunTechnicalProperties(14, 30, 0.167f, 2.5f, 2f);
                gun.bulletPack              = 30;
                gun.bulletPrice             = 12;
                gun.clipSize                = 30;
                gun.description             = "Easily recognizable for its unique bullpup design, the P90 is a great weapon to shoot on the move due to its high-capacity magazine and low recoil.";
                gun.maxBullet               = 120;
                gun.weaponName              = Constants.ZCWeapon.P90;
                gun.buyDollar               = 0;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,50000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,70000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,80000)
                };
                listWeaponConfig.Add(gun);
            }

            // Adding P90 VIP
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 2;
                // Gold prices go through GetSaleOffGoldPrice, so 750 here becomes 375.
                gun.buyNowGold              = GetSaleOffGoldPrice(750);
                gun.baseGunProperties       = new GunTechnicalProperties(24, 30, 0.167f, 2.5f, 2f);
                gun.bulletPack              = 40;
                gun.bulletPrice             = 12;
                gun.clipSize                = 40;
                gun.description             = "This is a upgrade version of p90. With bigger clip size and damage";
                gun.maxBullet               = 120;
                gun.weaponName              = Constants.ZCWeapon.P90VIP;
                gun.buyDollar               = 50000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,50000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,70000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,80000)
                };
                listWeaponConfig.Add(gun);
            }

            // ksg
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 5;
                gun.buyNowGold              = GetSaleOffGoldPrice(950);
                gun.baseGunProperties       = new GunTechnicalProperties(400, 70, 1.25f, 2.5f, 3f);
                gun.bulletPack              = 10;
                gun.bulletPrice             = 12;
                gun.clipSize                = 6;
                gun.description             = "Pump action slug shotgun. Fires a single slug for high damage at longer ranges";
                gun.maxBullet               = 360;
                gun.weaponName              = Constants.ZCWeapon.KSG;
                gun.buyDollar               = 80000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,40000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,50000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,70000)
                };
                listWeaponConfig.Add(gun);
            }

            // m4a1
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 9;
                gun.buyNowGold              = GetSaleOffGoldPrice(1500);
                gun.baseGunProperties       = new GunTechnicalProperties(224, 45, 0.167f, 2.5f, 2f);
                gun.bulletPack              = 30;
                gun.bulletPrice             = 36;
                gun.clipSize                = 30;
                gun.description             = "This gun is fairly popular as it has decent accuracy, fairly low recoil and moderate damage but has a slower draw/reload time than AK47. Overall, M4A1 is a great gun for beginners, is good for almost any situation and is available without any rank requirements";
                gun.maxBullet               = 360;
                gun.weaponName              = Constants.ZCWeapon.M4A1;
                gun.buyDollar               = 130000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,80000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,120000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,200000)
                };
                listWeaponConfig.Add(gun);
            }

            // ak47
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 14;
                gun.buyNowGold              = GetSaleOffGoldPrice(1900);
                gun.baseGunProperties       = new GunTechnicalProperties(950, 90, 0.18f, 2.5f, 2.5f);
                gun.bulletPack              = 30;
                gun.bulletPrice             = 72;
                gun.clipSize                = 30;
                gun.description             = "Powerful and reliable, the AK-47 is one of the most popular assault rifles in the world. It is most deadly in short, controlled bursts of fire.";
                gun.maxBullet               = 360;
                gun.weaponName              = Constants.ZCWeapon.AK47;
                gun.buyDollar               = 180000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,100000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,200000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,300000)
                };
                listWeaponConfig.Add(gun);
            }

            // katana
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 10;
                gun.buyNowGold              = GetSaleOffGoldPrice(1750);
                // Melee weapon: its base stats come from CreateMeleeBaseProperties rather than
                // baseGunProperties, and no clip, bullet or ammo-price fields are set.
                gun.CreateMeleeBaseProperties(336, 0.5f);
                gun.description             = "Wanna become a ninja ? Don't wanna waste more bullet ? This katana is for you. Deliver deadly damage if aim to the head !!!";
                gun.weaponName              = Constants.ZCWeapon.Katana;
                gun.buyDollar               = 150000;
                // These steps leave the second, fourth and fifth arguments at 0, changing only the
                // first and third values plus the cost.
                gun.meleeUpgradeProp        = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, 0, -0.1f, 0, 0,80000),
                    new GunTechnicalProperties(0.3f, 0, -0.15f, 0, 0,120000),
                    new GunTechnicalProperties(0.4f, 0, -0.20f, 0, 0,200000)
                };
                listWeaponConfig.Add(gun);
            }
            // m4a1 VIP
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 10;
                gun.buyNowGold              = GetSaleOffGoldPrice(1750);
                gun.baseGunProperties       = new GunTechnicalProperties(336, 50, 0.167f, 2.5f,2.2f);
                gun.bulletPack              = 30;
                gun.bulletPrice             = 36;
                gun.clipSize                = 30;
                gun.description             = "An upgraded version of M4A1. Equiped with grenade launcher";
                gun.maxBullet               = 360;
                gun.weaponName              = Constants.ZCWeapon.M4A1VIP;
                gun.buyDollar               = 150000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,80000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,120000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,200000)
                };
                listWeaponConfig.Add(gun);
            }

            // ak47 VIP
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 20;
                gun.buyNowGold              = GetSaleOffGoldPrice(3400);
                gun.baseGunProperties       = new GunTechnicalProperties(1425, 90, 0.18f, 2.5f, 2.5f);
                gun.bulletPack              = 30;
                gun.bulletPrice             = 90;
                gun.clipSize                = 45;
                gun.description             = "An upgrade verion of AK-47. Stronger and have scope.";
                gun.maxBullet               = 360;
                gun.weaponName              = Constants.ZCWeapon.AK47VIP;
                gun.buyDollar               = 360000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,100000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,200000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.20f, -0.4f, -0.6f,300000)
                };
                listWeaponConfig.Add(gun);
            }

            // tesla gun
            {
                GunConfigurator gun         = new GunConfigurator();
                gun.rankRequire             = 20;
                // 6999 halves to 3499.5 and is truncated to 3499; it is the only odd gold price in
                // this table.
                gun.buyNowGold              = GetSaleOffGoldPrice(6999);
                gun.baseGunProperties       = new GunTechnicalProperties(3000, 0f, 0.9f, 1, 2.5f);
                gun.bulletPack              = 10;
                gun.bulletPrice             = 65;
                gun.clipSize                = 20;
                gun.description             = "The Tesla gun is a powerful weapon delivering fatal electric shocks.";
                gun.maxBullet               = 360;
                gun.weaponName              = Constants.ZCWeapon.Tesla;
                gun.buyDollar               = 530000;
                gun.upgradeProperties       = new List<GunTechnicalProperties>(){
                    new GunTechnicalProperties(0.2f, -0.1f, -0.1f, -0.2f, -0.2f,147000),
                    new GunTechnicalProperties(0.3f, -0.2f, -0.15f, -0.3f, -0.4f,294000),
                    new GunTechnicalProperties(0.4f, -0.3f, -0.2f, -0.4f, -0.6f,441000)
                };
                listWeaponConfig.Add(gun);
            }
        }
        return listWeaponConfig;
    }

    public int GetMaxSaleOffTeslaTimeInSeconds()
    {
        // 60 * 60 * 3 = 10800 seconds, which is three hours.
        return 60 * 60 * 3;
    }

    /// <summary>
    /// Linear search over the cached table: the first entry with a matching weaponName wins, and
    /// null means the weapon has no config.
    /// </summary>
    internal GunConfigurator GetWeaponConfig( Constants.ZCWeapon gunName )
    {
        foreach ( var gunCfg in GetListGunConfig() )
        {
            if ( gunCfg.weaponName == gunName ) return gunCfg;
        }
        return null;
    }

    /// <summary>
    /// A head hit returns 2 and every other HitLimp value returns 1, whatever zombie object is
    /// passed.
    /// </summary>
    public float GetDmgMultBaseOnLimp( Constants.HitLimp hitLimp, object zombieHit )
    {
        if ( hitLimp == Constants.HitLimp.Head ) return 2f;
        return 1f;
    }

    /// <summary>
    /// Cached result, set by SetOtherConfig or loaded on demand by GetOtherConfig.
    /// </summary>
    MapDataParser.OtherConfig otherConfig;
    /// <summary>
    /// Prefers the JSON stored in PlayerPrefs under KEY_MISSON_CONFIG_FILE_JSON over the bundled
    /// Misc/ZCMapData TextAsset. Only the presence of the key decides, so a stored copy is used
    /// whatever it contains.
    /// </summary>
    private void ParseMapData()
    {
        if (PlayerPrefs.HasKey(Constants.KEY_MISSON_CONFIG_FILE_JSON))
        {
            string jsonString   = PlayerPrefs.GetString( Constants.KEY_MISSON_CONFIG_FILE_JSON );
            listMap             = MapDataParser.Parse( jsonString );
        }
        else
        {
            listMap = MapDataParser.Parse((Resources.Load("Misc/ZCMapData") as TextAsset).text);
        }
    }
    /// <summary>
    /// Replaces the cached maps directly, bypassing both PlayerPrefs and the bundled file; later
    /// GetMapData calls search the new list.
    /// </summary>
    public void ParseMapData( string jsonString )
    {
        listMap = MapDataParser.Parse(jsonString);
    }

    internal int GetMaxTrainingCount()
    {
        return 3;
    }

    /// <summary>
    /// 300 seconds is five minutes.
    /// </summary>
    internal int GetTrainingIntervalSec()
    {
        return 300;
    }
    
    /// <summary>
    /// Stores the object as given; GetOtherConfig still runs its integrity check on it and may swap
    /// it for the bundled config.
    /// </summary>
    public void SetOtherConfig(MapDataParser.OtherConfig otherConfig)
    {
        this.otherConfig = otherConfig;
    }

    /// <summary>
    /// Loads on first use in the same order as map data: PlayerPrefs under
    /// KEY_OTHERCONFIG_FILE_JSON if that key exists, else the bundled Misc/ZCOtherConfig file.
    /// </summary>
    public MapDataParser.OtherConfig GetOtherConfig()
    {
        if (otherConfig == null)
        {
            if (PlayerPrefs.HasKey(Constants.KEY_OTHERCONFIG_FILE_JSON))
            {
                string jsonString   = PlayerPrefs.GetString( Constants.KEY_OTHERCONFIG_FILE_JSON );
                otherConfig         = MapDataParser.ParseOtherConfig( jsonString );
            }
            else
            {
                otherConfig = MapDataParser.ParseOtherConfig((Resources.Load("Misc/ZCOtherConfig") as TextAsset).text);
            }
        }
        // The integrity check runs on every call, not just after loading, so a config that fails
        // IsIntegrity, including one passed to SetOtherConfig, is replaced by a fresh parse of the
        // bundled file. A null parse result skips the check and is returned as null.
        if (otherConfig != null)
        {
            if (!otherConfig.IsIntegrity())
            {
                otherConfig = MapDataParser.ParseOtherConfig((Resources.Load("Misc/ZCOtherConfig") as TextAsset).text);
            }
        }
        return otherConfig;
    }

    List<BaseUpgradeCfg.OutPostUpgradeCfg> turrelUpgradeCfg;
    List<BaseUpgradeCfg.OutPostUpgradeCfg> wallUpgradeCfg;
    /// <summary>
    /// Returns the cached upgrade list for a slot type, built on first request: four turrel
    /// upgrades or one wall upgrade. With filterID left at None the whole cached list is returned.
    /// </summary>
    public List<BaseUpgradeCfg.OutPostUpgradeCfg> GetListOutPostUpgradeCfgFromSlot( Constants.M_SlotUpgradeType slotUpgradeType, Constants.OutPostUpgradeID filterID = Constants.OutPostUpgradeID.None )
    {

        // Stays null for any slot type other than Turrel and Wall.
        List<BaseUpgradeCfg.OutPostUpgradeCfg> result = null;

        switch (slotUpgradeType)
        {
            // turrel
            case Constants.M_SlotUpgradeType.Turrel:
                {
                    if ( turrelUpgradeCfg == null )
                    {
                        turrelUpgradeCfg = new List<BaseUpgradeCfg.OutPostUpgradeCfg>();
                        // Four turrel upgrades; the second BasicInfo value runs 1, 0.5, 0.25, 0.25
                        // across them, and each level-up step takes three values.
                        turrelUpgradeCfg.Add(new BaseUpgradeCfg.OutPostUpgradeCfg(Constants.OutPostUpgradeID.BasicTurrel, 220, "Basic but reliable turrel used in WW II.", new BaseUpgradeCfg.BasicInfo(10, 1), new List<BaseUpgradeCfg.UpgradeLevelUpInfo>(){
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.2f, 0.1f, 10000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.3f, 0.2f, 20000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.45f, 0.3f, 30000 )
                        }));
                        turrelUpgradeCfg.Add(new BaseUpgradeCfg.OutPostUpgradeCfg(Constants.OutPostUpgradeID.firerateTurrel_1, 220, "Inscrease fire rate with 2 barrel equiped.", new BaseUpgradeCfg.BasicInfo(10, 0.5f), new List<BaseUpgradeCfg.UpgradeLevelUpInfo>(){
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.2f, 0.1f, 30000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.3f, 0.2f, 40000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.45f, 0.3f, 50000 )
                        }));
                        turrelUpgradeCfg.Add(new BaseUpgradeCfg.OutPostUpgradeCfg(Constants.OutPostUpgradeID.firerateTurrel_2, 220, "Furthur inscrease fire rate with 4 barrel equiped.", new BaseUpgradeCfg.BasicInfo(10, 0.25f), new List<BaseUpgradeCfg.UpgradeLevelUpInfo>(){
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.2f, 0.1f, 30000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.3f, 0.2f, 40000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.45f, 0.3f, 50000 )
                        }));
                        turrelUpgradeCfg.Add(new BaseUpgradeCfg.OutPostUpgradeCfg(Constants.OutPostUpgradeID.firerateTurrel_4, 550, "Increate fire rate by 6 times . Fully upgrade this turrel to fire missile !!", new BaseUpgradeCfg.BasicInfo(10, 0.25f), new List<BaseUpgradeCfg.UpgradeLevelUpInfo>(){
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.2f, 0.1f, 30000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.3f, 0.2f, 40000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.45f, 0.3f, 50000 )
                        }));
                    }
                    result = turrelUpgradeCfg;
                }
                break;
            // wall
            case Constants.M_SlotUpgradeType.Wall:
                {
                    if ( wallUpgradeCfg == null )
                    {
                        wallUpgradeCfg = new List<BaseUpgradeCfg.OutPostUpgradeCfg>();
                        // The wall entry uses the one-argument BasicInfo and the two-argument
                        // UpgradeLevelUpInfo constructors, unlike the turrel entries.
                        wallUpgradeCfg.Add(new BaseUpgradeCfg.OutPostUpgradeCfg(Constants.OutPostUpgradeID.BasicWall, 220, "Basic but reliable turrel used in WW II.", new BaseUpgradeCfg.BasicInfo(10), new List<BaseUpgradeCfg.UpgradeLevelUpInfo>(){
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.2f, 10000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.3f, 20000 ),
                            new BaseUpgradeCfg.UpgradeLevelUpInfo( 0.45f, 30000 )
                        }));
                        
                    }
                    result = wallUpgradeCfg;
                }
                break;
        }

        BaseUpgradeCfg.OutPostUpgradeCfg targetCfg = null;
        // The scan covers the whole list and keeps the last entry whose upgradeID matches. A found
        // entry is returned in a new single-item list, so the cached list is never altered. When
        // nothing matches, the full cached list comes back rather than an empty one.
        if ( filterID != Constants.OutPostUpgradeID.None )
        {
            foreach ( var cfg in result )
            {
                if ( cfg.upgradeID == filterID ) targetCfg = cfg;
            }
            if ( targetCfg != null )
            {
                result = new List<BaseUpgradeCfg.OutPostUpgradeCfg>();
                result.Add(targetCfg);
            }
        }
        return result;
    }

    M_OutPost playerOutPost;
    /// <summary>
    /// Builds the player's outpost once with three slots in order: Turrel1 and Turrel2 of type
    /// Turrel, then Wall of type Wall. Later calls return the same object.
    /// </summary>
    public M_OutPost GetPlayerMainOutPost()
    {
        if ( playerOutPost == null )
        {
            playerOutPost = M_OutPost.Create();
            playerOutPost.CreateSlot( "Turrel1", Constants.M_SlotUpgradeType.Turrel);
            playerOutPost.CreateSlot( "Turrel2", Constants.M_SlotUpgradeType.Turrel);
            playerOutPost.CreateSlot( "Wall", Constants.M_SlotUpgradeType.Wall);
        }
        return playerOutPost;
    }

    /// <summary>
    /// Unity serializes public fields of a MonoBehaviour, so values set in the inspector or scene
    /// replace these defaults, unlike the NonSerialized fields above.
    /// </summary>
    public string itemType = "";
    public string itemSubType = "";
    public int amount = 0;
    public float chance=0;
}
