// The mission scenes (one builder for every mapName of ZCMapData).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Reads the map list from the ZCMapData text resource and registers every entry's mapName
	/// against the same Battle builder, so every mission scene gets one identical layout. If the
	/// resource is absent, Resources.Load returns null and reading .text throws before any map is
	/// registered.
	/// </summary>
	static void RegisterBattleScenes()
	{
		string json = ((TextAsset)Resources.Load("Misc/ZCMapData")).text;
		foreach (MapDataParser.Map map in JsonUtility.FromJson<MapDataParser.MapData>(json).maps)
			Engine.RegisterScene(map.mapName, Battle);
	}

	/// <summary>
	/// Returns the object it was given, so it can wrap Build.Go and At in one expression.
	/// </summary>
	static GameObject Tagged(GameObject g, string tag) { g.tag = tag; return g; }

	/// <summary>
	/// Sets the world position, not the local one, so a child's local offset depends on where its
	/// parent stands; rotation is left untouched.
	/// </summary>
	static GameObject At(GameObject g, float x, float y, float z) { g.transform.position = new Vector3(x, y, z); return g; }

	// The player stands at the origin looking along +z; zombies come from the spawn points 20 m ahead to walkerDestination 3 m ahead.
	// The player as every non-menu scene has it: the container with the weapons' "Player", the grenade thrower and the camera.
	static GameObject PlayerRig()
	{
		// The container stands at eye height 1.6 m above the origin; the camera and thrower get no
		// position of their own, so as children they sit at that same point.
		GameObject container = At(Tagged(Build.Go("PlayerContainer", null, typeof(global::Player)), "Player"), 0, 1.6f, 0);
		container.layer = LayerMask.NameToLayer("player");
		Build.Go("Player", container.transform);
		// Both the thrower and its grenade are built inactive. The grenade is placed in world
		// coordinates, a little right of, below and ahead of the eye point, and its Transform is
		// handed to the thrower.
		GameObject thrower = Build.Inactive(Build.Go("GrenadeThrower", container.transform, typeof(GrenadeThrower)));
		thrower.GetComponent<GrenadeThrower>().grenade = Build.Inactive(At(Build.Go("Grenade", thrower.transform), 0.3f, 1.3f, 0.5f)).transform;
		container.GetComponent<global::Player>().grenadeThrower = thrower.GetComponent<GrenadeThrower>();
		// The MainCamera tag is the one Unity's Camera.main looks up.
		GameObject cam = Tagged(Build.Go("Main Camera", container.transform, typeof(Camera), typeof(AlphaGlowScreenFx), typeof(CameraShake), typeof(SlowMoCam)), "MainCamera");
		cam.GetComponent<AlphaGlowScreenFx>().glowMaterial = new Material();
		// Returns the camera rather than the container because Battle wires this Camera into
		// CameraMan; Training and MainBase ignore the result.
		return cam;
	}

	static void Battle()
	{
		Build.Go("Creator", null, typeof(Creator));
		GameObject cam = PlayerRig();
		At(Build.Go("walkerDestination", null), 0, 0, 3);
		// Both spawn points share the spawnPoint tag and stand 6 m apart, at x = -3 and x = 3.
		At(Tagged(Build.Go("SpawnPoint1", null), "spawnPoint"), -3, 0, 20);
		At(Tagged(Build.Go("SpawnPoint2", null), "spawnPoint"), 3, 0, 20);
		// Five objects share the markPoint tag and differ only by name. BatPoint_1 to BatPoint_3
		// come ever closer, from 25 m out and 6 m up to 1 m in front of the eye at 1.6 m.
		At(Tagged(Build.Go("BatPoint_1", null), "markPoint"), 0, 6, 25);
		At(Tagged(Build.Go("BatPoint_2", null), "markPoint"), 2, 4, 12);
		At(Tagged(Build.Go("BatPoint_3", null), "markPoint"), 0, 1.6f, 1);
		// NemesisDrop hangs 15 m above a point 10 m out; NemesisFlee lies 40 m out, twice the
		// spawn distance.
		At(Tagged(Build.Go("NemesisDrop", null), "markPoint"), 0, 15, 10);
		At(Tagged(Build.Go("NemesisFlee", null), "markPoint"), 0, 0, 40);
		Build.Go("WalkerSpawner", null, typeof(WalkerSpawner));
		Build.Go("BalanceFactor", null, typeof(BalanceFactor));
		// The target is at the camera's own height, 10 m ahead, so a camera aimed at it looks
		// level along +z.
		GameObject target = At(Build.Go("CameraTarget", null, typeof(CameraTarget)), 0, 1.6f, 10);
		CameraMan man = Build.Go("CameraMan", null, typeof(CameraMan)).GetComponent<CameraMan>();
		man.currentCamera = cam.GetComponent<Camera>();
		man.camTarget = target.GetComponent<CameraTarget>();

		// Director owns the Barrels container, and the director sits at the origin, so the
		// barrels' world positions equal their local ones.
		GameObject director = Build.Go("Director", null, typeof(Director));
		Transform barrels = Build.Go("Barrels", director.transform).transform;
		for (int i = 0; i < 2; i++)
		{
			// i = 0 gives FlameBarrel1 at x = -2 and i = 1 gives FlameBarrel2 at x = 2. Both stand
			// 0.5 m up and 6 m out, between the walker destination and the spawn points.
			GameObject barrel = At(Build.Go("FlameBarrel" + (i + 1), barrels, typeof(BoxCollider), typeof(MeshRenderer), typeof(FlameBarrel)), i == 0 ? -2 : 2, 0.5f, 6);
			barrel.layer = LayerMask.NameToLayer("dynamic_object");
		}
		director.GetComponent<Director>().barrelsContainer = barrels;

		// The HUD is built last, after the world objects; Training and MainBase build the same
		// HUD.
		HudCanvas();
	}

	/// <summary>
	/// Builds the shared in-game HUD under a 1280x720 Canvas and wires its children into the
	/// IngameHUD fields. Objects made with Build.Inactive or SetActive(false) stay hidden until
	/// other code turns them on.
	/// </summary>
	static void HudCanvas()
	{
		GameObject canvas = Build.Ui("Canvas", null, typeof(Canvas));
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
		Build.Ui("FPSAimInput", canvas.transform, typeof(FPSAimInput));
		Transform hud = Build.Ui("IngameHUD", canvas.transform).transform;
		Transform fx = Build.Ui("Fx", hud).transform;
		Build.Ui("Flare", fx, typeof(Image));
		Build.Ui("Blood", fx, typeof(Image));
		Transform cross = Build.Ui("CrossHair", hud).transform;
		foreach (string side in new[] { "Left", "Right", "Top", "Bottom" })
			Build.Ui(side, cross, typeof(Image));
		Build.Btn("btnBack", hud);
		// IngameHUD sits on the IngameHUD object itself, so its fields point at its own children.
		IngameHUD h = hud.gameObject.AddComponent<IngameHUD>();
		h.bloodyCamera = Build.Inactive(Build.Ui("BloodyCamera", hud, typeof(Image))).transform;
		h.txtMissionInfo = Build.Inactive(Build.Ui("txtMissionInfo", hud)).transform;
		Build.Label("CText", h.txtMissionInfo).gameObject.AddComponent<CText>();
		h.HPAndArmor = Build.Ui("HPAndArmor", hud).transform;
		h.hpSlider = Build.Ui("hpSlider", h.HPAndArmor, typeof(Slider)).GetComponent<Slider>();
		h.armorSlider = Build.Ui("armorSlider", h.HPAndArmor, typeof(Slider)).GetComponent<Slider>();
		h.topGunIcon = Build.Ui("topGunIcon", hud).transform;
		Transform gun = Build.Ui("Gun", h.topGunIcon).transform;
		h.imgGunIcon = Build.Ui("imgGunIcon", gun, typeof(Image)).GetComponent<Image>();
		h.txtAmmo1 = Build.CText("txtAmmo1", gun);
		h.txtAmmo2 = Build.CText("txtAmmo2", gun);
		h.imgInf = Build.Inactive(Build.Ui("imgInf", gun, typeof(Image))).GetComponent<Image>();
		h.btnBuyAmmo = Build.Btn("btnBuyAmmo", gun);
		// outOfAmmo gets its caption now and is hidden on the next line. Build.Inactive takes a
		// GameObject, so the CText's gameObject is deactivated directly.
		h.outOfAmmo = Build.CText("outOfAmmo", gun, "Out of ammo");
		h.outOfAmmo.gameObject.SetActive(false);
		// These three buttons get an Image and a HoldDownableButton instead of going through
		// Build.Btn, so they carry no Button component.
		h.btnFire = Build.Ui("btnFire", hud, typeof(Image), typeof(HoldDownableButton)).GetComponent<HoldDownableButton>();
		h.btnReload = Build.Ui("btnReload", hud, typeof(Image), typeof(HoldDownableButton)).GetComponent<HoldDownableButton>();
		h.btnChangeWeapon = Build.Ui("btnChangeWeapon", hud, typeof(Image), typeof(HoldDownableButton)).GetComponent<HoldDownableButton>();
		h.btnAim = Build.Btn("btnAim", hud);
		h.btnGrenade = Build.Btn("btnGrenade", hud);
		h.txtGrenade = Build.CText("txtGrenade", h.btnGrenade.transform);
		h.btnGrenadeLaunch = Build.Btn("btnGrenadeLaunch", hud);
		h.btnGrenadeLaunch.gameObject.AddComponent<RadialFill>();
		h.btnMedkit = Build.Btn("btnMedkit", hud);
		h.txtMedkit = Build.CText("txtMedkit", h.btnMedkit.transform);
		h.btnPause = Build.Btn("btnPause", hud);
		h.rightCornerBlock = Build.Btn("rightCornerBlock", hud);
		h.lockHUD = Build.Inactive(Build.Ui("lockHUD", hud, typeof(Image)));
		h.trainingLife = Build.Ui("trainingLife", hud).transform;
		Transform list = Build.Ui("List", h.trainingLife).transform;
		for (int i = 1; i <= 3; i++)
			Build.Ui("Life" + i, list, typeof(Toggle));
		// The dialog and loading layers come after IngameHUD among the Canvas children, so they
		// draw above it. Here btnBlock stays active, while Waiting starts hidden.
		Build.Btn("btnBlock", Build.Ui("DialogLayer", canvas.transform).transform);
		Build.Inactive(Build.Btn("Waiting", Build.Ui("LoadingLayer", canvas.transform).transform).gameObject);
	}
}
