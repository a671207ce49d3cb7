// The prefabs the menu loads: dialogs, misc resources and UI items of the map, mission info and loadout screens.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
	/// <summary>
	/// Each registration maps a Resources path to a factory lambda, so every load builds a fresh
	/// object. Each dialog has its component at the root, with its fields wired to its own
	/// children.
	/// </summary>
	static void RegisterMenu()
	{
		Engine.RegisterPrefab("Misc/LevelChoose", () =>
		{
			// LevelChoose is a Button root carrying the LevelChoose component and one CText child
			// named CText.
			GameObject g = Build.Btn("LevelChoose", null).gameObject;
			g.AddComponent<LevelChoose>();
			Build.CText("CText", g.transform);
			return g;
		});
		Engine.RegisterPrefab("UI/DialogOK", () =>
		{
			DialogOK d = Build.Ui("DialogOK", null, typeof(DialogOK)).GetComponent<DialogOK>();
			d.desc = Build.CText("Desc", d.transform);
			d.btnOK = Build.Btn("btnOK", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogYesNo", () =>
		{
			DialogYesNo d = Build.Ui("DialogYesNo", null, typeof(DialogYesNo)).GetComponent<DialogYesNo>();
			d.desc = Build.CText("Desc", d.transform);
			d.btnYes = Build.Btn("btnYes", d.transform);
			d.btnNo = Build.Btn("btnNo", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogDailyBonus", () =>
		{
			DialogDailyBonus d = Build.Ui("DialogDailyBonus", null, typeof(DialogDailyBonus)).GetComponent<DialogDailyBonus>();
			d.rewardContainer = Build.Ui("Rewards", d.transform).transform;
			// Builds five identical entries, Day1 to Day5, each with Icon, Day, Count and Selected
			// children; only their container is wired into the dialog.
			for (int i = 1; i <= 5; i++)
			{
				Transform t = Build.Ui("Day" + i, d.rewardContainer).transform;
				Build.Ui("Icon", t, typeof(Image));
				Build.CText("Day", t);
				Build.CText("Count", t);
				Build.Ui("Selected", t, typeof(Image));
			}
			d.btnOK = Build.Btn("btnOK", d.transform);
			d.btnCancel = Build.Btn("btnCancel", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogEquipWeapon", () =>
		{
			DialogEquipWeapon d = Build.Ui("DialogEquipWeapon", null, typeof(DialogEquipWeapon)).GetComponent<DialogEquipWeapon>();
			d.slot1 = EquipSlot("Slot1", d.transform);
			d.slot2 = EquipSlot("Slot2", d.transform);
			d.btnOK = Build.Btn("btnOK", d.transform);
			return d.gameObject;
		});
		Engine.RegisterPrefab("UI/DialogSetting", () =>
		{
			DialogSetting d = Build.Ui("DialogSetting", null, typeof(DialogSetting)).GetComponent<DialogSetting>();
			d.btnSound = Build.Btn("btnSound", d.transform);
			Build.CText("text", d.btnSound.transform);
			d.btnMusic = Build.Btn("btnMusic", d.transform);
			Build.CText("text", d.btnMusic.transform);
			d.sliderSensitive = Build.Ui("sliderSensitive", d.transform, typeof(Slider)).GetComponent<Slider>();
			// The field btnChangeMusic gets an object named btnChangeMusic_1, and that is the name
			// tap must use.
			d.btnChangeMusic = Build.Btn("btnChangeMusic_1", d.transform);
			d.btnGetData = Build.Btn("btnGetData", d.transform);
			d.btnAccept = Build.Btn("btnAccept", d.transform);
			d.btnCancel = Build.Btn("btnCancel", d.transform);
			return d.gameObject;
		});
	}

	/// <summary>
	/// Builds one loadout slot holding a btnChange button, a GunName text and an IconGun image. The
	/// dialog receives only the slot's Transform, not its children.
	/// </summary>
	static Transform EquipSlot(string name, Transform parent)
	{
		Transform t = Build.Ui(name, parent).transform;
		Build.Btn("btnChange", t);
		Build.CText("GunName", t);
		Build.Ui("IconGun", t, typeof(Image));
		return t;
	}
}
