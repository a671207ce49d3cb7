// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): no back end; each custom event is kept in StandInEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> StandInEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			if (string.IsNullOrEmpty(customEventName))
			{
				throw new ArgumentException("Cannot set custom event name to an empty or null string");
			}
			Dictionary<string, object> data = eventData == null ? null : new Dictionary<string, object>(eventData);
			StandInEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
			return AnalyticsResult.Ok;
		}
	}
}
