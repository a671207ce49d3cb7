// The "Menu" scene: Creator, the Canvas with its screens and layers, the tutorial.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Menu()
	{
		Build.Go("Creator", null, typeof(Creator));
	}
}
