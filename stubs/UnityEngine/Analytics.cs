// Stand-in for the Unity Analytics service: nothing is sent from here; each call reports one line.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics {

	public static class UnityAnalytics {
		public static void StartSDK(string appId) {
			Engine.Report("analytics: session started");
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Engine.Report("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
