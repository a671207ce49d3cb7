// The prefabs the menu loads: dialogs, misc resources and UI items of the map, mission info and loadout screens.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	static void RegisterMenu()
	{
	}
}
