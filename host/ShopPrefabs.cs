// The prefabs of the shop, store, reward and social screens: their dialogs and UI items.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	/// <summary>
	/// Each dialog builder makes the root with its dialog component and points the component's
	/// fields at children made under that root, so every reference stays inside the object's own
	/// hierarchy.
	/// </summary>
	static void RegisterShop()
	{
		// The registration key is spelled "DialogConfimBuy" while the object is named
		// "DialogConfirmBuy", so lookups must use the key exactly as written.
		Engine.RegisterPrefab("UI/DialogConfimBuy", () =>
		{
			DialogConfirmBuy d = Sb.Root<DialogConfirmBuy>("DialogConfirmBuy", null);
			Transform t = d.transform;
			d.txtItemName = Sb.T("ItemName", t); d.txtInfo = Sb.T("Info", t); d.img = Sb.I("Img", t);
			d.txtAmount = Sb.T("Amount", t); d.txtPrice = Sb.T("Price", t);
			d.btnYes = Sb.B("btnYes", t); d.btnNo = Sb.B("btnNo", t);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogTrainingCountDown", () =>
		{
			DialogTrainingCountDown d = Sb.Root<DialogTrainingCountDown>("DialogTrainingCountDown", null);
			d.countDownTime = Sb.T("CountDownTime", d.transform);
			d.btnOK = Sb.B("btnOK", d.transform); d.btnWatchVideo = Sb.B("btnWatchVideo", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogFirstTimeCharge", () =>
		{
			DialogFirstTimeCharge d = Sb.Root<DialogFirstTimeCharge>("DialogFirstTimeCharge", null);
			// Canvas3D and Canvas2D are separate UI children. The rotating "VipGun" is a plain
			// object under Canvas3D, and the buttons sit under Canvas2D.
			d.canvas3D = Build.Ui("Canvas3D", d.transform).GetComponent<RectTransform>();
			d.rotationObject = Build.Go("VipGun", d.canvas3D).transform;
			d.canvas2D = Build.Ui("Canvas2D", d.transform).GetComponent<RectTransform>();
			d.btnCancel = Sb.B("btnCancel", d.canvas2D); d.btnChargeNow = Sb.B("btnChargeNow", d.canvas2D);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogOfferWallFailed", () =>
		{
			DialogOfferWallFailed d = Sb.Root<DialogOfferWallFailed>("DialogOfferWallFailed", null);
			d.btnCancel = Sb.B("btnCancel", d.transform); d.btnTryAgain = Sb.B("btnTryAgain", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogGunPreviewer", () =>
		{
			DialogGunPreviewer d = Sb.Root<DialogGunPreviewer>("DialogGunPreviewer", null);
			// One "Video" UI child holds an Image, an AudioSource and a VideoPlayer, and the
			// dialog keeps only the VideoPlayer.
			d.vidPlayer = Build.Ui("Video", d.transform, typeof(Image), typeof(AudioSource), typeof(VideoPlayer)).GetComponent<VideoPlayer>();
			d.btnCancel = Sb.B("btnCancel", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogSpecialItem", () =>
		{
			DialogSpecialItem d = Sb.Root<DialogSpecialItem>("DialogSpecialItem", null);
			Transform t = d.transform;
			// The CanvasGroup is added to the dialog root itself.
			d.canvasGroup = d.gameObject.AddComponent<CanvasGroup>();
			d.itemName = Sb.T("ItemName", t); d.itemIcon = Sb.I("ItemIcon", t); d.itemBonus = Sb.T("ItemBonus", t); d.itemDesc = Sb.T("ItemDesc", t);
			d.btnOK = Sb.B("btnOK", t);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogSaleOff", () =>
		{
			DialogSaleOff d = Sb.Root<DialogSaleOff>("DialogSaleOff", null);
			Transform c3 = Sb.U("Canvas3D", d.transform), c2 = Sb.U("Canvas2D", d.transform);
			// The weapon is a plain object named "Tesla" under Canvas3D, while the glow, countdown
			// and buttons go under Canvas2D.
			d.weapon = Build.Go("Tesla", c3);
			d.glow = Sb.I("Glow", c2); d.countDown = Sb.T("CountDown", c2);
			d.saleButton = Sb.B("saleButton", c2); d.btnLater = Sb.B("btnLater", c2);
			return d.gameObject;
		});
		Engine.RegisterPrefab("Misc/GunInShop", () =>
		{
			Button b = Sb.B("GunInShop", null);
			Transform t = b.transform;
			GunInShop g = b.gameObject.AddComponent<GunInShop>();
			g.img = Sb.I("Img", t); g.selected = Sb.I("Selected", t); g.selected.gameObject.SetActive(false);
			g.redRibbon = Sb.T("RedRibbon", t, "Equipped").transform; g.greyRibbon = Sb.T("GreyRibbon", t, "Owned").transform;
			g.gunName = Sb.T("GunName", t);
			// Named returns the label's parent, so the object returned here is the parent of
			// gunName, with "Gun " as the prefix.
			return Named(g.gunName, "Gun ");
		});
		// A model prefab is registered at "WeaponInShop/" plus the sprite name of each weapon
		// whose sprite name is not empty.
		foreach (Constants.ZCWeapon w in Enum.GetValues(typeof(Constants.ZCWeapon)))
			if (Mapping.GetWeaponSprite(w) != "") Model("WeaponInShop/" + Mapping.GetWeaponSprite(w));
		Engine.RegisterPrefab("UI/Chest", () =>
		{
			Transform t = Sb.B("Chest", null).transform;
			Sb.Off(Sb.I("Icon", t).transform); Sb.Off(Sb.T("Amount", t).transform); Sb.I("ChestImg", t); Sb.Off(Sb.I("Glow", t).transform);
			return t.gameObject;
		});
		Engine.RegisterPrefab("UI/MissionItem", () =>
		{
			Transform t = Sb.U("MissionItem", null);
			Sb.B("btnGo", t); Sb.T("Title", t);
			Sb.T("Amount", Sb.U("PriceDollar", t)); Sb.T("Amount", Sb.U("PriceGold", t));
			Skulls(t);
			// An empty prefix names the entry after the mission text alone.
			return Named(Sb.T("Mission", t), "");
		});
		Engine.RegisterPrefab("UI/QuestItem", () =>
		{
			Transform t = Sb.U("QuestItem", null);
			Sb.T("Count", t); Sb.I("Icon", t); Sb.T("Amount", t);
			Sb.BT("btnClaim", t); Sb.B("btnClaimRed", t);
			return Named(Sb.T("Title", t), "Quest ");
		});
		Engine.RegisterPrefab("UI/ArchievementItem", () =>
		{
			Transform t = Sb.U("ArchievementItem", null);
			Skulls(t); Sb.T("Title", t); Sb.T("Price", t); Sb.S("Slider", t);
			Sb.B("btnClaim", t); Sb.B("btnClaimRed", t);
			return t.gameObject;
		});
		Engine.RegisterPrefab("UI/CouponInvFrame", () =>
		{
			Transform t = Sb.U("CouponInvFrame", null);
			Sb.I("Thump", t); Sb.T("Bonus", t); Sb.T("TextAmount", t); Sb.B("btnUseNow", t);
			return Named(Sb.T("Desc", t), "");
		});
		Engine.RegisterPrefab("UI/MainBaseUpgradeSlot", () =>
		{
			Button b = Sb.B("MainBaseUpgradeSlot", null);
			// The caption's parent gets the name, with "Slot " as the prefix.
			return Named(Sb.T("Caption", b.transform), "Slot ");
		});
		Engine.RegisterPrefab("UI/MainBaseUpgradeItem", () =>
		{
			Transform t = Sb.B("MainBaseUpgradeItem", null).transform;
			Sb.I("Icon", t);
			Transform r = Sb.U("RuyBang", t);
			Sb.T("Equip", r, "Equipped"); Sb.T("NotEquip", r, "Owned");
			return Named(Sb.T("Name", t), "Upgrade ");
		});
		Engine.RegisterPrefab("UI/PropertiesBar", () =>
		{
			Transform t = Sb.U("PropertiesBar", null);
			Sb.T("PropName", t); Sb.S("Slider", t);
			return t.gameObject;
		});
	}

	// the list entry that holds `label` is named prefix + its text once shown
	static GameObject Named(CText label, string prefix)
	{
		// The component goes on the label's parent, and that parent is what the prefab builder
		// returns.
		HostNameFromText n = label.transform.parent.gameObject.AddComponent<HostNameFromText>();
		// The label object must also carry a Text, since the CText component is read through it.
		n.source = label.GetComponent<Text>();
		n.prefix = prefix;
		return n.gameObject;
	}

	// a 3-D model: an object with a mesh renderer child
	static void Model(string path)
	{
		Engine.RegisterPrefab(path, () =>
		{
			// The name is the part of the path past the first slash, as in the battle effects.
			GameObject g = Build.Go(path.Substring(path.IndexOf('/') + 1), null);
			// The child gets a MeshRenderer only; no MeshFilter is added here.
			Build.Go("Mesh", g.transform, typeof(MeshRenderer));
			return g;
		});
	}

	static void Skulls(Transform t)
	{
		// The container gets three children, Skull0 to Skull2.
		Transform s = Sb.U("YelloSkullContainer", t);
		for (int i = 0; i < 3; i++) Sb.Off(Sb.I("Skull" + i, s).transform);
	}
}
