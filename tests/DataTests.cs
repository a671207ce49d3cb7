// D1-D4: the save, read back from the PlayerPrefs file the host leaves in its data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class DataTests
{
	/// <summary>
	/// Parses the prefs file the host wrote. It first requires ints.version to be 12, so a save the
	/// host left at an older version fails here. Only then does it deserialize the game data, which
	/// is stored as a JSON string under strings.playerZCData. If the host has not written the file
	/// yet, Prefs returns an empty string and JObject.Parse throws.
	/// </summary>
	public static PlayerSaveDataVersion12 Save(HostRun host)
	{
		JObject prefs = JObject.Parse(host.Prefs);
		Assert.Equal(12, (int)prefs["ints"]["version"]);
		return UnityEngine.JsonUtility.FromJson<PlayerSaveDataVersion12>((string)prefs["strings"]["playerZCData"]);
	}

	/// <summary>
	/// Replaces the whole prefs file with just these three objects, so any key from an earlier run
	/// is dropped. It has to be called before host.Run for the host to start from this save.
	/// </summary>
	static void WriteSave(HostRun host, int version, string json)
	{
		JObject prefs = new JObject { ["ints"] = new JObject { ["version"] = version }, ["floats"] = new JObject(), ["strings"] = new JObject { ["playerZCData"] = json } };
		File.WriteAllText(host.PrefsFile, prefs.ToString());
	}

	[Fact]
	public void FirstStartMakesTheDefaultProfile()
	{
		using (HostRun host = new HostRun())
		{
			// The data folder starts empty, so everything Save reads back was written by the host
			// during this run.
			host.Run("wait 2;quit");
			PlayerSaveDataVersion12 save = Save(host);
			Assert.Equal(300, save.GetOrSetGold());
			Assert.Equal(1000, save.GetOrSetDollar());
			// Each gun is compared as "name@equipSlot" in save order, so the order of the list
			// matters as well as its contents.
			Assert.Equal(new[] { "Glock@1", "P90@2" }, save.GetListPlayerGuns().Select(g => g.name + "@" + g.equipSlot));
		}
	}

	/// <summary>
	/// The two rows differ only in the gun list key, arrListOwnGun for version 10 and listOwnedGun
	/// for version 11. Both must end as the same single gun after migration.
	/// </summary>
	[Theory]
	[InlineData(10, "{\"gold\":77,\"dollar\":5555,\"arrListOwnGun\":[{\"name\":4,\"equipped\":true,\"equipSlot\":1,\"currentBullet\":8}],\"listFinishedMissionsIdx\":[0],\"listPlayerItem\":[{\"itemID\":0,\"amount\":3}],\"listArchievement\":[]}")]
	[InlineData(11, "{\"gold\":77,\"dollar\":5555,\"listOwnedGun\":[{\"name\":4,\"equipped\":true,\"equipSlot\":1,\"currentBullet\":8}],\"listFinishedMissionsIdx\":[0],\"listPlayerItem\":[{\"itemID\":0,\"amount\":3}],\"listArchievement\":[]}")]
	public void OldSavesMigrateToVersion12(int version, string json)
	{
		using (HostRun host = new HostRun())
		{
			WriteSave(host, version, json);
			host.Run("wait 2;quit");
			PlayerSaveDataVersion12 save = Save(host);
			Assert.Equal(77, save.GetOrSetGold());
			Assert.Equal(5555, save.GetOrSetDollar());
			// The stored number 4 must come back as the gun name KSG, and the other gun entries
			// are not added to it.
			Assert.Equal("KSG", save.GetListPlayerGuns().Single().name.ToString());
			Assert.Equal(3, save.GetListPlayerItems().Single(i => i.itemID == 0).amount);
		}
	}

	[Fact]
	public void RemoteSettingsKeepTheBundledDataAndAnalyticsReachTheStandIn()
	{
		using (HostRun host = new HostRun())
		{
			string output = host.Run("wait 11;quit");
			Assert.Contains("Analytics event LogMoney {Gold=", output);
			// Stderr and stdout are captured together, so the analytics line is found in the run's
			// text. The prefs text, read after the host exits, must not contain
			// missionConfieFileJson anywhere.
			Assert.DoesNotContain("missionConfieFileJson", host.Prefs);
		}
	}
}
