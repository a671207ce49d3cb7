// Stand-in for UnityEngine.Camera (Unity engine, not available on .NET): a perspective camera over the host's 1280x720 screen; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		// A ray from the camera's position through the screen point (pixels, origin bottom left), vertical field of view fieldOfView.
		public Ray ScreenPointToRay(Vector3 position)
		{
			float w = pixelWidth;
			float h = pixelHeight;
			float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			float x = (2f * position.x / w - 1f) * tanHalf * (w / h);
			float y = (2f * position.y / h - 1f) * tanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}
}
