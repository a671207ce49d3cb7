// Small helpers the host's scene and prefab builders use to make objects in code.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Go(string name, Transform parent, params Type[] components)
	{
		GameObject g = new GameObject(name, components);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	public static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		GameObject g = Go(name, parent, typeof(RectTransform));
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// A Text with the game's CText on it: the label every screen and dialog writes through.
	public static CText CText(string name, Transform parent, string text = "")
	{
		return Label(name, parent, text).gameObject.AddComponent<global::CText>();
	}

	public static Button Btn(string name, Transform parent, string caption = null)
	{
		GameObject g = Ui(name, parent, typeof(Image));
		if (caption != null) Label("Text", g.transform, caption);
		return g.AddComponent<Button>();
	}

	public static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	public static GameObject Inactive(GameObject g) { g.SetActive(false); return g; }
}
