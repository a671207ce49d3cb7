// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity engine, not available on .NET): nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool isEnabled = true;
		Material shared;
		[NonSerialized] bool ownMaterial;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					shared = shared != null ? new Material(shared) : new Material();
					ownMaterial = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
