// The menu's shop, store, reward and social screens, children of the Menu scene's Canvas.
using System;
using UnityEngine;
using UnityEngine.UI;

// Small builders for the shop screens and their prefabs.
public static class Sb
{
	public static Transform U(string name, Transform p) { return Build.Ui(name, p).transform; }
	public static CText T(string name, Transform p, string text = "") { return Build.CText(name, p, text); }
	public static Button B(string name, Transform p) { return Build.Btn(name, p); }
	public static Button BT(string name, Transform p, string text = "") { Button b = Build.Btn(name, p); T("CText", b.transform, text); return b; }
	public static Image I(string name, Transform p) { return Build.Ui(name, p, typeof(Image)).GetComponent<Image>(); }
	public static Slider S(string name, Transform p) { return Build.Ui(name, p, typeof(Slider)).GetComponent<Slider>(); }
	/// <summary>
	/// Root puts the component T on a new UI object and returns that component; each screen's
	/// script and its fields are reached this way.
	/// </summary>
	public static T Root<T>(string name, Transform p) where T : Component { return Build.Ui(name, p, typeof(T)).GetComponent<T>(); }
	/// <summary>
	/// Off hides the object and returns it, so the call can wrap a builder.
	/// </summary>
	public static Transform Off(Transform t) { t.gameObject.SetActive(false); return t; }
	// a multi-state button (BtnEquip) with the groups it finds
	public static void Equip(string name, Transform p)
	{
		// Besides BT's CText child, the button gets BtnEquip and the groups BuyNow, Buy, Lock and
		// Upgrade, each holding one label, plus a Max label directly on the button.
		Transform t = BT(name, p).transform;
		t.gameObject.AddComponent<BtnEquip>();
		T("Price", U("BuyNow", t)); T("PriceDollar", U("Buy", t)); T("TextRank", U("Lock", t)); T("Max", t, "Max"); T("UpgradePrice", U("Upgrade", t));
	}
	// a money tile of the store: Amount, Price, Icon, Bonus (in a parent the code hides)
	public static Transform Tile(string name, Transform p)
	{
		// Tile uses B, not BT, so the tile button has no CText child of its own; its labels are
		// Amount, Price and Bonus.
		Transform t = B(name, p).transform;
		I("Icon", t); T("Amount", t); T("Price", t); T("Bonus", U("BonusTag", t));
		return t;
	}
}

// A list entry the game instantiates from one prefab takes the name of its label, so that `tap` can tell them apart.
public class HostNameFromText : MonoBehaviour
{
	public Text source;
	public string prefix;
	/// <summary>
	/// The rename happens once, at Start, from the label's text at that moment; later text changes
	/// leave the name as it is. source must be set before Start runs.
	/// </summary>
	void Start() { name = prefix + source.text; }
}

public static partial class Scenes
{
	/// <summary>
	/// The screens become Canvas children in build order, all ahead of StaticLayer. Each separate
	/// builder leaves its own screen inactive, and the six screens built inline here are hidden
	/// together at the end.
	/// </summary>
	static void BuildShopScreens(Transform canvas)
	{
		WeaponShop(canvas);
		Store(canvas);
		MissionResult(canvas);
		OpenChestScene chest = Sb.Root<OpenChestScene>("OpenChestScene", canvas);
		chest.chestContainer = Sb.U("ChestContainer", chest.transform);
		chest.bottomMenu = Sb.U("BottomMenu", chest.transform);
		foreach (string n in new[] { "btnWatchVideo", "btnOpenGold", "btnNo" }) Sb.B(n, chest.bottomMenu);
		QuestScene q = Sb.Root<QuestScene>("QuestScene", canvas);
		q.questContainer = Sb.U("QuestContainer", q.transform);
		q.btnClaimAllQuest = Sb.B("btnClaimAllQuest", q.transform);
		q.completeDailyQuestReward = Sb.T("CompleteDailyQuestReward", q.btnClaimAllQuest.transform);
		ArchievementScene a = Sb.Root<ArchievementScene>("ArchievementScene", canvas);
		a.archievementContainer = Sb.U("ArchievementContainer", a.transform);
		InviteFriendScene f = Sb.Root<InviteFriendScene>("InviteFriendScene", canvas);
		f.targets = Sb.U("Targets", f.transform);
		for (int i = 0; i < 4; i++)
		{
			Transform t = Sb.U("Target" + i, f.targets);
			Sb.T("FriendAmount", t); Sb.T("GoldReward", t);
		}
		f.slider = Sb.S("Slider", f.transform);
		f.btnClaim = Sb.B("btnClaim", f.transform);
		f.txtRewardGold = Sb.T("RewardGold", f.btnClaim.transform);
		f.btnShare = Sb.B("btnShare", f.transform);
		ZombieMassacreScene m = Sb.Root<ZombieMassacreScene>("ZombieMassacreScene", canvas);
		m.missionItemContainer = Sb.U("MissionItemContainer", m.transform);
		CouponScene c = Sb.Root<CouponScene>("CouponScene", canvas);
		c.empty = Sb.T("Empty", c.transform, "You have no coupon").gameObject;
		c.content = Sb.U("Content", c.transform).gameObject;
		// This MainBase takes the Canvas and builds the menu's MainBaseScene screen; the
		// parameterless MainBase builds the base defense scene.
		MainBase(canvas);
		// These six are built while active and only then hidden, so they start the menu inactive
		// like the others.
		foreach (Component s in new Component[] { chest, q, a, f, m, c }) s.gameObject.SetActive(false);
	}

	static void WeaponShop(Transform canvas)
	{
		WeaponShopScene s = Sb.Root<WeaponShopScene>("WeaponShopScene", canvas);
		Transform t = s.transform;
		// The light and ViewingWeapon are plain GameObjects with no RectTransform, even though
		// they sit inside a UI screen.
		Build.Go("Directional light", t, typeof(Light));
		s.scanningLight = Sb.U("ScanningLight", t);
		s.viewingWeaponContainer = Build.Go("ViewingWeapon", t).transform;
		Transform tech = Sb.U("GunTech", t);
		// Five stat sliders go under GunTech, then four text labels go straight under the screen.
		foreach (string n in new[] { "Damage", "Accuracy", "FireRate", "Recoil", "Reload" }) Sb.S(n, tech);
		foreach (string n in new[] { "GunName", "StarNum", "GunDesc", "GunAmmo" }) Sb.T(n, t);
		Sb.BT("btnBuyAmmo", t);
		Sb.B("btnPreview", t);
		Sb.Equip("btnEquip", t);
		Sb.Equip("btnUpgrade", t);
		Sb.U("BottomGunContent", t);
		// GunRotationInput pairs an Image with Dragable. A drag command naming it sends its events
		// to whichever handlers Pointer finds on it or its parents.
		Build.Ui("GunRotationInput", t, typeof(Image), typeof(Dragable));
		s.gameObject.SetActive(false);
	}

	static void Store(Transform canvas)
	{
		StoreScene s = Sb.Root<StoreScene>("StoreScene", canvas);
		Transform t = s.transform;
		// All four tabs join one ToggleGroup and tabBoost is switched on first. This matches the
		// panels: Item, Cash and Gold start hidden, while BoostContent stays shown.
		Transform tabs = Build.Ui("Tabs", t, typeof(ToggleGroup)).transform;
		Toggle[] tg = new Toggle[4];
		string[] names = { "tabBoost", "tabItem", "tabCash", "tabGold" };
		for (int i = 0; i < 4; i++)
		{
			tg[i] = Sb.Root<Toggle>(names[i], tabs);
			tg[i].group = tabs.GetComponent<ToggleGroup>();
		}
		tg[0].isOn = true;
		s.tabBoost = tg[0]; s.tabItem = tg[1]; s.tabCash = tg[2]; s.tabGold = tg[3];
		s.boostTop = Sb.U("BoostTop", t);
		s.playerBoostContainer = Sb.U("PlayerBoostContainer", s.boostTop);
		for (int i = 0; i < 6; i++)
		{
			Transform pb = Sb.U("Own" + i, s.playerBoostContainer);
			Sb.T("Amount", pb); Sb.I("IconInf", pb);
		}
		s.boostContent = Sb.U("BoostContent", t);
		s.boostContainer = Sb.U("BoostContainer", s.boostContent);
		for (int i = 0; i < 6; i++)
		{
			Transform b = Sb.U("Boost" + i, s.boostContainer);
			b.gameObject.AddComponent<StoreBoost>();
			Sb.I("Icon", b); Sb.I("IconInf", b); Sb.T("Amount", b);
			Button buy = Sb.B("btnBuy", b);
			Sb.T("Price", buy.transform);
			// idx is a fresh copy on each pass. The for loop's i is a single variable, so a lambda
			// capturing it would see 6 for every button; with idx, Boost0 to Boost5 call
			// OnClickBoostBuy with 0 to 5.
			int idx = i;
			buy.onClick.AddPersistentListener(s, x => x.OnClickBoostBuy(idx));
		}
		s.item = Sb.Off(Sb.U("Item", t));
		Sb.T("GrenadeAmount", s.item); Sb.T("MedKitAmount", s.item);
		Transform items = Sb.U("ItemContainer", s.item);
		// Builds eight Item tiles here, then six Cash and six Gold tiles, all through Tile.
		for (int i = 0; i < 8; i++) Sb.Tile("Item" + i, items);
		s.cash = Sb.Off(Sb.U("Cash", t));
		s.gold = Sb.Off(Sb.U("Gold", t));
		Transform cc = Sb.U("CashContainer", s.cash), gc = Sb.U("GoldContainer", s.gold);
		for (int i = 0; i < 6; i++) { Sb.Tile("Cash" + i, cc); Sb.Tile("Gold" + i, gc); }
		s.gameObject.SetActive(false);
	}

	static void MissionResult(Transform canvas)
	{
		MissionResultScene r = Sb.Root<MissionResultScene>("MissionResultScene", canvas);
		Transform t = r.transform;
		r.txtMissionSuccess = Sb.T("MissionSuccess", t);
		r.txtMission = Sb.T("Mission", t);
		// Three rows, Item1 to Item3, start hidden and are titled Killed, Head shots and Rewards.
		// The third row holds both the mission and the total gold, dollar and exp entries.
		Transform[] rows = new Transform[3];
		string[] titles = { "Killed", "Head shots", "Rewards" };
		for (int i = 0; i < 3; i++)
		{
			rows[i] = Sb.Off(Sb.U("Item" + (i + 1), t));
			Sb.T("Title", rows[i], titles[i]); Sb.U("Nail", rows[i]);
		}
		r.item1 = rows[0]; r.item2 = rows[1]; r.item3 = rows[2];
		r.txtZombieKilled = Sb.T("ZombieKilled", rows[0]);
		r.txtHeadShots = Sb.T("HeadShots", rows[1]);
		r.missionGold = Sb.T("MissionGold", rows[2]).transform;
		r.missionDollar = Sb.T("MissionDollar", rows[2]).transform;
		r.missionExp = Sb.T("MissionExp", rows[2]).transform;
		Transform[] totals = new Transform[3];
		string[] tn = { "TotalGold", "TotalDollar", "TotalExp" };
		// Each total is a container with a Price label; only the containers are wired into the
		// screen.
		for (int i = 0; i < 3; i++) { totals[i] = Sb.U(tn[i], rows[2]); Sb.T("Price", totals[i]); }
		r.totalGold = totals[0]; r.totalDollar = totals[1]; r.totalExp = totals[2];
		r.btnOK = Sb.B("btnOK", t);
		r.gameObject.SetActive(false);
	}

	static void MainBase(Transform canvas)
	{
		MainBaseScene s = Sb.Root<MainBaseScene>("MainBaseScene", canvas);
		Transform t = s.transform;
		// FlyingCam carries its own Camera inside the UI screen.
		s.flyingCam = Build.Go("FlyingCam", t, typeof(Camera), typeof(CameraJingleHintJoin)).GetComponent<Camera>();
		s.camTarget = Build.Go("CamTarget", t).transform;
		s.models = Build.Go("Models", t).transform;
		// Models gets the same three slot names as the base defense scene's MainBaseSlotInfo, each
		// with CamPos and CamLook.
		foreach (string n in new[] { "Turrel1", "Turrel2", "Wall" })
		{
			Transform slot = Build.Go(n, s.models).transform;
			Build.Go("CamPos", slot); Build.Go("CamLook", slot);
		}
		Sb.U("Content", Sb.U("HorizontalBar", t));
		Sb.U("Content", Sb.U("VerticalBar", t));
		// The chained assignment stores the hidden top layer both in the field and in the local
		// top.
		Transform top = s.mainBaseTopLayer = Sb.Off(Sb.U("MainBaseTopLayer", t));
		Transform blue = Sb.B("btnBlue", top).transform;
		Sb.T("Equip", blue, "Equip"); Sb.T("Equiped", blue, "Equiped");
		Transform red = Sb.B("btnRed", top).transform;
		// btnRed holds a Max label, an Upgrade group with UpgradePrice and a BuyNow group with
		// Price.
		Sb.T("Max", red, "Max"); Sb.T("UpgradePrice", Sb.U("Upgrade", red)); Sb.T("Price", Sb.U("BuyNow", red));
		Sb.T("Name", top); Sb.T("StarNum", top); Sb.T("Desc", top); Sb.I("Star", top); Sb.U("PropContainer", top);
		s.gameObject.SetActive(false);
	}
}
