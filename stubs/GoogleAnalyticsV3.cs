// Stand-in for the Google Analytics V3 plug-in: a MonoBehaviour that sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession()
	{
	}

	public void LogScreen(string title)
	{
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
	}

	public void DispatchHits()
	{
	}
}
