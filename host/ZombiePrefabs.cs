// The zombie prefabs, one per kind, with their colliders, agent and animator clip tables.
// A zombie stands on its root (feet at y 0, facing +z): body and limb boxes named as BaseZombie.GetHitLimp reads them (Default layer: the guns'
// rays skip only "player"), the "Hip" Rigidbody, and the head tagged as the weak spot. Looking straight ahead from 1.6 m hits the chest; the head is above.
using System;
using UnityEngine;
using UnityEngine.AI;
using Clips = UnityEngine.AnimatorStandInController;

public static partial class Prefabs
{
	static void RegisterZombies()
	{
		foreach (Type kind in new[] { typeof(Walker), typeof(Skinner), typeof(Swat), typeof(Witcher) })
		{
			Func<GameObject> build = () => Walking(kind);
			Engine.RegisterPrefab("Misc/" + kind.Name, build);
			Engine.RegisterPrefab("Characters/" + kind.Name, build);
		}
		Engine.RegisterPrefab("Misc/Creeper", Creeper);
		Engine.RegisterPrefab("Misc/Boomer", Boomer);
		Engine.RegisterPrefab("Misc/Bat", Bat);
		Engine.RegisterPrefab("Misc/Nemesis", Nemesis);
		Engine.RegisterPrefab("Characters/Nemesis", Nemesis);
	}

	// Every state is entered by the trigger of its name, from any state.
	static Clips Triggered(Clips c)
	{
		foreach (Clips.State s in c.states)
			c.OnTrigger(Clips.Any, s.name, s.name);
		return c;
	}

	static GameObject Zombie(Type kind, Clips clips, float speed, float scale = 1f)
	{
		GameObject root = Build.Go(kind.Name, null, typeof(Animator), typeof(NavMeshAgent), kind);
		root.tag = "zombie";
		root.GetComponent<Animator>().standInController = clips;
		root.GetComponent<NavMeshAgent>().speed = speed;
		root.GetComponent<NavMeshAgent>().stoppingDistance = 0.5f;
		root.transform.localScale = Vector3.one * scale;
		return root;
	}

	static GameObject Part(string name, Transform parent, float x, float y, Vector3 size)
	{
		GameObject g = Build.Go(name, parent, typeof(BoxCollider));
		g.transform.localPosition = new Vector3(x, y, 0);
		g.GetComponent<BoxCollider>().size = size;
		return g;
	}

	static void Body(Transform upper, Transform lower)
	{
		GameObject hip = Part("Hip", lower, 0, 0.95f, new Vector3(0.4f, 0.3f, 0.25f));
		hip.AddComponent<Rigidbody>().isKinematic = true;
		// as ragdoll bones, the upper body hangs from the hip: a dead body falls out of the line of fire; a living one is animated (kinematic)
		float y = 0f;
		if (upper == lower) { upper = hip.transform; y = 0.95f; }
		Part("Spine", upper, 0, 1.35f - y, new Vector3(0.45f, 0.7f, 0.25f));
		Part("Head", upper, 0, 1.85f - y, new Vector3(0.3f, 0.3f, 0.3f)).tag = "zombieVulnerableSpot";
		Part("LeftArm", upper, -0.32f, 1.3f - y, new Vector3(0.15f, 0.6f, 0.15f));
		Part("RightArm", upper, 0.32f, 1.3f - y, new Vector3(0.15f, 0.6f, 0.15f));
		Part("LeftLeg", lower, -0.12f, 0.4f, new Vector3(0.18f, 0.8f, 0.18f));
		Part("RightLeg", lower, 0.12f, 0.4f, new Vector3(0.18f, 0.8f, 0.18f));
	}

	// Walker, Skinner, Swat, Witcher: walk, then attack in a loop; OnHit is the blow.
	static GameObject Walking(Type kind)
	{
		Clips c = new Clips();
		c.AddState("Idle", 1f, true);
		c.AddState("Move", 1f, true);
		c.AddState("Attack", 2f, true).AddEvent(1f, "OnHit");
		GameObject root = Zombie(kind, Triggered(c), 1.5f);
		Body(root.transform, root.transform);
		return root;
	}

	// Creeper: Update starts each attack; OnHit is its blow, "Dame" the flinch.
	static GameObject Creeper()
	{
		Clips c = new Clips();
		c.AddState("Idle", 1f, true);
		c.AddState("Walk", 1f, true);
		c.AddState("Attack", 1.2f).AddEvent(0.6f, "OnHit");
		c.AddState("Dame", 0.75f);
		Triggered(c).AtEnd("Attack", "Idle").AtEnd("Dame", "Idle");
		GameObject root = Zombie(typeof(global::Creeper), c, 1f);
		Body(root.transform, root.transform);
		return root;
	}

	// Boomer: its walk's root motion sets the agent's speed (OnAnimatorMove); the attack clip ends in the blast.
	static GameObject Boomer()
	{
		Clips c = new Clips();
		c.AddState("Idle", 1f, true);
		c.AddState("Move", 1f, true, 1.2f);
		c.AddState("Attack", 1.5f).AddEvent(1.5f, "OnAnimExploseEnd");
		GameObject root = Zombie(typeof(global::Boomer), Triggered(c), 0f);
		global::Boomer b = root.GetComponent<global::Boomer>();
		b.upper = Build.Go("Upper", root.transform).transform;
		b.lower = Build.Go("Lower", root.transform).transform;
		Body(b.upper, b.lower);
		return root;
	}

	static GameObject Bat()
	{
		GameObject root = Build.Go("Bat", null, typeof(global::Bat));
		root.tag = "zombie";
		GameObject hip = Build.Go("Hip", root.transform, typeof(Rigidbody), typeof(SphereCollider));
		hip.GetComponent<SphereCollider>().radius = 0.25f;
		hip.GetComponent<Rigidbody>().isKinematic = true;
		return root;
	}

	// Nemesis: falls (root Rigidbody and box) until it lands, then runs at the player by root motion and smashes; its colliders are under "Boss".
	static GameObject Nemesis()
	{
		Clips c = new Clips();
		c.AddState("Idle", 1f, true);
		c.AddState("Landing", 1f);
		c.AddState("Run", 1f, true, 3.5f);
		c.AddState("Smash", 1f);
		c.AddState("GetHit", 0.8f);
		Triggered(c).AtEnd("Landing", "Idle").AtEnd("Smash", "Idle").AtEnd("GetHit", "Idle");
		GameObject root = Zombie(typeof(global::Nemesis), c, 0f, 1.4f);
		root.GetComponent<NavMeshAgent>().enabled = false;
		root.AddComponent<Rigidbody>().useGravity = false;
		root.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
		Transform boss = Build.Go("Boss", root.transform).transform;
		Body(boss, boss);
		Build.Go("BlobShadow", root.transform);
		return root;
	}
}
