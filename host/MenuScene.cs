// The "Menu" scene: Creator, the Canvas with its screens and layers, the tutorial.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Menu()
	{
		Build.Go("Creator", null, typeof(Creator));
		Transform canvas = Build.Ui("Canvas", null, typeof(Canvas)).transform;
		WorldMap(canvas);
		MissionInfo(canvas);
		Inventory(canvas);
		BuildShopScreens(canvas);
		TopMenu top = Build.Ui("TopMenu", Build.Ui("StaticLayer", canvas).transform, typeof(TopMenu)).GetComponent<TopMenu>();
		top.txtGold = Menus.CText("txtGold", top.transform);
		top.txtDollar = Menus.CText("txtDollar", top.transform);
		top.txtRank = Menus.CText("txtRank", top.transform);
		top.btnBack = Build.Btn("btnBack", top.transform);
		top.btnSetting = Build.Btn("btnSetting", top.transform);
		top.btnFreeGold = Build.Btn("btnFreeGold", top.transform);
		top.btnRank = Build.Btn("btnRank", top.transform);
		top.btnPlusDollar = Build.Btn("btnPlusDollar", top.transform);
		top.btnPlusGold = Build.Btn("btnPlusGold", top.transform);
		Transform tut = Build.Ui("TutorialHandler", canvas, typeof(TutorialHandler)).transform;
		Build.Ui("QuickPlayPoint", tut);
		Build.Ui("FightPoint", tut);
		Build.Btn("Touchable", Build.Inactive(Build.Ui("", tut)).transform);
		Build.Ui("BlackImage", canvas, typeof(Image)).GetComponent<Image>().color = new Color(0, 0, 0, 0);
		Build.Inactive(Build.Btn("btnBlock", Build.Ui("DialogLayer", canvas).transform).gameObject);
		Build.Inactive(Build.Btn("Waiting", Build.Ui("LoadingLayer", canvas).transform).gameObject);
	}

	static void WorldMap(Transform canvas)
	{
		Transform w = Build.Inactive(Build.Ui("WorldMapScene", canvas, typeof(WorldMapScene))).transform;
		foreach (string p in new[] { "City", "Hospital", "Subway", "City2", "City3", "Massacre" }) Build.Ui("P_" + p, w);
		foreach (string b in new[] { "btnQuickPlay", "btnDailyLogin", "btnWeaponShop", "btnStore", "btnMainBase", "btnMainBaseDefense", "btnInviteFriend", "btnEvent", "btnTest" }) Build.Btn(b, w);
		Build.Label("ExclamationMark", Build.Btn("btnQuest", w).transform, "!");
		Build.Label("ExclamationMark", Build.Btn("btnArchievement", w).transform, "!");
		Build.Label("btnCouponExclamationMark", Build.Btn("btnCoupon", w).transform, "!");
		Menus.CText("TrainingCount", Build.Btn("btnTraining", w).transform);
		Transform sale = Build.Btn("btnSale", w).transform;
		Build.Ui("SaleFx", sale, typeof(Image));
		Menus.CText("SaleTime", sale);
		Transform tools = Build.Ui("DesignerToolBox", w).transform;
		foreach (string b in new[] { "btnPlay", "btnResetData", "btnAddMoney", "btnShowDebug" }) Build.Btn(b, tools);
		Build.Label("LevelNum", tools);
	}

	static void MissionInfo(Transform canvas)
	{
		MissionInfoScene m = Build.Inactive(Build.Ui("MissionInfoScene", canvas, typeof(MissionInfoScene))).GetComponent<MissionInfoScene>();
		m.missionName = Menus.CText("MissionName", m.transform);
		m.missionDesc = Menus.CText("MissionDesc", m.transform);
		m.rewardExp = Menus.CText("RewardExp", m.transform);
		m.rewardDollar = Menus.CText("RewardDollar", m.transform);
		m.rewardGold = Menus.CText("RewardGold", m.transform);
		m.recommendWeapon = Build.Ui("RecommendWeapon", m.transform, typeof(Image)).GetComponent<Image>();
		m.missionThumnail = Build.Ui("MissionThumnail", m.transform, typeof(Image)).GetComponent<Image>();
		m.btnAccept = Build.Btn("btnAccept", m.transform);
		m.btnHire = Build.Btn("btnHire", m.transform);
		Menus.CText("Price", m.btnHire.transform);
	}

	static void Inventory(Transform canvas)
	{
		InventoryScene s = Build.Inactive(Build.Ui("InventoryScene", canvas, typeof(InventoryScene))).GetComponent<InventoryScene>();
		s.slot1 = GunSlot("Slot1", s.transform);
		s.slot2 = GunSlot("Slot2", s.transform);
		s.boostContainer = Build.Ui("Boosts", s.transform).transform;
		foreach (string b in new[] { "InfiniteBullet", "NoReload", "X2Dollar", "X2Exp", "Damage", "FireRate" })
		{
			Transform t = Build.Btn(b, s.boostContainer).transform;
			Build.Inactive(Build.Ui("Selected", t, typeof(Image)));
			Build.Inactive(Build.Btn("btnPlus", t).gameObject);
			Menus.CText("Amount", t);
			Build.Ui("Infinite", t, typeof(Image));
		}
		s.itemContainer = Build.Ui("Items", s.transform).transform;
		foreach (string i in new[] { "Grenade", "Medkit" })
		{
			Transform t = Build.Ui(i, s.itemContainer).transform;
			Menus.CText("Amount", t);
			Build.Btn("btnPlus", t);
		}
		s.armorContainer = Build.Ui("Armor", s.transform).transform;
		Menus.CText("Price", Build.Btn("btnUpgrade", s.armorContainer).transform);
		Menus.CText("PriceRepair", Build.Btn("btnRepair", s.armorContainer).transform);
		Menus.CText("Level", s.armorContainer);
		Menus.CText("HP", s.armorContainer);
		s.boostDesc = Menus.CText("BoostDesc", s.transform);
		s.btnChangeWeapon = Build.Btn("btnChangeWeapon", s.transform);
		s.btnSwitchWeapon = Build.Btn("btnSwitchWeapon", s.transform);
		s.btnFight = Build.Btn("btnFight", s.transform);
	}

	static Transform GunSlot(string name, Transform parent)
	{
		Transform t = Build.Ui(name, parent).transform;
		Build.Ui("GunImage", t, typeof(Image));
		Menus.CText("Name", t);
		Transform stars = Build.Ui("Stars", t).transform;
		for (int i = 1; i <= 3; i++) Build.Ui("Star" + i, stars, typeof(Image));
		Menus.CText("Ammo", t);
		return t;
	}
}

// A Text with the game's CText on it: the label every screen and dialog writes through.
public static class Menus
{
	public static CText CText(string name, Transform parent, string text = "")
	{
		return Build.Label(name, parent, text).gameObject.AddComponent<CText>();
	}
}
