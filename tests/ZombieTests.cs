// B9, B14: the zombies of a mission come at the player and hurt it; the HUD's HP and armor bars are read from the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

public class ZombieTests
{
	// Menu → the first mission pin → accept → loadout → fight → "touch anywhere".
	const string Start = "wait 2;tap LevelChoose(Clone);wait 1;tap btnAccept;wait 1;tap btnFight;wait 3;tap TapToStart;";

	// The mission data the game takes from its cached remote copy: every level sends the waves given (field: count) at once.
	static void Missions(HostRun host, Action<JObject> editSave, params string[] waves)
	{
		JArray maps = new JArray();
		for (int level = 1; level <= 5; level++)
		{
			// Each argument is a JSON fragment such as 'walker':1, and the zero spawn time sends
			// every wave at once.
			JArray w = new JArray(waves.Select(x => JObject.Parse("{'spawnTime':'0,0'," + x + "}")));
			maps.Add(new JObject { ["level"] = level, ["mapName"] = "City", ["mapDesc"] = "", ["recommendWeapon"] = "P90",
				["reward"] = JObject.Parse("{'dollar':10,'gold':0,'exp':10}"), ["spawnData"] = new JObject { ["hitPointMul"] = 1, ["waves"] = w } });
		}
		host.ChangeSave(editSave, prefs => prefs["strings"]["missionConfieFileJson"] = new JObject { ["maps"] = maps }.ToString());
	}

	// The HUD's (hp, armor) bars of each battle screen in the output.
	static List<float[]> Bars(string output)
	{
		// The armorSlider line must come right after the hpSlider line; the invariant culture
		// keeps the dot as the decimal sign on any locale.
		return Regex.Matches(output, @"hpSlider \[slider ([\d.]+)\]\s+\S+armorSlider \[slider ([\d.]+)\]")
			.Select(m => new[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) }).ToList();
	}

	static string Watch(int seconds) { return string.Concat(Enumerable.Repeat("wait 1;screen;", seconds)); }

	[Fact]
	public void EachKindComesAtThePlayerAndHurtsItArmorFirst()
	{
		using (HostRun host = new HostRun())
		{
			host.Run("wait 1;quit");
			bool first = true;
			foreach (string kind in new[] { "walker", "skinner", "swat", "witcher", "creeper", "boomer", "bat" })
			{
				Missions(host, null, "'" + kind + "':1");
				List<float[]> bars = Bars(host.Run(Start + Watch(30) + "quit"));
				// More than five bars means the battle screens were actually reached.
				Assert.True(bars.Count > 5, kind);
				Assert.True(bars.Last()[0] < 1f, kind + " hurts");
				// Armor goes first: no screen may show hp below full while any armor remains.
				Assert.DoesNotContain(bars, b => b[0] < 1f && b[1] > 0f);
				// Only the first kind is seen with armor just emptied and hp still full, since
				// every run uses the same host and save.
				if (first)
					Assert.Contains(bars, b => b[0] == 1f && b[1] == 0f);
				first = false;
			}
		}
	}

	// Mission 3 with the P90 VIP and a big armor: the boomer's wave ends and the Nemesis drops, runs on the ground and smashes (40 a blow); once it has
	// dealt the damage its balance asks (100), the next shot makes it flee to NemesisFlee, and the walker's wave brings no second one before the
	// mission's end. The camera that flew to watch the drop is back facing ahead.
	[Fact]
	public void NemesisDropsSmashesAndFleesWhenShotAfterItsDamage()
	{
		using (HostRun host = new HostRun())
		{
			host.Run("wait 1;quit");
			// mission 3 with the P90 VIP in slot 1, the given gun (Constants.ZCWeapon) in slot 2 and a big armor
			Action<int, string[]> mission3 = (gun2, waves) => Missions(host, save =>
			{
				save["listFinishedMissionsIdx"] = new JArray(0, 1);
				save["armorRemainHP"] = 9999;
				save["listOwnedGun"] = JArray.Parse("[{'name':6,'equipped':true,'equipSlot':1,'currentBullet':500},{'name':" + gun2 + ",'equipped':true,'equipSlot':2,'currentBullet':500}]");
			}, waves);
			mission3(3, new[] { "'boomer':1", "'walker':1" });
			string burst = "hold btnFire;wait 2;release btnFire;wait 1;";
			// Splitting on "scene: " leaves the camera line shown mid-fight in s[0] and the last
			// screen in s[1].
			string[] s = host.Run(Start + "wait 14;" + string.Concat(Enumerable.Repeat(burst, 6)) + "show Main Camera;" + string.Concat(Enumerable.Repeat(burst, 16)) + "wait 20;screen;quit").Split("scene: ");
			Assert.EndsWith("facing (0.0, 0.0, 1.0)", s[0].Split('\n').Single(l => l.Contains("Main Camera: ")));
			Assert.Contains("MissionSuccess: Mission Success", s[1]);
			// the boomer, and the walker if it comes that near, hit for 30; the Nemesis gave 3 or 4 blows of 40
			int lost = 9999 - DataTests.Save(host).armorRemainHP;
			// The armor lost is 30 per boomer or walker hit (one or two) plus 40 per Nemesis blow
			// (three or four); 150 passes as 30 + 3·40, and 180 as 2·30 + 3·40.
			Assert.Contains(Enumerable.Range(1, 2), hits => (lost - 30 * hits) % 40 == 0 && (lost - 30 * hits) / 40 >= 3 && (lost - 30 * hits) / 40 <= 4);
			// a Katana's slash after the damage makes it flee as a shot does
			mission3(10, new[] { "'boomer':1" });
			string slashes = string.Concat(Enumerable.Repeat("hold btnFire;release btnFire;wait 1.5;", 14));
			string o = host.Run(Start + "wait 8;" + burst + "hold btnChangeWeapon;release btnChangeWeapon;wait 3;" + slashes + "wait 20;screen;quit");
			Assert.Contains("MissionSuccess: Mission Success", o);
		}
	}
}
