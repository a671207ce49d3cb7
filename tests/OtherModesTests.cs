// T1, T3, T4: the training from the menu, and the ZombieLander and Tesla arc test scenes started with --scene.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class OtherModesTests
{
	// The numbers in the lines `show NAME` printed (position, then a LineRenderer's points) for NAME.
	internal static float[] Shown(string output, string name, int nth = 0)
	{
		// ElementAt throws when fewer than nth + 1 lines match. The name is cut off first so
		// digits in it are not read as numbers. Only numbers with a decimal point are taken, so
		// "none" gives an empty array.
		string line = output.Split('\n').Where(l => l.StartsWith(name + ": ")).ElementAt(nth);
		return Regex.Matches(line.Substring(name.Length), @"-?\d+\.\d+").Select(m => float.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void TheTeslaArcRunsFromP0ToP2ThroughAMovingMiddle()
	{
		using (HostRun host = new HostRun())
		{
			string o = host.Run("wait 1;show ZCTest;wait 1;show ZCTest;quit", "ZCTest");
			float[] a = Shown(o, "ZCTest"), b = Shown(o, "ZCTest", 1);
			// Six numbers come before the line, then 20 points of three each. The first point is
			// the origin, and the last point's first coordinate lies between 4.5 and 5.
			Assert.Equal(6 + 20 * 3, a.Length);
			Assert.Equal(new float[] { 0, 0, 0 }, a.Skip(6).Take(3));
			Assert.InRange(a[a.Length - 3], 4.5f, 5f);
			Assert.NotEqual(a, b);
		}
	}

	[Fact]
	public void TheLanderZombieBreaksTheWallThenKeysShootAndSlashIt()
	{
		using (HostRun host = new HostRun())
		{
			string o = host.Run("wait 3;show ZombieLander;show Wall;wait 4;show ZombieLander;show Wall;wait 6;show ZombieLander;"
				+ "key F;wait 1.5;show Head;show ZombieLander;key F;wait 1.5;key F;wait 0.5;show Head;wait 3;show ZombieLander;quit", "ZombieLander");
			// Index 2 is the third coordinate. It reads 3 to 5, then 5 to 5.5 while the wall still
			// stands, then 9 to 10 once the wall is gone.
			Assert.InRange(Shown(o, "ZombieLander")[2], 3f, 5f);
			Assert.Contains("Enviroment/Wall: ", o);
			Assert.InRange(Shown(o, "ZombieLander", 1)[2], 5f, 5.5f);
			Assert.Contains("Wall: none", o);
			Assert.InRange(Shown(o, "ZombieLander", 2)[2], 9f, 10f);
			Assert.Contains("ZombieLander/Hip/Neck/Head: ", o);
			// Five sightings are asked for; the last, after the head is shot off, reads none.
			Assert.Equal(4, Regex.Matches(o, "ZombieLander: \\(").Count);
			Assert.Contains("Head: none", o);
			Assert.Contains("ZombieLander: none", o);
			o = host.Run("wait 2;key S;wait 0.5;show Head;show SkinnerHead(Clone);wait 3;show ZombieLander;quit", "ZombieLander");
			Assert.Contains("Head: none\nSkinnerHead(Clone): (", o);
			Assert.Contains("ZombieLander: none", o);
		}
	}

	// Two trainings, each firing once every half second at the dummies rising in the line of sight until a civilian or three misses end it.
	[Fact]
	public void TrainingPaysTenDollarsADummyOnEachVisit()
	{
		using (HostRun host = new HostRun())
		{
			// 40 shots half a second apart take 20 s; the 40 s wait after them leaves time for the
			// result screen.
			string visit = "tap Canvas/WorldMapScene/btnTraining;wait 2;" + string.Concat(Enumerable.Repeat("hold btnFire;wait 0.1;release btnFire;wait 0.4;", 40)) + "wait 40;screen;tap btnOK;wait 1;";
			string o = host.Run("wait 2;" + visit + visit + "quit");
			// ZombieKilled and MissionDollar stand two lines apart on the result screen, giving
			// one match per visit.
			MatchCollection m = Regex.Matches(o, @"ZombieKilled: (\d+)\n.*\n.*MissionDollar: (\d+)");
			int[] shot = m.Cast<Match>().Select(x => int.Parse(x.Groups[1].Value)).ToArray();
			Assert.Equal(2, shot.Length);
			Assert.All(m.Cast<Match>(), x => Assert.Equal(10 * int.Parse(x.Groups[1].Value), int.Parse(x.Groups[2].Value)));
			Assert.Contains("MissionResultScene/Mission: Mission Training", o);
			// The starting 1,000 dollars plus 10 for every dummy of both visits.
			Assert.Equal(1000 + 10 * shot.Sum(), DataTests.Save(host).GetOrSetDollar());
		}
	}

	// The sample timeline sends one Skinner at 3 s: the default turret, and each fire-rate turret, shoots it down on its way; without the turret it breaks the wall and gets in.
	[Fact]
	public void TheTurretStopsTheSkinnerWithoutItTheWallFallsAndTheBaseIsLost()
	{
		using (HostRun host = new HostRun())
		{
			const string Defend = "wait 2;tap btnMainBaseDefense;wait 5.5;show TurrelBullet(Clone);wait 10;show Skinner(Clone);wait 5;show Skinner(Clone);show BasicWall(Clone);quit";
			string o = host.Run(Defend);
			Assert.Contains("BasicTurrel(Clone)/UpperBody/ScrewPart/GunPart/Barrel/GunTip/TurrelBullet(Clone): (", o);
			// The two sightings 5 s apart are identical, and the third coordinate of 15 to 25 lies
			// past the wall at 10.
			Assert.Equal(Shown(o, "Skinner(Clone)"), Shown(o, "Skinner(Clone)", 1));
			Assert.InRange(Shown(o, "Skinner(Clone)")[2], 15f, 25f);
			Assert.Contains("Wall/BasicWall(Clone): (0.0, 0.0, 10.0)", o);
			Assert.DoesNotContain("Game Over", o);
			foreach (Constants.OutPostUpgradeID turret in new[] { Constants.OutPostUpgradeID.firerateTurrel_2, Constants.OutPostUpgradeID.firerateTurrel_4 })
			{
				// First throws if the save holds no upgrade in slot 101. The equipped turret then
				// shows under its own name.
				host.ChangeSave(save => save["listPlayerUpgrade"].First(u => (int)u["slotID"] == 101)["upgradeID"] = (int)turret);
				o = host.Run(Defend);
				Assert.Contains(turret + "(Clone)/UpperBody/ScrewPart/GunPart/Barrel/GunTip/TurrelBullet(Clone): (", o);
				Assert.DoesNotContain("Game Over", o);
			}
			// Removes every slot-101 upgrade, so no turret is built.
			host.ChangeSave(save => save["listPlayerUpgrade"] = new JArray(save["listPlayerUpgrade"].Where(u => (int)u["slotID"] != 101)));
			// once the wall has fallen the Skinner walks on to the outpost at the origin, and is lost there, not at the wall
			o = host.Run("wait 2;tap btnMainBaseDefense;" + string.Concat(Enumerable.Repeat("wait 1;show Skinner(Clone);", 35)) + "show BasicWall(Clone);quit");
			// Takes the last sighting before none: it must be within 4 of the origin on the third
			// axis.
			Assert.InRange(Shown(o, "Skinner(Clone)", Regex.Matches(o, @"Skinner\(Clone\): \(").Count - 1)[2], 0f, 4f);
			Assert.Contains("reached des : 1", o);
			Assert.Contains("Game Over", o);
			Assert.Contains("Skinner(Clone): none", o);
			// The fallen wall reads -5 on its second coordinate, where the standing one read 0.
			Assert.Contains("Wall/BasicWall(Clone): (0.0, -5.0, 10.0)", o);
			// the player's own shotgun stops it too, with no mission played since the start
			host.ChangeSave(save => save["listOwnedGun"] = JArray.Parse("[{'name':4,'equipped':true,'equipSlot':1,'currentBullet':500},{'name':3,'equipped':true,'equipSlot':2,'currentBullet':500}]"));
			o = host.Run("wait 2;tap btnMainBaseDefense;wait 5;drag FPSAimInput -50 -8;hold btnFire;wait 6;release btnFire;wait 20;show Skinner(Clone);quit");
			Assert.DoesNotContain("Exception", o);
			Assert.DoesNotContain("Game Over", o);
			Assert.Contains("Skinner(Clone): none", o);
		}
	}
}
