// The zombie prefabs, one per kind, with their colliders, agent and animator clip tables.
using System;
using UnityEngine;

public static partial class Prefabs
{
	static void RegisterZombies()
	{
	}
}
