// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): nothing is sent; each screen and
// event is recorded and printed.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Every hit logged by any instance, in order: "screen: title" or "event: category | action | label | value".</summary>
	public static readonly List<string> recorded = new List<string>();

	public void LogScreen(string title) => Record("screen: " + title);
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) => Record("event: " + eventCategory + " | " + eventAction + " | " + eventLabel + " | " + value);

	static void Record(string hit)
	{
		recorded.Add(hit);
		Debug.Log("[GoogleAnalyticsV4] " + hit);
	}
}
