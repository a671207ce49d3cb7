// The other modes' prefabs: the ZombieLander heads, the training dummies (Bia), the base defense upgrades.
using System;
using UnityEngine;

public static partial class Prefabs
{
	/// <summary>
	/// Public because Scenes.RegisterOtherScenes calls it. The four turret paths share one model
	/// and differ only in the name of the root object.
	/// </summary>
	public static void RegisterOther()
	{
		Engine.RegisterPrefab("BaseDefense/BasicTurrel", () => BasicTurrelModel("BasicTurrel"));
		Engine.RegisterPrefab("BaseDefense/firerateTurrel_1", () => BasicTurrelModel("firerateTurrel_1"));
		Engine.RegisterPrefab("BaseDefense/firerateTurrel_2", () => BasicTurrelModel("firerateTurrel_2"));
		Engine.RegisterPrefab("BaseDefense/firerateTurrel_4", () => BasicTurrelModel("firerateTurrel_4"));
		Engine.RegisterPrefab("BaseDefense/BasicWall", () => Build.Go("BasicWall", null, typeof(MeshRenderer)));
		Engine.RegisterPrefab("Misc/TurrelBullet", () => Build.Go("TurrelBullet", null));
		Engine.RegisterPrefab("Misc/SkinnerHead", () => Build.Go("SkinnerHead", null, typeof(Rigidbody)));
		Engine.RegisterPrefab("Misc/SwatHead", () => Build.Go("SwatHead", null, typeof(Rigidbody)));
		for (int i = 1; i <= 4; i++)
		{
			// name is declared inside the loop body, so each lambda captures its own value, bia1
			// to bia4, rather than one shared variable.
			string name = "bia" + i;
			Engine.RegisterPrefab("Bia/" + name, () =>
			{
				GameObject b = Build.Go(name, null);
				BoxCollider c = b.AddComponent<BoxCollider>();
				// The box is 0.8 m wide, 2 m tall and 0.3 m deep, with its centre 1 m up, so its
				// bottom rests at the object's origin. The kinematic Rigidbody is not moved by
				// physics forces.
				c.center = new Vector3(0f, 1f, 0f);
				c.size = new Vector3(0.8f, 2f, 0.3f);
				b.AddComponent<Rigidbody>().isKinematic = true;
				b.AddComponent<Bia>();
				return b;
			});
		}
	}

	/// <summary>
	/// Makes a MeshRenderer child at local (0, y, z), always with x = 0; passing active = false
	/// builds it hidden.
	/// </summary>
	static Transform Child(string name, Transform parent, float y = 0f, float z = 0f, bool active = true)
	{
		GameObject g = Build.Go(name, parent, typeof(MeshRenderer));
		g.transform.localPosition = new Vector3(0f, y, z);
		g.SetActive(active);
		return g.transform;
	}

	// The gun turret: it turns its upper body and gun toward ShootTarget, the handle it moves onto its target.
	static GameObject BasicTurrelModel(string name)
	{
		GameObject t = Build.Go(name, null, typeof(BasicTurrel));
		Transform target = Child("ShootTarget", t.transform, 1f, 5f);
		foreach (string n in new[] { "LookUperBody", "LookGunRot", "LookGunRot2" }) Child(n, target);
		// Offsets add up down the chain. UpperBody is 1 m above the root and ScrewPart 0.5 m above
		// that, so GunPart, at its parent's origin, ends up 1.5 m above the turret's root.
		Transform gun = Child("GunPart", Child("ScrewPart", Child("UpperBody", t.transform, 1f), 0.5f));
		Child("GunOrigin", gun);
		// Barrel sits 1.223 m ahead of GunPart and GunTip 0.5 m beyond that, 1.723 m in all; the
		// MuzzleFlash at the tip starts hidden.
		Child("MuzzleFlash", Child("GunTip", Child("Barrel", gun, 0f, 1.223f), 0f, 0.5f), 0f, 0f, false);
		Child("Receiver", gun, 0f, 1.223f);
		return t;
	}
}
