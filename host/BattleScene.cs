// The mission scenes (one builder for every mapName of ZCMapData).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void RegisterBattleScenes()
	{
	}
}
