// Runs the host program as a user would: a fresh process on its own data folder, commands on stdin, its output read back.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostRun : IDisposable
{
	/// <summary>
	/// Each instance gets its own GUID-named folder under the temp path, so no two runs share a
	/// prefs file. The assembly attribute above also keeps the test classes from running at the
	/// same time.
	/// </summary>
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "zc-test-" + Guid.NewGuid().ToString("N"));
	public string Output = "";

	public HostRun() { Directory.CreateDirectory(DataDir); }

	public string PrefsFile { get { return Path.Combine(DataDir, "PlayerPrefs.json"); } }

	/// <summary>
	/// Returns an empty string until the host has written the file. Parsing it then fails, so Save
	/// and ChangeSave need at least one earlier run on this folder.
	/// </summary>
	public string Prefs { get { return File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile) : ""; } }

	// Changes the PlayerPrefs file between two runs: the saved game (JSON in "playerZCData") and the other keys.
	public void ChangeSave(System.Action<Newtonsoft.Json.Linq.JObject> changeGame, System.Action<Newtonsoft.Json.Linq.JObject> changePrefs = null)
	{
		// The game save is a JSON string inside the prefs JSON, so it is parsed separately,
		// edited, and written back as a compact string. changePrefs sees the outer object only
		// after the edited save has been stored back into it.
		Newtonsoft.Json.Linq.JObject prefs = Newtonsoft.Json.Linq.JObject.Parse(Prefs);
		Newtonsoft.Json.Linq.JObject save = Newtonsoft.Json.Linq.JObject.Parse((string)prefs["strings"]["playerZCData"]);
		if (changeGame != null) changeGame(save);
		prefs["strings"]["playerZCData"] = save.ToString(Newtonsoft.Json.Formatting.None);
		if (changePrefs != null) changePrefs(prefs);
		File.WriteAllText(PrefsFile, prefs.ToString());
	}

	public string Run(string commands, string scene = null)
	{
		// Host.dll is started from the test output folder with --data pointing at this instance's
		// folder. --scene is appended only when a scene is given.
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + DataDir + "\"" + (scene == null ? "" : " --scene " + scene));
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		psi.WorkingDirectory = AppContext.BaseDirectory;
		StringBuilder output = new StringBuilder();
		using (Process p = Process.Start(psi))
		{
			// Both streams append whole lines to one buffer under its lock. The handlers run on
			// other threads while Count reads the same buffer between commands.
			p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
			p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
			p.BeginOutputReadLine();
			p.BeginErrorReadLine();
			// Counts the "screen" commands sent so far. "pause S" first polls every 100 ms, at
			// most 600 times (60 s), until the output holds that many "scene: " markers, then
			// sleeps S seconds. For example, "screen;pause 1.5" waits for one marker, then 1500
			// ms. Pause lines are not sent to the host.
			int screens = 0;
			foreach (string command in commands.Split(';'))
			{
				// "pause S": the player's own real time once the host has shown every screen asked so far.
				if (command.StartsWith("pause "))
				{
					for (int i = 0; i < 600 && Count(output, "scene: ") < screens; i++) Thread.Sleep(100);
					Thread.Sleep((int)(1000 * double.Parse(command.Substring(6), System.Globalization.CultureInfo.InvariantCulture)));
					continue;
				}
				if (command.Trim() == "screen") screens++;
				p.StandardInput.WriteLine(command);
				p.StandardInput.Flush();
			}
			// Closing stdin ends the script. WaitForExit has no timeout, so this blocks until the
			// host process exits.
			p.StandardInput.Close();
			p.WaitForExit();
			lock (output) Output = output.ToString();
			return Output;
		}
	}

	/// <summary>
	/// Works on a snapshot taken under the lock. Because each search restarts one character past
	/// the last hit, overlapping occurrences are counted too.
	/// </summary>
	static int Count(StringBuilder output, string what)
	{
		string s;
		lock (output) s = output.ToString();
		int n = 0;
		for (int i = s.IndexOf(what); i >= 0; i = s.IndexOf(what, i + 1)) n++;
		return n;
	}

	public void Dispose()
	{
		// Deletes recursively. Only an IOException is caught; it leaves the folder behind instead
		// of failing the test.
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
