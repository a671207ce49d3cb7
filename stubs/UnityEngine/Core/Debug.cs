// Stand-in for UnityEngine.Debug (Unity engine, not available on .NET): the log goes to the host's output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.LogSink(Str(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.LogSink("Warning: " + Str(message)); }
		public static void LogError(object message) { Engine.LogSink("Error: " + Str(message)); }
		public static void LogException(Exception exception) { Engine.LogSink("Exception: " + exception); }
		/// <summary>
		/// These draw calls do nothing here; Unity shows the lines in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

		static string Str(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
