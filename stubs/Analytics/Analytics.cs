// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): no back end; each custom event goes to the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName))
			{
				throw new ArgumentException("Cannot set custom event name to an empty or null string");
			}
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
			Debug.Log("Analytics event " + customEventName + " {" + data + "}");
			return AnalyticsResult.Ok;
		}
	}
}
