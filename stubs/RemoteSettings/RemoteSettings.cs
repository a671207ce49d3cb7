// Stand-in for UnityEngine.RemoteSettings (Unity Analytics remote settings): no back end, so no key has a value and Updated is never raised.
namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		public static event UpdatedEventHandler Updated;

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return defaultValue;
		}
	}
}
