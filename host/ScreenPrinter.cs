// The host's `screen` command: prints every active Text, button, toggle and slider under each Canvas.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenPrinter
{
	public static string PathOf(GameObject g)
	{
		string path = g.name;
		for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	public static void Print()
	{
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		foreach (GameObject g in Engine.HierarchyOrder())
		{
			if (!g.activeInHierarchy || g.GetComponentInParent<Canvas>() == null) continue;
			string path = PathOf(g);
			Text text = g.GetComponent<Text>();
			if (text != null && text.enabled) Console.WriteLine(path + ": " + text.text);
			Button b = g.GetComponent<Button>();
			if (b != null) Console.WriteLine(path + " [button" + (b.IsInteractable() ? "" : ", not interactable") + "]");
			Toggle tg = g.GetComponent<Toggle>();
			if (tg != null) Console.WriteLine(path + " [toggle " + (tg.isOn ? "on" : "off") + "]");
			Slider s = g.GetComponent<Slider>();
			if (s != null) Console.WriteLine(path + " [slider " + s.value.ToString(CultureInfo.InvariantCulture) + "]");
		}
	}

	// `show NAME`: the active object's world position, and the points of its LineRenderer; "none" when it is gone or inactive.
	public static void Show(string name)
	{
		foreach (GameObject g in Engine.HierarchyOrder())
		{
			if (!g.activeInHierarchy || (PathOf(g) != name && g.name != name)) continue;
			string line = PathOf(g) + ": " + g.transform.position + " facing " + g.transform.forward;
			LineRenderer lr = g.GetComponent<LineRenderer>();
			if (lr != null) for (int i = 0; i < lr.numPositions; i++) line += " " + lr.GetPosition(i);
			Console.WriteLine(line);
			return;
		}
		Console.WriteLine(name + ": none");
	}
}
