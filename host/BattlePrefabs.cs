// The battle's prefabs: guns with their hands, in-game weapons, bullets and effects, HUD items.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	/// <summary>
	/// Each path is registered with its own builder; every gun goes through Gun, so the same path
	/// rule and child layout apply to all nine.
	/// </summary>
	static void RegisterBattle()
	{
		// Gun prefixes the name with "Misc/", so this one registers as "Misc/Glock_WithHand", with
		// GunGlock added to the root.
		Gun("Glock_WithHand", typeof(GunGlock));
		Gun("KSG_WithHand", typeof(GunKSG));
		Gun("M4A1_WithHand", typeof(GunM4A1));
		Gun("M4A1VIP_WithHand", typeof(GunM4A1VIP));
		Gun("P90_WithHand", typeof(GunP90));
		Gun("P90VIP_WithHand", typeof(GunP90VIP));
		Gun("AK47_WithHand", typeof(GunAK47));
		Gun("AK47VIP_WithHand", typeof(GunAK47VIP));
		Gun("Tesla_WithHand", typeof(GunTesla));
		// The Katana is tagged and animated like the guns and shares their clip table, which holds
		// its Atk and Atk2 states, but it gets no barrel, clip or receiver children.
		Engine.RegisterPrefab("InGameWeapon/Katana", () =>
		{
			GameObject k = Build.Go("Katana", null, typeof(Animator), typeof(Katana));
			k.tag = "weapon";
			// GunClips runs inside the builder, so each built object gets a controller of its own
			// rather than a shared one.
			k.GetComponent<Animator>().standInController = GunClips();
			Build.Go("Model", k.transform);
			return k;
		});
		Engine.RegisterPrefab("InGameWeapon/Grenade", () => Build.Go("Grenade", null, typeof(Rigidbody)));
		Engine.RegisterPrefab("Misc/Bullet", () =>
		{
			GameObject b = Build.Go("Bullet", null, typeof(LineRenderer), typeof(SlowMoBullet));
			// The trail is parented under the bullet, so it moves with it, and its transform is
			// handed to SlowMoBullet.
			b.GetComponent<SlowMoBullet>().trail = Build.Go("Trail", b.transform).transform;
			return b;
		});
		Engine.RegisterPrefab("Misc/BulletLine", () => Build.Go("BulletLine", null, typeof(LineRenderer)));
		// Each effect object is named after the part past the first slash: "Fx/GunSpark" gives
		// "GunSpark". Without a slash, IndexOf gives -1, and -1 + 1 keeps the whole name.
		foreach (string name in new[] { "Misc/BulletHole", "Misc/GunFlare", "Misc/Fx_BulletHitBlood", "Fx/GrenadeExplo", "Fx/GunSpark", "Fx/FX_Explosion_gas", "Fx/fx_boomer_explosion" })
		{
			// Each builder captures this per-iteration copy, so each one names its own effect.
			string n = name;
			Engine.RegisterPrefab(n, () => Build.Go(n.Substring(n.IndexOf('/') + 1), null));
		}
		// Build.Ui adds a RectTransform first, so these two are UI objects carrying an Image.
		Engine.RegisterPrefab("Misc/Fx_CameraBlood", () => Build.Ui("Fx_CameraBlood", null, typeof(Image)));
		Engine.RegisterPrefab("Fx/HeadShot", () => Build.Ui("HeadShot", null, typeof(Image)));
		Engine.RegisterPrefab("UI/PriceCost", () =>
		{
			GameObject root = Build.Ui("PriceCost", null);
			Transform cost = Build.Ui("PriceCost", root.transform).transform;
			// The dollar icon and the Amount label sit under an inner "PriceCost" child of the
			// root, and the icon starts inactive.
			Build.Inactive(Build.Ui("IconDollar", cost, typeof(Image)));
			Build.Label("Amount", cost).gameObject.AddComponent<CText>();
			return root;
		});
	}

	// A gun with its hands: the pipeline's gadgets as the code finds them (GunClip and BallisticReceiver directly under the tagged root).
	static void Gun(string name, Type gunClass)
	{
		Engine.RegisterPrefab("Misc/" + name, () =>
		{
			GameObject g = Build.Go(name, null, typeof(Animator), gunClass);
			g.tag = "weapon";
			g.GetComponent<Animator>().standInController = GunClips();
			Transform barrel = Build.Go("Barrel", g.transform).transform;
			// The barrel sits 1.5 up and 0.5 ahead of the gun's root, and the tip and any variant
			// extras hang from it.
			barrel.localPosition = new Vector3(0, 1.5f, 0.5f);
			Build.Go("BallisticBarrelTip", barrel, typeof(BallisticBarrelTip));
			Build.Go("GunClip", g.transform, typeof(GunClip));
			Build.Go("BallisticReceiver", g.transform, typeof(BallisticReceiver));
			Build.Go("BarrelFilter", g.transform, typeof(BarrelFilter));
			Build.Go("BulletTracer", g.transform, typeof(BulletTracer));
			Build.Go("Model", g.transform);
			// The type tests are exact equality, so only these three classes get extras; a
			// subclass of any of them would not.
			if (gunClass == typeof(GunP90VIP))
				Build.Go("LaserRay", barrel, typeof(LineRenderer), typeof(LaserRay));
			if (gunClass == typeof(GunM4A1VIP))
				Build.Go("GrenadeLauncher", barrel, typeof(GrenadeLauncher));
			if (gunClass == typeof(GunTesla))
			{
				Tesla_Barrel tesla = Build.Go("TeslaBarrel", barrel, typeof(Tesla_Barrel)).GetComponent<Tesla_Barrel>();
				tesla.source = barrel;
				// The array is sized to the loop's count of 3, filled with lines named
				// SingleElectricLine1 to SingleElectricLine3 under the Tesla barrel.
				tesla.elecs = new Single_Electric_Line[3];
				for (int i = 0; i < 3; i++)
					tesla.elecs[i] = Build.Go("SingleElectricLine" + (i + 1), tesla.transform, typeof(LineRenderer), typeof(Single_Electric_Line)).GetComponent<Single_Electric_Line>();
			}
			return g;
		});
	}

	// The hands' clips: shoot, reload (with the reload sounds' events), put down and up; the KSG loads shell by shell, the Katana slashes.
	static AnimatorStandInController GunClips()
	{
		AnimatorStandInController c = new AnimatorStandInController();
		c.AddState("Idle", 1f, true);
		c.AddState("Shoot", 0.167f);
		// The three reload events fall at 0.3, 1.2 and 1.9 s of the 2.3 s clip.
		c.AddState("Reload", 2.3f).AddEvent(0.3f, "OnAnimReloadClipOut").AddEvent(1.2f, "OnAnimReloadClipIn").AddEvent(1.9f, "OnAnimReloadDeploy");
		c.AddState("PutDown", 0.625f);
		c.AddState("PutUp", 1f);
		c.AddState("Reload 1", 0.625f);
		c.AddState("Reload 2", 1.417f).AddEvent(0.5f, "OnAnimKSGReload");
		c.AddState("GrenadeLaunch", 0.5f);
		c.AddState("Atk", 0.458f);
		c.AddState("Atk2", 0.5f);
		// Every state can be entered from any state by the trigger of its own name.
		foreach (string s in new[] { "Idle", "Shoot", "Reload", "PutDown", "PutUp", "Reload 1", "Reload 2", "GrenadeLaunch", "Atk", "Atk2" })
			c.OnTrigger(AnimatorStandInController.Any, s, s);
		// PutDown, "Reload 1" and "Reload 2" are left out of this list, so this table gives them
		// no return to Idle.
		foreach (string s in new[] { "Shoot", "Reload", "PutUp", "GrenadeLaunch", "Atk", "Atk2" })
			c.AtEnd(s, "Idle");
		return c;
	}
}
