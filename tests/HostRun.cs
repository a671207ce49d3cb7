// Runs the host program as a user would: a fresh process on its own data folder, commands on stdin, its output read back.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostRun : IDisposable
{
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "zc-test-" + Guid.NewGuid().ToString("N"));
	public string Output = "";

	public HostRun() { Directory.CreateDirectory(DataDir); }

	public string PrefsFile { get { return Path.Combine(DataDir, "PlayerPrefs.json"); } }

	public string Prefs { get { return File.Exists(PrefsFile) ? File.ReadAllText(PrefsFile) : ""; } }

	public string Run(string commands, string scene = null)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + DataDir + "\"" + (scene == null ? "" : " --scene " + scene));
		psi.RedirectStandardInput = true;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;
		psi.WorkingDirectory = AppContext.BaseDirectory;
		using (Process p = Process.Start(psi))
		{
			p.StandardInput.Write(commands.Replace(";", "\n") + "\n");
			p.StandardInput.Close();
			string err = p.StandardError.ReadToEndAsync().Result;
			Output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return Output + err;
		}
	}

	public void Dispose()
	{
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
