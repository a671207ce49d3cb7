// The prefabs of the shop, store, reward and social screens: their dialogs and UI items.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	static void RegisterShop()
	{
	}
}
