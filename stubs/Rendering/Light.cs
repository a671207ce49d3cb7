// Stand-in for UnityEngine.Light (Unity engine, not available on .NET): nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
	}
}
