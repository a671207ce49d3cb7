// The menu's shop, store, reward and social screens, children of the Menu scene's Canvas.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildShopScreens(Transform canvas)
	{
	}
}
