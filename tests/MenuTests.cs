// M1-M7, M26-M30 and D1, D4, D5: the Menu scene played through the host, read back from the screen and the save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

public class MenuTests
{
	// Past the first run's tutorial: the daily bonus and the Tesla sale popups are closed, the map shows.
	const string Map = "wait 1;tap btnCancel;tap btnLater;wait 1;";
	/// <summary>
	/// Taps the pin under P_City2 by its full path. M4 expects this pin to open City2's mission
	/// info, with its 1,000 exp and 1,500 dollar rewards.
	/// </summary>
	const string Pin4 = "tap Canvas/WorldMapScene/P_City2/LevelChoose(Clone);wait 1;";

	// A host on a profile that has played the tutorial, its save changed by the test.
	static HostRun Played(Action<JObject> change = null)
	{
		// The first run creates the default profile. ints.firstTimePlay is then set to 1 so the
		// next run skips the tutorial, which a fresh profile enters as M2 shows. The test's change
		// is applied to the inner save in the same write.
		HostRun host = new HostRun();
		host.Run("wait 1;quit");
		host.ChangeSave(change, prefs => prefs["ints"]["firstTimePlay"] = 1);
		return host;
	}

	static PlayerSaveDataVersion12 Save(HostRun host) { return DataTests.Save(host); }

	/// <summary>
	/// Element 0 is everything printed before the first screen dump, so s[1] is the first "screen"
	/// output.
	/// </summary>
	static string[] Screens(string output) { return output.Split("scene: "); }

	/// <summary>
	/// Sums every entry with the id, so duplicate entries count together and a missing item gives
	/// 0. It reports the total held, not what a test added.
	/// </summary>
	static int Item(PlayerSaveDataVersion12 s, int id) { return s.GetListPlayerItems().Where(i => (int)i.itemID == id).Sum(i => i.amount); }

	/// <summary>
	/// Whole seconds from 1970 to the local clock time. M29 places training milestones relative to
	/// it.
	/// </summary>
	static int Now { get { return (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds; } }

	[Fact]
	public void M1_TheMapShowsMoneyRankAndMissionPins()
	{
		using (HostRun host = Played(s => s["exp"] = 1600))
		{
			// With exp 1600 the map reads Rank 3. The second run below, at exp 400000, must read
			// Rank 32.
			string map = Screens(host.Run(Map + "screen;quit"))[1];
			Assert.Contains("TopMenu/txtGold: 300", map);
			Assert.Contains("TopMenu/txtDollar: 1000", map);
			Assert.Contains("TopMenu/txtRank: Rank 3", map);
			Assert.Contains("P_City/LevelChoose(Clone)/CText: Level 1", map);
			Assert.Contains("P_Subway/LevelChoose(Clone)/CText: Level 3", map);
			Assert.DoesNotContain("P_Massacre/", map);
			host.ChangeSave(s => s["exp"] = 400000);
			// This run taps only btnLater before the screen, and the whole output is searched
			// rather than one screen.
			Assert.Contains("TopMenu/txtRank: Rank 32", host.Run("wait 1;tap btnLater;wait 1;screen;quit"));
		}
	}

	[Fact]
	public void M2_TheTutorialLeadsToTheLoadoutThenIntoTheFirstMission()
	{
		using (HostRun host = new HostRun())
		{
			// A fresh profile, not Played. s[1] is the loadout reached through the tutorial. s[2]
			// starts with "City" and a newline, so the first mission scene was loaded. The prefs
			// gain firstTimePlay.
			string[] s = Screens(host.Run("wait 2;tap Touchable;wait 1;screen;tap Touchable;wait 3;screen;quit"));
			Assert.Contains("InventoryScene/btnFight", s[1]);
			Assert.StartsWith("City\n", s[2]);
			Assert.Contains("firstTimePlay", host.Prefs);
		}
	}

	// Login streak: yesterday continues it, a missed day restarts it, day 5 wraps to day 1 (Configurator daily bonus table).
	[Theory]
	[InlineData(1, 1, 1, 2)]
	[InlineData(3, 1, 9, 2)]
	[InlineData(1, 5, 9, 2)]
	public void M3_DailyBonusGivesTheDaysItemOnceADay(int daysAgo, int streak, int item, int amount)
	{
		// lastLoginDay is today's day of year minus daysAgo, and the streak is marked as claimed.
		// Row (1,1,1,2) expects item 1 to total 2 after claiming. A missed day (daysAgo 3) and a
		// wrap from streak 5 both expect item 9 to total 2. Item counts what the profile already
		// held as well.
		using (HostRun host = Played(s => { s["lastLoginDay"] = DateTime.Now.DayOfYear - daysAgo; s["loginStreak"] = streak; s["claimedLoginStreak"] = streak; }))
		{
			string[] s = Screens(host.Run("wait 1;tap btnOK;wait 1;tap btnLater;wait 1;tap btnDailyLogin;wait 1;screen;tap btnOK;wait 2;quit"));
			// Reopening the bonus dialog after the claim shows its OK button disabled.
			Assert.Contains("DialogDailyBonus(Clone)/btnOK [button, not interactable]", s[1]);
			Assert.Equal(amount, Item(Save(host), item));
		}
	}

	[Fact]
	public void M4_APinShowsTheMissionWithAVipRecommendedGun()
	{
		using (HostRun host = Played(s => s["listFinishedMissionsIdx"] = new JArray(0, 1, 2)))
		{
			// As M30 shows, key S after key T sets gold to 0, so the 175-gold hire must fall short
			// and ask to charge. "at MissionInfoScene" would appear in an exception stack trace.
			string output = host.Run(Map + Pin4 + "screen;key T;key S;tap btnHire;wait 1;screen;quit");
			string[] s = Screens(output);
			Assert.DoesNotContain("at MissionInfoScene", output);
			Assert.Contains("MissionName: City2", s[1]);
			Assert.Contains("MissionDesc: A witcher and a bat swarm haunt the old town.", s[1]);
			Assert.Contains("RewardExp: 1,000", s[1]);
			Assert.Contains("RewardDollar: 1,500", s[1]);
			Assert.Contains("RewardGold: 2", s[1]);
			Assert.Contains("btnHire/Price: 175", s[1]);
			Assert.Contains("DialogYesNo(Clone)/Desc: Insufficient gold. Do you want to charge now ?", s[2]);
		}
	}

	[Fact]
	public void M5_AHiredGunIsPaidInGoldAndGivenBackAfterTheMission()
	{
		using (HostRun host = Played(s => s["listFinishedMissionsIdx"] = new JArray(0, 1, 2)))
		{
			string[] s = Screens(host.Run(Map + Pin4 + "tap btnHire;wait 1;tap Canvas/DialogLayer/DialogEquipWeapon(Clone)/Slot2/btnChange;tap btnOK;wait 1;tap btnAccept;wait 1;screen;quit"));
			// Gold 300 minus the hire price of 175 shown in M4 leaves 125.
			Assert.Contains("txtGold: 125", s[1]);
			Assert.Contains("InventoryScene/Slot2/Name: M4A1 VIP", s[1]);
			GunSave hired = Save(host).GetListPlayerGuns().Single(g => g.name.ToString() == "M4A1VIP");
			Assert.True(hired.isHired && hired.equipped && hired.equipSlot == 2);
			// A second run plays the mission through a 60-second wait. Afterwards the hired gun is
			// gone and the default Glock and P90 are back in slots 1 and 2, both equipped.
			host.Run(Map + Pin4 + "tap btnAccept;wait 1;tap btnFight;wait 3;tap TapToStart;wait 60;quit");
			Assert.Equal(new[] { "Glock@1True", "P90@2True" }, Save(host).GetListPlayerGuns().Select(g => g.name + "@" + g.equipSlot + g.equipped));
		}
	}

	[Fact]
	public void M6_QuickPlayOpensTheLoadoutOfTheNextUnfinishedMission()
	{
		// the save holds the Glock alone, as a save of version 10 may, so slot 2 is empty
		using (HostRun host = Played(s => { s["listFinishedMissionsIdx"] = new JArray(0); ((JArray)s["listOwnedGun"]).RemoveAt(1); }))
		{
			// With only mission 0 finished, Quick Play's loadout leads into the scene whose dump
			// starts with "Hospital".
			string[] s = Screens(host.Run(Map + "tap btnQuickPlay;wait 1;screen;tap btnFight;wait 3;screen;quit"));
			Assert.Contains("InventoryScene/Slot1/Name: Glock", s[1]);
			Assert.DoesNotContain("btnSwitchWeapon", s[1]);
			Assert.StartsWith("Hospital\n", s[2]);
		}
	}

	[Fact]
	public void M7_TheLoadoutSelectsBoostsUpgradesRepairsAndSwaps()
	{
		using (HostRun host = Played(s => { s["armorLevelNum"] = 1; s["armorRemainHP"] = 10; ((JArray)s["listPlayerItem"]).Add(new JObject { ["itemID"] = 9, ["amount"] = 2 }); }))
		{
			// The first screen follows the boosts, the repair and the weapon swap. s[2] is after
			// btnPlus, s[3] after btnChangeWeapon, and s[4] after the armor upgrade paid from the
			// gold that key T and key A add.
			string[] s = Screens(host.Run(Map + "tap btnQuickPlay;wait 1;tap Damage;tap InfiniteBullet;tap btnRepair;tap btnSwitchWeapon;wait 2;screen;"
				+ "tap btnPlus;wait 1;screen;tap btnBack;wait 1;tap btnChangeWeapon;wait 1;screen;tap btnBack;wait 1;key T;key A;tap btnUpgrade;wait 2;screen;tap btnFight;wait 3;quit"));
			Assert.Contains("Slot1/Name: P90", s[1]);
			Assert.Contains("Slot2/Name: Glock", s[1]);
			Assert.Contains("Armor/HP: 20/20", s[1]);
			// Armor goes from 10 HP to a full 20/20, and dollars fall from 1000 to 850 by this
			// screen.
			Assert.Contains("txtDollar: 850", s[1]);
			Assert.Contains("Boosts/InfiniteBullet/btnPlus [button]", s[1]);
			Assert.Contains("tabBoost [toggle on]", s[2]);
			Assert.Contains("Canvas/WeaponShopScene/", s[3]);
			Assert.Contains("Armor/Level: Level 2", s[4]);
			// Key T then key A raise gold from 300 to 1300, and the upgrade leaves 1250.
			Assert.Contains("txtGold: 1250", s[4]);
			PlayerSaveDataVersion12 save = Save(host);
			// Item 9 starts at 2 and ends at 1 in the saved profile. The saved armor level is 2.
			Assert.Equal(1, Item(save, 9));
			Assert.Equal(2, (int)save.GetField(PlayerSave.SaveField.Int_ArmorLevelNum));
		}
	}

	[Fact]
	public void M26_SettingsAreKeptAfterARestart()
	{
		using (HostRun host = Played())
		{
			// The second run below checks that sound, music and the dragged sensitivity (read back
			// as 0.8) were written to the prefs and reloaded.
			string[] s = Screens(host.Run(Map + "tap btnSetting;wait 1;tap btnSound;tap btnMusic;drag sliderSensitive 30 0;tap btnChangeMusic_1;screen;tap btnAccept;wait 2;quit"));
			Assert.Contains("DialogSetting(Clone)/_2 [button]", s[1]);
			s = Screens(host.Run("wait 1;tap btnLater;wait 1;tap btnSetting;wait 1;screen;quit"));
			Assert.Contains("btnSound/text: Off", s[1]);
			Assert.Contains("btnMusic/text: Off", s[1]);
			Assert.Contains("sliderSensitive [slider 0.8]", s[1]);
		}
	}

	[Fact]
	public void M27_BackWalksTheHistoryWithAFadeThenAsksToQuit()
	{
		using (HostRun host = Played())
		{
			// The first screen is taken right after btnBack with no wait and still shows the
			// loadout. One second later the mission info is back. Two more Backs reach the map and
			// the quit dialog.
			string output = host.Run(Map + "tap LevelChoose(Clone);wait 1;tap btnAccept;wait 1;tap btnBack;screen;wait 1;screen;tap btnBack;wait 1;tap btnBack;wait 1;screen;tap btnYes;wait 1;screen;quit");
			string[] s = Screens(output);
			Assert.Contains("InventoryScene/btnFight", s[1]);
			Assert.Contains("MissionInfoScene/btnAccept", s[2]);
			Assert.Contains("DialogYesNo(Clone)/Desc: Are you sure want to quit ?", s[3]);
			Assert.Contains("P_City/LevelChoose(Clone)", s[3]);
			// Four elements mean three dumps, although four "screen" commands were sent. The one
			// after btnYes never appears.
			Assert.Equal(4, s.Length);
		}
	}

	[Fact]
	public void M28_EnoughExpShowsTheRankUpOnTheMap()
	{
		// Exp 450 plus City2's 1,000 reward makes 1450. That must reach rank 2, while M1 shows
		// 1600 is already rank 3.
		using (HostRun host = Played(s => { s["listFinishedMissionsIdx"] = new JArray(0, 1, 2); s["exp"] = 450; }))
		{
			string[] s = Screens(host.Run(Map + Pin4 + "tap btnAccept;wait 1;tap btnFight;wait 3;tap TapToStart;wait 60;tap btnOK;wait 2;screen;quit"));
			Assert.Contains("txtRank: Rank 2", s[1]);
			Assert.Contains("DialogOK(Clone)/Desc: Congratulation you have reached rank 2", s[1]);
		}
	}

	[Fact]
	public void M29_RedDotsTrainingCountAndSaleTimerRefresh()
	{
		// The first item is set to 1 for the coupon mark. One training milestone is 10 s past and
		// one is an hour ahead, and the count expected is 2.
		using (HostRun host = Played(s => { s["listPlayerItem"][0]["amount"] = 1; s["listTrainingMileStone"] = new JArray(Now - 10, Now + 3600); }))
		{
			// The 1.5 s real pause between the two screens lets the sale countdown text change.
			string[] s = Screens(host.Run(Map + "screen;pause 1.5;wait 2;screen;quit"));
			Assert.Contains("btnCoupon/btnCouponExclamationMark: !", s[1]);
			Assert.DoesNotContain("btnQuest/ExclamationMark", s[1]);
			Assert.Contains("TrainingCount: 2", s[1]);
			// Single throws if the sale line is missing or printed twice in a screen.
			Func<string, string> timer = t => t.Split('\n').Single(l => l.Contains("btnSale/SaleTime: "));
			Assert.NotEqual(timer(s[1]), timer(s[2]));
		}
	}

	[Fact]
	public void M30_DebugKeysAddZeroAndResetMoney()
	{
		using (HostRun host = Played())
		{
			// Key A then key S before key T leave 300 gold. Key T then key A give 1300 gold and
			// 6000 dollars. Key S then gives 0 and 0. Key A and key R follow before quitting.
			string[] s = Screens(host.Run(Map + "key A;key S;wait 2;screen;key T;key A;wait 2;screen;key S;wait 2;screen;key A;wait 2;key R;wait 2;quit"));
			Assert.Contains("txtGold: 300", s[1]);
			Assert.Contains("txtGold: 1300", s[2]);
			Assert.Contains("txtDollar: 6000", s[2]);
			Assert.Contains("txtGold: 0", s[3]);
			Assert.Contains("txtDollar: 0", s[3]);
			// After key R the next start shows 300 gold and the tutorial's Touchable again, as on
			// a fresh profile.
			s = Screens(host.Run("wait 2;screen;quit"));
			Assert.Contains("txtGold: 300", s[1]);
			Assert.Contains("Touchable [button]", s[1]);
		}
	}

	[Fact]
	public void D1_ProgressIsKeptAcrossRestarts()
	{
		using (HostRun host = new HostRun())
		{
			// Key T then key A take gold from 300 to 1300 and dollars from 1000 to 6000. The
			// mission list written between runs must survive the next run.
			host.Run("wait 2;key T;key A;wait 2;quit");
			Assert.Equal(1300, Save(host).GetOrSetGold());
			host.ChangeSave(s => s["listFinishedMissionsIdx"] = new JArray(0, 1));
			host.Run("wait 2;quit");
			PlayerSaveDataVersion12 save = Save(host);
			Assert.Equal(1300, save.GetOrSetGold());
			Assert.Equal(6000, save.GetOrSetDollar());
			Assert.Equal(new List<int> { 0, 1 }, save.GetListFinishedMissionIdx());
			Assert.Equal(2, save.GetListPlayerGuns().Count);
		}
	}

	[Fact]
	public void D4_GoldAndDollarsAreSavedOnlyEncrypted()
	{
		using (HostRun host = new HostRun())
		{
			host.Run("wait 2;key T;key A;wait 2;quit");
			// The raw inner save string must not hold either amount in plain text. Gold sits under
			// acvGold.encryptedValue, yet Save still decodes 6000 dollars.
			string json = (string)JObject.Parse(host.Prefs)["strings"]["playerZCData"];
			Assert.DoesNotContain("1300", json);
			Assert.DoesNotContain("6000", json);
			Assert.Contains("\"acvGold\":{\"encryptedValue\":\"", json);
			Assert.Equal(6000, Save(host).GetOrSetDollar());
		}
	}

	[Fact]
	public void D5_TheShippedMapDataGivesThePinsTheInfoAndTheSceneLoaded()
	{
		// The shipped map data is read from the test output folder, independently of any host run.
		JArray maps = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Misc", "ZCMapData.txt")))["maps"];
		using (HostRun host = Played(s => s["listFinishedMissionsIdx"] = new JArray(0, 1)))
		{
			JToken last = maps.Last;
			string[] s = Screens(host.Run(Map + "screen;tap Canvas/WorldMapScene/P_" + last["mapName"] + "/LevelChoose(Clone);wait 1;screen;tap btnAccept;wait 1;tap btnFight;wait 3;screen;quit"));
			// Every map from index 2 on must show its pin on the first screen with its level from
			// the file.
			for (int i = 2; i < maps.Count; i++)
				Assert.Contains("P_" + maps[i]["mapName"] + "/LevelChoose(Clone)/CText: Level " + maps[i]["level"], s[1]);
			Assert.Contains("MissionDesc: " + last["mapDesc"], s[2]);
			// The dollar reward is formatted with "#,#" in the invariant culture, so 1500 becomes
			// "1,500" as the mission info prints it.
			Assert.Contains("RewardDollar: " + ((int)last["reward"]["dollar"]).ToString("#,#", System.Globalization.CultureInfo.InvariantCulture), s[2]);
			// The loaded scene's dump starts with the last map's name and a newline.
			Assert.StartsWith(last["mapName"] + "\n", s[3]);
		}
		// the Nemesis comes by BalanceFactor's drop, which sets the camera's way back; none stands in a wave
		Assert.DoesNotContain(maps.SelectMany(m => m["spawnData"]["waves"]), w => (int)w["nemesis"] > 0);
	}
}
