// Stand-in for UnityEngine.Resources (Unity engine, not available on .NET): text files from the copied Resources
// folder, prefabs and assets (fonts) from the host's registry, blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (Engine.assets.TryGetValue(path, out asset) && type.IsInstanceOfType(asset)) return asset;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Engine.LoadPrefab(path);
				if (prefab != null) return type == typeof(Object) || type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(Engine.ResourcesRoot, path + ext);
					if (!File.Exists(file)) continue;
					TextAsset t = new TextAsset(File.ReadAllText(file));
					t.name = Path.GetFileName(path);
					return t;
				}
				return null;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			string key = type.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			// Any path, existing or not, yields a blank instance here, cached per type and path;
			// Unity returns null for an asset that does not exist.
			o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			cache[key] = o;
			return o;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.SceneObjects(typeof(T), true)) list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return new List<Object>(Engine.SceneObjects(type, true)).ToArray();
		}
	}
}
