// The battle's prefabs: guns with their hands, in-game weapons, bullets and effects, HUD items.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	static void RegisterBattle()
	{
	}
}
