// M8-M25: the shop, store, reward and social screens, played from the world map; results read from the screen and the save.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class ShopTests
{
	// a profile made by a first start, then changed as a saved game could be
	static HostRun Profile(Action<JObject> change)
	{
		// Unlike Played in MenuTests, only the inner save is changed; the other prefs stay as the
		// first run wrote them.
		HostRun h = new HostRun();
		h.Run("wait 1;quit");
		h.ChangeSave(change);
		return h;
	}

	/// <summary>
	/// Joins n copies with ";" and no trailing separator, so callers supply the ";" on either side,
	/// as in ";tap btnBack".
	/// </summary>
	static string Times(string cmd, int n) { return string.Join(";", Enumerable.Repeat(cmd, n)); }

	/// <summary>
	/// Returns null when the gun is not owned. It throws if two entries share the name.
	/// </summary>
	static GunSave Gun(PlayerSaveDataVersion12 s, string name) { return s.GetListPlayerGuns().SingleOrDefault(g => g.name.ToString() == name); }

	/// <summary>
	/// Unix seconds in UTC, used as training milestone times.
	/// </summary>
	static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	[Fact]
	public void WeaponShopShowsAGunTurnsItsModelAndPreviewsIt()
	{
		using (HostRun h = new HostRun())
		{
			string o = h.Run("wait 1;tap btnWeaponShop;wait 1;tap Gun M4A1;show ViewingWeapon;drag GunRotationInput 90 0;show ViewingWeapon;tap btnPreview;wait 1;screen;tap btnCancel;wait 1;screen;quit");
			// a drag of 90 turns the model a quarter turn about its upright axis: the two facings are at right angles
			float[] before = OtherModesTests.Shown(o, "Canvas/WeaponShopScene/ViewingWeapon"), after = OtherModesTests.Shown(o, "Canvas/WeaponShopScene/ViewingWeapon", 1);
			// The sum is the dot product of the two (element 3, element 5) pairs. A value near 0
			// means they are at right angles; for example (1,0) and (0,1) give 0.
			Assert.InRange(before[3] * after[3] + before[5] * after[5], -0.15f, 0.15f);
			Assert.Contains("WeaponShopScene/GunName: M4A1", o);
			Assert.Contains("WeaponShopScene/GunAmmo: 30/360", o);
			Assert.Contains("btnEquip/Lock/TextRank: 9", o);
			Assert.Contains("DialogGunPreviewer(Clone)/btnCancel", o);
			Assert.DoesNotContain("Exception", o);
		}
	}

	[Fact]
	public void GunsAreBoughtWithDollarsAtTheirRankOrWithGoldBelowItAndAShortfallLeadsToTheStore()
	{
		// At exp 500 the M4A1 purchase with the starting 300 gold falls short, and Yes opens the
		// store on the gold tab.
		using (HostRun h = Profile(s => s["exp"] = 500))
		{
			string o = h.Run("wait 1;tap btnWeaponShop;wait 1;tap Gun M4A1;tap btnUpgrade;wait 0.5;screen;tap btnYes;wait 1;screen;key T;" + Times("key A", 10)
				+ ";tap btnBack;wait 1;tap Gun P90 VIP;tap btnEquip;tap Gun M4A1;tap btnUpgrade;wait 1;quit");
			Assert.Contains("Insufficient gold. Do you want to charge now ?", o);
			Assert.Contains("StoreScene/Tabs/tabGold [toggle on]", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			Assert.NotNull(Gun(save, "P90VIP"));
			Assert.NotNull(Gun(save, "M4A1"));
			Assert.Equal(1000, save.GetOrSetDollar());
			// Gold ends at the starting 300, plus 10000 from the ten key A presses, less 750.
			// Dollars stay at the starting 1000, so neither gun was paid in dollars.
			Assert.Equal(300 + 10000 - 750, save.GetOrSetGold());
		}
	}

	[Fact]
	public void UpgradingAGunAddsAStarAndAmmoIsBoughtWithDollars()
	{
		using (HostRun h = new HostRun())
		{
			// Key T then key A give 6000 dollars. The Glock upgrade costs 3000 and the ammo 12,
			// adding 10 bullets to the 30.
			string o = h.Run("wait 1;key T;key A;tap btnWeaponShop;wait 1;tap btnUpgrade;tap btnBuyAmmo;wait 1;screen;quit");
			Assert.Contains("WeaponShopScene/StarNum: x 1", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			Assert.Equal(1, Gun(save, "Glock").currentStarIdx);
			Assert.Equal(30 + 10, Gun(save, "Glock").currentBullet);
			Assert.Equal(6000 - 3000 - 12, save.GetOrSetDollar());
		}
	}

	[Fact]
	public void AnOwnedGunIsEquippedIntoSlotOneAndTheLoadoutShowsIt()
	{
		using (HostRun h = new HostRun())
		{
			// M4A1 is bought, then put into slot 1 through the equip dialog. The Glock must end
			// unequipped.
			string o = h.Run("wait 1;key T;key A;tap btnWeaponShop;wait 1;tap Gun M4A1;tap btnUpgrade;tap btnEquip;wait 0.5;tap Canvas/DialogLayer/DialogEquipWeapon(Clone)/Slot1/btnChange;tap btnOK;wait 1;screen;tap btnBack;wait 1;tap btnQuickPlay;wait 1;screen;quit");
			Assert.Contains("Gun M4A1/RedRibbon: Equipped", o);
			Assert.Contains("InventoryScene/Slot1/Name: M4A1", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			Assert.Equal(1, Gun(save, "M4A1").equipSlot);
			Assert.True(Gun(save, "M4A1").equipped);
			Assert.False(Gun(save, "Glock").equipped);
			// with the Glock alone in the save, a bought gun fills the empty slot 2
			h.ChangeSave(z => z["listOwnedGun"] = JArray.Parse("[{'name':3,'equipped':true,'equipSlot':1,'currentBullet':30}]"));
			// The single-gun save leaves slot 2 free. Choosing Slot2 must show the M4A1 there in
			// the loadout without an exception.
			o = h.Run("wait 1;key T;key A;tap btnWeaponShop;wait 1;tap Gun M4A1;tap btnUpgrade;tap btnEquip;wait 0.5;tap Canvas/DialogLayer/DialogEquipWeapon(Clone)/Slot2/btnChange;tap btnOK;wait 1;tap btnBack;wait 1;tap btnQuickPlay;wait 1;screen;quit");
			Assert.DoesNotContain("Exception", o);
			Assert.Contains("InventoryScene/Slot2/Name: M4A1", o);
		}
	}

	[Fact]
	public void TheStoreSellsBoostsAndMedkitsForGoldAndAnOwnedBoostTakesNoGold()
	{
		using (HostRun h = new HostRun())
		{
			// The first boost is bought twice. Gold goes from 1300 to 660: 600 for the boost once,
			// 40 for the medkit.
			string o = h.Run("wait 1;key T;key A;tap btnStore;wait 1;tap tabBoost;tap Canvas/StoreScene/BoostContent/BoostContainer/Boost0/btnBuy;tap btnYes;wait 0.5;tap Canvas/StoreScene/BoostContent/BoostContainer/Boost0/btnBuy;tap btnYes;wait 0.5;"
				+ "tap tabItem;tap Canvas/StoreScene/Item/ItemContainer/Item5;tap btnYes;wait 1;screen;quit");
			Assert.Contains("StoreScene/Item/MedKitAmount: x 5", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			Assert.True(save.infiniteBullet);
			Assert.Equal(1300 - 600 - 40, save.GetOrSetGold());
		}
	}

	[Fact]
	public void AGoldPackIsRefusedByBillingWithTheErrorDialogAndAddsNothing()
	{
		using (HostRun h = new HostRun())
		{
			// Gold pack 2 shows an amount of 1,400. The purchase is refused and gold stays at the
			// starting 300.
			string o = h.Run("wait 1;tap btnStore;wait 1;tap Canvas/StoreScene/Gold/GoldContainer/2;wait 1;screen;quit");
			Assert.Contains("GoldContainer/2/Amount: 1,400", o);
			Assert.Contains("DialogOK(Clone)/Desc: An Error occurred during processing. Please try again.", o);
			Assert.Equal(300, DataTests.Save(h).GetOrSetGold());
		}
	}

	[Fact]
	public void AMoneyCouponIsChosenForTheNextPackAndKeptWhenThePackIsRefused()
	{
		// First throws if the default save has no CouponMoney20 entry, so that entry must already
		// exist.
		using (HostRun h = Profile(s => s["listPlayerItem"].First(i => (int)i["itemID"] == (int)Constants.ItemID.CouponMoney20)["amount"] = 1))
		{
			string o = h.Run("wait 1;tap btnCoupon;wait 1;screen;tap btnUseNow;wait 1;tap Canvas/StoreScene/Gold/GoldContainer/0;wait 1;screen;quit");
			Assert.Contains("store./Bonus: +20%", o);
			Assert.Contains("StoreScene/Tabs/tabGold [toggle on]", o);
			Assert.Contains("An Error occurred", o);
			// The refused pack leaves the chosen coupon's amount at 1.
			Assert.Equal(1, DataTests.Save(h).GetListPlayerItems().Single(i => i.itemID == Constants.ItemID.CouponMoney20).amount);
		}
	}

	[Fact]
	public void APaidPackAddsItsAmountWithTheCouponBonusAndUsesTheCouponUp()
	{
		// The one test that plays the game inside this process: only a test's own call may switch billing to paid.
		using (HostRun h = Profile(s => { s["listPlayerItem"].First(i => (int)i["itemID"] == (int)Constants.ItemID.CouponMoney10)["amount"] = 1; s["listPlayerItem"].First(i => (int)i["itemID"] == (int)Constants.ItemID.CouponMoney20)["amount"] = 1; }))
		{
			// The flag is static in the test process, so the host processes never see it. The game
			// therefore runs in-process here, and the finally block resets the flag even when a
			// command throws.
			UnityEngine.Purchasing.PurchasingStandIn.StandInPaid = true;
			try
			{
				// No output is captured on this path, so only the save is checked afterwards.
				Program.Boot(h.DataDir, "Menu");
				foreach (string command in "wait 1;tap btnCoupon;wait 1;tap Canvas/CouponScene/Content/You get additional 20% more when buying gold or cash in the store./btnUseNow;wait 1;tap Canvas/StoreScene/Gold/GoldContainer/0;wait 2;quit".Split(';')) Program.Execute(command);
			}
			finally { UnityEngine.Purchasing.PurchasingStandIn.StandInPaid = false; }
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			// Pack 0 gives 220 gold, and the 20% coupon adds 220 / 5 = 44. That totals 300 + 220 +
			// 44 = 564.
			Assert.Equal(300 + 220 + 220 / 5, save.GetOrSetGold());
			Assert.Equal(0, save.GetListPlayerItems().Single(i => i.itemID == Constants.ItemID.CouponMoney20).amount);
		}
	}

	[Fact]
	public void ZombieMassacreListsFinishedMissionsAtAFifthOfTheRewardsThreeTimesADay()
	{
		// lastRedoMissionDay is today and mission 1 is marked done 3 times, so its Go button must
		// be disabled. Replaying mission 2 must record doTime 1.
		using (HostRun h = Profile(s => { s["listFinishedMissionsIdx"] = new JArray(0, 1); s["lastRedoMissionDay"] = DateTime.Now.DayOfYear;
			s["listMissionRedoData"] = new JArray(new JObject { ["missionNum"] = 1, ["doTime"] = 3 }); }))
		{
			string o = h.Run("wait 1;tap Canvas/WorldMapScene/P_Massacre/LevelChoose(Clone);wait 1;screen;tap Canvas/ZombieMassacreScene/MissionItemContainer/Mission : 2/btnGo;wait 1;screen;tap btnAccept;wait 1;tap btnFight;wait 3;quit");
			Assert.Contains("Mission : 1/PriceDollar/Amount: 100", o);
			Assert.Contains("Mission : 1/btnGo [button, not interactable]", o);
			Assert.Contains("MissionInfoScene/", o);
			Assert.Equal(1, DataTests.Save(h).listMissionRedoData.Single(r => r.missionNum == 2).doTime);
		}
	}

	[Fact]
	public void AfterAWinThreeFreeChestsACouponThreeForGoldTheVideoFindsNoAdServerThenTheMap()
	{
		// Armor HP 9999 and two guns (numbers 5 and 3) with 500 bullets each are set for the
		// fight.
		using (HostRun h = Profile(s => { s["armorRemainHP"] = 9999; s["listOwnedGun"] = new JArray(new JObject { ["name"] = 5, ["equipped"] = true, ["equipSlot"] = 1, ["currentBullet"] = 500 },
			new JObject { ["name"] = 3, ["equipped"] = true, ["equipSlot"] = 2, ["currentBullet"] = 500 }); }))
		{
			// 18 bursts of 2.5 s fire follow an aim drag. The result, chests, video and map
			// screens are taken in order as s[1] to s[6].
			string[] s = h.Run("wait 2;tap LevelChoose(Clone);wait 1;tap btnAccept;wait 1;tap btnFight;wait 3;tap TapToStart;wait 10;drag FPSAimInput 0 48;" + Times("hold btnFire;wait 2.5;release btnFire;wait 3", 18)
				+ ";wait 20;screen;tap btnOK;wait 1;tap Chest(Clone);wait 0.5;screen;tap btnOK;tap Chest(Clone);tap Chest(Clone);wait 0.5;screen;tap Canvas/DialogLayer/DialogSpecialItem(Clone)/btnOK;wait 0.5;tap btnWatchVideo;wait 1;screen;tap btnOK;"
				+ "tap btnOpenGold;tap Chest(Clone);tap Chest(Clone);tap Chest(Clone);screen;wait 2;screen;quit").Split("scene: ");
			Assert.Contains("MissionResultScene/MissionSuccess: Mission Success", s[1]);
			Assert.Contains("DialogSpecialItem(Clone)/ItemName: 10% Money Coupon", s[2]);
			Assert.Contains("OpenChestScene/BottomMenu/btnOpenGold [button]", s[3]);
			Assert.Contains("Can not connect to ad server. Please come back later.", s[4]);
			// Three free chests and three bought with gold make six opened chests.
			Assert.Equal(6, s[5].Split('\n').Count(l => l.EndsWith("_opened [button]")));
			Assert.Contains("Canvas/WorldMapScene/btnQuickPlay [button]", s[6]);
			// the first win's coupon is kept; the five other chests draw from weighted loot that may hold another one, whose dialog
			// (closed above if a free chest drew it) would hold the ad server's answer back
			Assert.InRange(DataTests.Save(h).GetListPlayerItems().Single(i => i.itemID == Constants.ItemID.CouponMoney10).amount, 1, 6);
		}
	}

	[Fact]
	public void DailyQuestsShowProgressAreClaimedGoWhereTheyAreDoneAndPayTheClaimAllBonus()
	{
		// Quests of types 2 to 7 are completed by setting currentCount to countRequire. Invite
		// friends (0/5) stays open.
		int[] done = { 2, 3, 4, 5, 6, 7 };
		using (HostRun h = Profile(s => { foreach (JToken q in s["listQuests"].Where(q => done.Contains((int)q["questType"]))) q["currentCount"] = q["countRequire"]; }))
		{
			string o = h.Run("wait 1;tap btnQuest;wait 1;tap Canvas/QuestScene/QuestContainer/Quest Invite friends/btnClaim;wait 0.5;screen;" + Times("tap btnClaimRed;wait 0.2", 6) + ";tap btnClaimAllQuest;wait 2;screen;tap Canvas/QuestScene/QuestContainer/Quest Top-up any dollar or gold/btnClaim;wait 1;screen;quit");
			Assert.Contains("Quest Win mission/Count: (1/1)", o);
			Assert.Contains("Quest Invite friends/Count: (0/5)", o);
			Assert.Contains("Quest Win mission/btnClaim/CText: Claimed", o);
			Assert.Contains("QuestScene/btnClaimAllQuest [button, not interactable]", o);
			// After the six claims and claim-all, the second screen shows 300 + 15 gold.
			Assert.Contains("TopMenu/txtGold: 315", o.Split("scene: ")[2]);
			Assert.Contains("StoreScene/Tabs/tabGold [toggle on]", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			// Each of the six claimed quests adds 2500 dollars to the starting 1000. The claim-all
			// bonus is the 15 gold.
			Assert.Equal(1000 + 6 * 2500, save.GetOrSetDollar());
			Assert.Equal(300 + 15, save.GetOrSetGold());
		}
	}

	[Fact]
	public void AReachedAchievementTierPaysItsDollars()
	{
		using (HostRun h = new HostRun())
		{
			string o = h.Run("wait 1;key T;key A;tap btnWeaponShop;wait 1;tap btnUpgrade;tap btnBack;wait 1;tap btnArchievement;wait 1;screen;tap btnClaimRed;wait 1;screen;quit");
			Assert.Contains("ArchievementItem(Clone)/Title: Upgrade weapon 1 time(s)", o);
			Assert.Contains("ArchievementItem(Clone)/Price: 10000", o);
			Assert.Contains("ArchievementItem(Clone)/Title: Upgrade weapon 5 time(s)", o);
			Assert.Contains("TopMenu/txtDollar: 13000", o.Split("scene: ")[2]);
			// 6000 dollars less 3000 for one Glock upgrade, plus the tier's 10000, gives 13000.
			// The second screen shows the same amount.
			Assert.Equal(6000 - 3000 + 10000, DataTests.Save(h).GetOrSetDollar());
		}
	}

	[Fact]
	public void ACancelledShareGrantsNothingAndAReachedShareMilestoneIsClaimed()
	{
		// shareCount starts at 1. The share is not counted, and the milestone claim leaves 320
		// gold, 20 more than the start.
		using (HostRun h = Profile(s => s["shareCount"] = 1))
		{
			string o = h.Run("wait 1;tap btnInviteFriend;wait 1;tap btnShare;wait 0.5;tap btnClaim;wait 1;screen;quit");
			Assert.Contains("InviteFriendScene/btnClaim/RewardGold: 80", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			Assert.Equal(1, save.shareCount);
			Assert.Equal(320, save.GetOrSetGold());
		}
	}

	[Fact]
	public void ThreeTrainingsPerFiveMinutesThenTheCountdownWhoseVideoFindsNoAdServer()
	{
		// Two milestones lie 100 and 200 s ahead. A third training adds a third milestone, and the
		// fourth attempt shows the countdown instead. With about 100 s left, it reads 01 : 3x or
		// 01 : 4x.
		using (HostRun h = Profile(s => s["listTrainingMileStone"] = new JArray(Now + 100, Now + 200)))
		{
			Assert.Contains("scene: Training", h.Run("wait 1;tap btnTraining;wait 2;screen;quit"));
			Assert.Equal(3, DataTests.Save(h).listTrainingMileStone.Count);
			string o = h.Run("wait 1;tap btnTraining;wait 2;screen;tap btnWatchVideo;wait 1;screen;quit");
			Assert.Matches(@"DialogTrainingCountDown\(Clone\)/CountDownTime: 01 : [34]\d", o);
			Assert.Contains("Can not connect to ad server. Please come back later.", o);
			Assert.Equal(3, DataTests.Save(h).listTrainingMileStone.Count);
		}
	}

	[Fact]
	public void OutpostUpgradesAreUnlockedEquippedUpgradedAndKeptAfterARestart()
	{
		using (HostRun h = new HostRun())
		{
			// Key T then key A twice give 2300 gold and 11000 dollars. Two gold purchases at 220
			// each and one 10000-dollar upgrade follow.
			h.Run("wait 1;key T;key A;key A;tap btnMainBase;wait 1;tap Slot Turrel 2;wait 1;tap btnRed;tap btnYes;wait 0.5;tap Upgrade firerate Turrel_ 1;tap btnRed;tap btnYes;wait 0.5;"
				+ "tap Upgrade Basic Turrel;tap btnBlue;tap btnRed;tap btnYes;wait 1;quit");
			string o = h.Run("wait 1;tap btnMainBase;wait 1;tap Slot Turrel 2;wait 1;screen;quit");
			Assert.Contains("Upgrade Basic Turrel/RuyBang/Equip: Equipped", o);
			Assert.Contains("Upgrade firerate Turrel_ 1/RuyBang/NotEquip: Owned", o);
			Assert.Contains("MainBaseTopLayer/StarNum: x 1", o);
			PlayerSaveDataVersion12 save = DataTests.Save(h);
			Assert.Equal(2300 - 2 * 220, save.GetOrSetGold());
			Assert.Equal(11000 - 10000, save.GetOrSetDollar());
			// an owned upgrade that is not equipped shows and raises its own level; the top layer is back when the base is entered again
			string[] s = h.Run("wait 1;key T;" + Times("key A", 6) + ";tap btnMainBase;wait 1;tap Slot Turrel 2;wait 1;tap Upgrade firerate Turrel_ 1;screen;"
				+ "tap btnRed;tap btnYes;wait 1;tap btnBack;wait 1;tap btnMainBase;wait 1;screen;quit").Split("scene: ");
			Assert.Contains("MainBaseTopLayer/StarNum: x 0", s[1]);
			Assert.Contains("MainBaseTopLayer/btnRed/Upgrade/UpgradePrice: 30000", s[1]);
			Assert.Contains("MainBaseTopLayer/StarNum: x 1", s[2]);
			// Slot 102 must hold both upgrades at startIdx 1, in this order.
			Assert.Equal(new[] { "BasicTurrel 1", "firerateTurrel_1 1" }, DataTests.Save(h).listPlayerUpgrade.Where(u => u.slotID == 102).Select(u => u.upgradeID + " " + u.startIdx));
		}
	}

	[Fact]
	public void TheTeslaSaleShowsItsTimerAndItsPurchaseIsRefusedByBilling()
	{
		using (HostRun h = new HostRun())
		{
			string o = h.Run("wait 2;screen;tap btnSale;wait 1.5;screen;tap saleButton;wait 1;screen;quit");
			// The sale countdown reads 02 or 03 hours on the map and in the dialog.
			Assert.Matches(@"btnSale/SaleTime: 0[23] : \d\d : \d\d", o);
			Assert.Matches(@"DialogSaleOff\(Clone\)/Canvas2D/CountDown: 0[23] : \d\d : \d\d", o);
			Assert.Contains("An Error occurred during processing. Please try again.", o);
			// The refused purchase adds no Tesla to the save.
			Assert.Null(Gun(DataTests.Save(h), "Tesla"));
		}
	}

	[Fact]
	public void FreeGoldFindsNoAdServer()
	{
		using (HostRun h = new HostRun())
		{
			string o = h.Run("wait 1;tap btnFreeGold;wait 1;screen;quit");
			Assert.Contains("Can not connect to ad server. Please come back later.", o);
			// The ad failure leaves the starting 300 gold unchanged.
			Assert.Equal(300, DataTests.Save(h).GetOrSetGold());
		}
	}
}
