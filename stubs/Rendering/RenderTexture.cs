// Stand-in for UnityEngine.RenderTexture and Graphics (Unity engine, not available on .NET): nothing is rendered.

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		int w;
		int h;
		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public override int width { get { return w; } set { w = value; } }
		public override int height { get { return h; } set { h = value; } }

		/// <summary>
		/// Each call makes a new texture here; Unity hands out pooled ones.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}

		public void DiscardContents()
		{
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
		}
	}
}
