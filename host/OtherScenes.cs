// The other modes' scenes: Training, MainBase, and the ZombieLander and ZCTest scenes.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void RegisterOtherScenes()
	{
		Prefabs.RegisterOther();
		Engine.RegisterScene("ZCTest", ZCTestScene);
		Engine.RegisterScene("ZombieLander", ZombieLanderScene);
		Engine.RegisterScene("Training", Training);
		Engine.RegisterScene("MainBase", MainBase);
	}

	// The Tesla arc line test: the arc runs from p0 to p2 through a moving middle point.
	static void ZCTestScene()
	{
		ZCTest t = Build.Go("ZCTest", null, typeof(LineRenderer)).AddComponent<ZCTest>();
		t.p0 = Build.Go("p0", t.transform).transform;
		t.p2 = Build.Go("p2", t.transform).transform;
		t.p2.localPosition = new Vector3(5f, 0f, 0f);
	}

	// The ZombieLander prototype: the zombie walks by the inter point through the wall to the player; keys F and S hit it.
	static void ZombieLanderScene()
	{
		Enviroment env = Build.Go("Enviroment", null).AddComponent<Enviroment>();
		env.wall = Build.Go("Wall", env.transform).transform;
		env.wall.position = new Vector3(0f, 1f, 6f);
		BoxCollider wc = env.wall.gameObject.AddComponent<BoxCollider>();
		wc.size = new Vector3(6f, 2f, 0.5f);
		env.interPoints = Build.Go("interPoints", env.transform).transform;
		Build.Go("Point", env.interPoints).transform.position = new Vector3(0f, 0f, 10f);
		GameObject player = Build.Go("Player", null, typeof(BoxCollider));
		player.tag = "Player";
		player.transform.position = new Vector3(0f, 1f, 10.5f);
		GameObject z = Build.Go("ZombieLander", null, typeof(Rigidbody));
		z.AddComponent<CapsuleCollider>().isTrigger = true;
		z.AddComponent<Animator>().standInController = ZombieLanderClips();
		ZombieLander zl = z.AddComponent<ZombieLander>();
		zl.zombieID_ = Constants.ZCZombie.Walker;
		Transform hip = Build.Go("Hip", z.transform, typeof(Rigidbody)).transform;
		zl.head = Build.Go("Head", Build.Go("Neck", hip).transform).transform;
		zl.leftHand = Build.Go("LeftShoulder", hip).transform;
		zl.rightHand = Build.Go("RightShoulder", hip).transform;
		zl.leftLeg = Build.Go("LeftUpLeg", hip).transform;
		zl.rightLeg = Build.Go("RightUpLeg", hip).transform;
	}

	static AnimatorStandInController ZombieLanderClips()
	{
		AnimatorStandInController c = new AnimatorStandInController();
		c.AddState("Idle", 1f, true);
		c.AddState("Move", 1f, true, 1.2f);
		c.AddState("Attack", 1.5f).AddEvent(0.8f, "OnHit");
		c.AddState("GetHit", 0.8f);
		c.AddState("Dead", 2f);
		foreach (string s in new[] { "Move", "Attack", "GetHit", "Dead" }) c.OnTrigger(AnimatorStandInController.Any, s, s);
		c.AtEnd("Attack", "Idle").AtEnd("GetHit", "Idle");
		return c;
	}

	// Training: the dummies rise at the nubs, which stand in the player's line of sight 8 to 16 m ahead.
	static void Training()
	{
		Build.Go("Creator", null, typeof(Creator));
		PlayerRig();
		Trainer trainer = Build.Go("Trainer", null).AddComponent<Trainer>();
		trainer.spawnPoints = Build.Go("spawnPoints", trainer.transform).transform;
		for (int i = 0; i < 3; i++) At(Build.Go("nub" + (i + 1), trainer.spawnPoints), 0, 0, 8 + 4 * i);
		HudCanvas();
	}

	// Base defense: the outpost (failedPoint) at the origin, the gate 10 m ahead along +z, the spawn group 25 m out.
	static void MainBase()
	{
		Build.Go("Creator", null, typeof(Creator));
		PlayerRig();
		MainBaseHandler h = Build.Go("MainBaseHandler", null, typeof(MainBaseHandler)).GetComponent<MainBaseHandler>();
		Build.Go("SpawnTimeLineReader", h.transform, typeof(SpawnTimeLineReader));
		h.map = Build.Go("map", null).transform;
		Transform slots = Build.Go("MainBaseSlotInfo", h.map).transform;
		foreach (string name in new[] { "Turrel1", "Turrel2", "Wall" })
		{
			Transform slot = At(Build.Go(name, slots), name == "Wall" ? 0 : name == "Turrel1" ? -4 : 4, 0, name == "Wall" ? 10 : 6).transform;
			Build.Go("CamPos", slot);
			Build.Go("CamLook", slot);
		}
		h.wallPositions = At(Build.Go("wallPositions", h.map), 0, 0, 11).transform;
		for (int i = -1; i <= 1; i++) At(Build.Go("WallPosition", h.wallPositions), 3 * i, 0, 11);
		h.failedPoint = At(Build.Go("failedPoint", h.map), 0, 0, 0).transform;
		h.yardCoord = At(Build.Go("yardCoord", h.map, typeof(Coordinator)), 0, 0, 6).GetComponent<Coordinator>();
		h.yardCoord.transform.rotation = Quaternion.Euler(0, 180, 0);
		SpawnGroup group = At(Tagged(Build.Go("SpawnGroup1", h.map, typeof(SpawnGroup)), "markPoint"), 0, 0, 25).GetComponent<SpawnGroup>();
		group.transform.rotation = Quaternion.Euler(0, 180, 0);
		for (int i = -1; i <= 1; i++) At(Build.Go("SpawnPoint", group.transform), 2 * i, 0, 25);
		group.coordinator = At(Build.Go("Coordinator", h.map), 0, 0, 18).transform;
		group.coordinator.rotation = Quaternion.Euler(0, 180, 0);
		HudCanvas();
	}
}
