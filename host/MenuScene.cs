// The "Menu" scene: Creator, the Canvas with its screens and layers, the tutorial.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Canvas children are added in build order, and later siblings draw on top. The screens come
	/// first, then StaticLayer with TopMenu, the tutorial and BlackImage, and last DialogLayer and
	/// LoadingLayer.
	/// </summary>
	static void Menu()
	{
		Build.Go("Creator", null, typeof(Creator));
		Transform canvas = Build.Ui("Canvas", null, typeof(Canvas)).transform;
		WorldMap(canvas);
		MissionInfo(canvas);
		Inventory(canvas);
		BuildShopScreens(canvas);
		// TopMenu lives under StaticLayer, a sibling built after all the screens, so it draws over
		// them.
		TopMenu top = Build.Ui("TopMenu", Build.Ui("StaticLayer", canvas).transform, typeof(TopMenu)).GetComponent<TopMenu>();
		top.txtGold = Build.CText("txtGold", top.transform);
		top.txtDollar = Build.CText("txtDollar", top.transform);
		top.txtRank = Build.CText("txtRank", top.transform);
		top.btnBack = Build.Btn("btnBack", top.transform);
		top.btnSetting = Build.Btn("btnSetting", top.transform);
		top.btnFreeGold = Build.Btn("btnFreeGold", top.transform);
		top.btnRank = Build.Btn("btnRank", top.transform);
		top.btnPlusDollar = Build.Btn("btnPlusDollar", top.transform);
		top.btnPlusGold = Build.Btn("btnPlusGold", top.transform);
		// TutorialHandler gets two marker points and a hidden parent holding Touchable. The tap
		// command cannot reach Touchable until something activates that parent, because Target
		// skips inactive objects.
		Transform tut = Build.Ui("TutorialHandler", canvas, typeof(TutorialHandler)).transform;
		Build.Ui("QuickPlayPoint", tut);
		Build.Ui("FightPoint", tut);
		Build.Btn("Touchable", Build.Inactive(Build.Ui("", tut)).transform);
		// BlackImage starts as fully transparent black, with alpha 0, so it covers the screen
		// without hiding anything.
		Build.Ui("BlackImage", canvas, typeof(Image)).GetComponent<Image>().color = new Color(0, 0, 0, 0);
		// The layers themselves stay active; only their btnBlock and Waiting buttons start hidden.
		Build.Inactive(Build.Btn("btnBlock", Build.Ui("DialogLayer", canvas).transform).gameObject);
		Build.Inactive(Build.Btn("Waiting", Build.Ui("LoadingLayer", canvas).transform).gameObject);
	}

	/// <summary>
	/// The world map screen starts inactive. Its P_ children are bare RectTransforms, and most of
	/// its buttons carry no caption, so the screen command lists them only by path.
	/// </summary>
	static void WorldMap(Transform canvas)
	{
		Transform w = Build.Inactive(Build.Ui("WorldMapScene", canvas, typeof(WorldMapScene))).transform;
		foreach (string p in new[] { "City", "Hospital", "Subway", "City2", "City3", "Massacre" }) Build.Ui("P_" + p, w);
		foreach (string b in new[] { "btnQuickPlay", "btnDailyLogin", "btnWeaponShop", "btnStore", "btnMainBase", "btnMainBaseDefense", "btnInviteFriend", "btnEvent", "btnTest" }) Build.Btn(b, w);
		// btnQuest and btnArchievement each get a "!" label named ExclamationMark, and btnCoupon
		// gets one named btnCouponExclamationMark. All three labels are plain Text, not CText.
		Build.Label("ExclamationMark", Build.Btn("btnQuest", w).transform, "!");
		Build.Label("ExclamationMark", Build.Btn("btnArchievement", w).transform, "!");
		Build.Label("btnCouponExclamationMark", Build.Btn("btnCoupon", w).transform, "!");
		Build.CText("TrainingCount", Build.Btn("btnTraining", w).transform);
		Transform sale = Build.Btn("btnSale", w).transform;
		Build.Ui("SaleFx", sale, typeof(Image));
		Build.CText("SaleTime", sale);
		// DesignerToolBox groups the play, reset, money and debug buttons with a LevelNum label.
		Transform tools = Build.Ui("DesignerToolBox", w).transform;
		foreach (string b in new[] { "btnPlay", "btnResetData", "btnAddMoney", "btnShowDebug" }) Build.Btn(b, tools);
		Build.Label("LevelNum", tools);
	}

	static void MissionInfo(Transform canvas)
	{
		// Built inactive. The mission and reward fields get CText labels, while btnHire's Price
		// label is reached only through its parent.
		MissionInfoScene m = Build.Inactive(Build.Ui("MissionInfoScene", canvas, typeof(MissionInfoScene))).GetComponent<MissionInfoScene>();
		m.missionName = Build.CText("MissionName", m.transform);
		m.missionDesc = Build.CText("MissionDesc", m.transform);
		m.rewardExp = Build.CText("RewardExp", m.transform);
		m.rewardDollar = Build.CText("RewardDollar", m.transform);
		m.rewardGold = Build.CText("RewardGold", m.transform);
		m.recommendWeapon = Build.Ui("RecommendWeapon", m.transform, typeof(Image)).GetComponent<Image>();
		m.missionThumnail = Build.Ui("MissionThumnail", m.transform, typeof(Image)).GetComponent<Image>();
		m.btnAccept = Build.Btn("btnAccept", m.transform);
		m.btnHire = Build.Btn("btnHire", m.transform);
		Build.CText("Price", m.btnHire.transform);
	}

	static void Inventory(Transform canvas)
	{
		// Built inactive. Each boost is a button whose Selected image and btnPlus child start
		// hidden, while its Amount and Infinite children start shown.
		InventoryScene s = Build.Inactive(Build.Ui("InventoryScene", canvas, typeof(InventoryScene))).GetComponent<InventoryScene>();
		s.slot1 = GunSlot("Slot1", s.transform);
		s.slot2 = GunSlot("Slot2", s.transform);
		s.boostContainer = Build.Ui("Boosts", s.transform).transform;
		foreach (string b in new[] { "InfiniteBullet", "NoReload", "X2Dollar", "X2Exp", "Damage", "FireRate" })
		{
			Transform t = Build.Btn(b, s.boostContainer).transform;
			Build.Inactive(Build.Ui("Selected", t, typeof(Image)));
			Build.Inactive(Build.Btn("btnPlus", t).gameObject);
			Build.CText("Amount", t);
			Build.Ui("Infinite", t, typeof(Image));
		}
		s.itemContainer = Build.Ui("Items", s.transform).transform;
		// The Grenade and Medkit rows are plain containers, each with an Amount label and a
		// btnPlus button.
		foreach (string i in new[] { "Grenade", "Medkit" })
		{
			Transform t = Build.Ui(i, s.itemContainer).transform;
			Build.CText("Amount", t);
			Build.Btn("btnPlus", t);
		}
		s.armorContainer = Build.Ui("Armor", s.transform).transform;
		Build.CText("Price", Build.Btn("btnUpgrade", s.armorContainer).transform);
		Build.CText("PriceRepair", Build.Btn("btnRepair", s.armorContainer).transform);
		Build.CText("Level", s.armorContainer);
		Build.CText("HP", s.armorContainer);
		s.boostDesc = Build.CText("BoostDesc", s.transform);
		s.btnChangeWeapon = Build.Btn("btnChangeWeapon", s.transform);
		s.btnSwitchWeapon = Build.Btn("btnSwitchWeapon", s.transform);
		s.btnFight = Build.Btn("btnFight", s.transform);
	}

	/// <summary>
	/// Builds a gun slot: GunImage, Name, three Star images under Stars, and Ammo. InventoryScene
	/// keeps only the slot's Transform.
	/// </summary>
	static Transform GunSlot(string name, Transform parent)
	{
		Transform t = Build.Ui(name, parent).transform;
		Build.Ui("GunImage", t, typeof(Image));
		Build.CText("Name", t);
		Transform stars = Build.Ui("Stars", t).transform;
		for (int i = 1; i <= 3; i++) Build.Ui("Star" + i, stars, typeof(Image));
		Build.CText("Ammo", t);
		return t;
	}
}
