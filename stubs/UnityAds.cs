/*
 * Stand-in for the Unity Ads service: IsReady answers the host's setting, and Show prints the call
 * and calls back at once with the set result (Finished unless the host sets another).
 */
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool ready;
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady() { return ready; }

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("ad: show, " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
