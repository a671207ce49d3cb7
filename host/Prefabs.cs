// The prefabs the game loads with Resources.Load, built in code in their plainest form.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	/// <summary>
	/// Registers the Controller first, then the menu, shop, battle and zombie prefab groups.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterPrefab("Controller", Controller);
		RegisterMenu();
		RegisterShop();
		RegisterBattle();
		RegisterZombies();
		// Every ZCResName value whose name starts with Font_ becomes a Font named after that
		// value, registered as an asset under Misc/ plus the name.
		foreach (Constants.ZCResName font in Enum.GetValues(typeof(Constants.ZCResName)))
			if (font.ToString().StartsWith("Font_")) Engine.RegisterAsset("Misc/" + font, new Font { name = font.ToString() });
	}

	// The persistent "Controller" prefab that Creator instantiates: the game's singletons live on it.
	static GameObject Controller()
	{
		// One root carries every singleton component. ZDebug hangs below it inactive, and
		// LoadingOverlay has its own Canvas holding the tap-to-start button, the gesture, the
		// squad and two labels.
		GameObject root = Build.Go("Controller", null, typeof(global::Controller), typeof(Configurator), typeof(GameUtils), typeof(TesterComp),
			typeof(DialogMan), typeof(SceneHandler), typeof(TapjoyHandler), typeof(ZCRemoteSettings), typeof(ZCAnalyticsObject),
			typeof(SoundPlayer), typeof(ResourceLoader), typeof(TextFileDownloader), typeof(IAP));
		Build.Inactive(Build.Go("ZDebug", root.transform, typeof(ZDebug)));
		GameObject loading = Build.Ui("LoadingOverlay", root.transform, typeof(Canvas), typeof(LoadingHandler));
		Build.Btn("TapToStart", loading.transform);
		Build.Ui("HandGesture", loading.transform);
		Build.Ui("ZombieSquad", loading.transform);
		Build.Label("TxtTouchAnyWhere", loading.transform, "Touch anywhere to start");
		Build.Label("TxtLoading", loading.transform, "Loading...");
		return root;
	}
}
