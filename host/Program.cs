// The host: plays the Unity player's part. Registers the scenes and prefabs built in code, loads the first scene,
// and runs frames while it reads one command a line on stdin (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		// Without flags, the host loads the Menu scene with the PlayerData folder.
		string scene = "Menu", data = "PlayerData";
		// The loop stops one short of the end so that every flag it reads has a value after it. A
		// trailing --data or --scene with nothing after it is ignored, and a repeated flag keeps
		// its last value.
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--data") data = args[i + 1];
			if (args[i] == "--scene") scene = args[i + 1];
		}
		Boot(data, scene);
		string line;
		// Reading ends at the end of input or as soon as a command has asked to quit.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped. A failing command prints its
			// message after "host: " and the loop goes on.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			try { Execute(line); }
			catch (Exception e) { Console.WriteLine("host: " + e.Message); }
		}
		// Input that ends without a quit command still goes through Engine.Quit, once.
		if (!Engine.QuitRequested) Engine.Quit();
		return 0;
	}

	public static void Boot(string data, string scene)
	{
		// DataPath is made absolute before anything registers or loads.
		Engine.DataPath = Path.GetFullPath(data);
		Prefabs.Register();
		Scenes.Register();
		Engine.LoadSceneNow(scene);
		// Two frames run before the first command is read.
		Run(2);
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
	}

	public static void Execute(string line)
	{
		// Splits at the first space only, so the argument, such as a target name, may itself
		// contain spaces.
		string[] p = line.Split(new[] { ' ' }, 2);
		string cmd = p[0];
		string arg = p.Length > 1 ? p[1].Trim() : "";
		switch (cmd)
		{
			case "tap":
				GameObject go = Target(arg);
				// A tap sends pointer down, up and click to the target in that order, then runs
				// one frame; hold and release each send only one of these.
				Pointer<IPointerDownHandler>(go, (h, e) => h.OnPointerDown(e));
				Pointer<IPointerUpHandler>(go, (h, e) => h.OnPointerUp(e));
				Pointer<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e));
				Run(1);
				break;
			case "hold":
				Pointer<IPointerDownHandler>(Target(arg), (h, e) => h.OnPointerDown(e));
				Run(1);
				break;
			case "release":
				Pointer<IPointerUpHandler>(Target(arg), (h, e) => h.OnPointerUp(e));
				Run(1);
				break;
			case "drag":
				string[] d = arg.Split(' ');
				// The last two words are the x and y delta and everything before them names the
				// target, so names with spaces still work. Fewer than two words makes this line
				// throw.
				GameObject dg = Target(string.Join(" ", d, 0, d.Length - 2));
				PointerEventData data = new PointerEventData(null);
				data.delta = new Vector2(float.Parse(d[d.Length - 2], CultureInfo.InvariantCulture), float.Parse(d[d.Length - 1], CultureInfo.InvariantCulture));
				Pointer<IBeginDragHandler>(dg, (h, e) => h.OnBeginDrag(e), data);
				Pointer<IDragHandler>(dg, (h, e) => h.OnDrag(e), data);
				Pointer<IEndDragHandler>(dg, (h, e) => h.OnEndDrag(e), data);
				Run(1);
				break;
			case "key":
				// Key names are matched against KeyCode without regard to case.
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
				Run(1);
				break;
			case "wait":
				// Converts seconds to a rounded number of frames: if FrameTime is 0.02, wait 0.5
				// runs 25 frames.
				Run((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime));
				break;
			case "screen":
				ScreenPrinter.Print();
				break;
			case "show":
				ScreenPrinter.Show(arg);
				break;
			case "quit":
				Engine.Quit();
				break;
			// An unknown command is reported and runs no frame.
			default:
				Console.WriteLine("host: unknown command " + cmd);
				break;
		}
	}

	/// <summary>
	/// The first active object in hierarchy order whose full path or bare name matches wins, and a
	/// path tells apart objects that share a name. Inactive objects are never found, and no match
	/// throws.
	/// </summary>
	static GameObject Target(string name)
	{
		foreach (GameObject g in Engine.HierarchyOrder())
		{
			if (!g.activeInHierarchy) continue;
			if (ScreenPrinter.PathOf(g) == name || g.name == name) return g;
		}
		throw new Exception("no active object " + name);
	}

	/// <summary>
	/// Climbs from the target through its parents and stops at the first level that has any T
	/// components. There it calls each one that is active and enabled; higher levels are not
	/// reached even if every handler at that level was skipped. A handler's exception is logged and
	/// the rest still run, and without data each call gets a fresh PointerEventData.
	/// </summary>
	static void Pointer<T>(GameObject go, Action<T, PointerEventData> call, PointerEventData data = null) where T : class
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T[] handlers = t.GetComponents<T>();
			if (handlers.Length == 0) continue;
			foreach (T h in handlers)
			{
				Behaviour b = h as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				try { call(h, data ?? new PointerEventData(null)); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return;
		}
	}
}
