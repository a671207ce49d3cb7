// The scenes the game loads by name, built in code in their plainest form.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
		RegisterBattleScenes();
		RegisterOtherScenes();
	}
}
