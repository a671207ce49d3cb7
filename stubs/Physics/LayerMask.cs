// Stand-in for UnityEngine.LayerMask (Unity engine, not available on .NET), with the project's fixed layer table.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own (8 up).
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[8] = "player";
			names[9] = "dynamic_object";
		}

		int mask;

		public int value
		{
			get { return mask; }
			set { mask = value; }
		}

		public static implicit operator int(LayerMask m) { return m.mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m;
			m.mask = intVal;
			return m;
		}

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer >= 0)
					m |= 1 << layer;
			}
			return m;
		}
	}
}
