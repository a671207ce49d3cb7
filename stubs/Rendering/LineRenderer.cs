// Stand-in for UnityEngine.LineRenderer (Unity engine, not available on .NET): keeps the line's points and colours; nothing is drawn.
using System;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float widthMultiplier = 1f;
		public Gradient colorGradient = new Gradient();

		public int numPositions
		{
			get { return points.Length; }
			set { Array.Resize(ref points, Math.Max(0, value)); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < points.Length)
				points[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return index >= 0 && index < points.Length ? points[index] : Vector3.zero;
		}

		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
		}
	}
}
