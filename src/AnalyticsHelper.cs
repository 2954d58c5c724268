/*
 * Builds analytics events as field dictionaries and hands them to KongregateManager, which logs
 * them. Both typed helpers go through the general TrackEvent.
 */
using System.Collections.Generic;

/// <summary>
/// Sends analytics events through KongregateManager.
/// </summary>
public static class AnalyticsHelper
{
	/// <summary>
	/// These are the values for the action argument of TrackNavActionEvent.
	/// </summary>
	public const string NAV_ACTION_IMPRESSION = "impression";
	public const string NAV_ACTION_CLICKED = "clicked";
	public const string NAV_ACTION_DISMISSED = "dismissed";

	public static void TrackEvent(string eventName, Dictionary<string, object> fields)
	{
		KongregateManager.instance.AddAnalyticsEvent(eventName, fields);
	}

	public static void TrackEvent(EconomyAnalyticsEvent economyEvent)
	{
		// The economy event's fields become an economy_transaction event with type, summary and
		// context keys.
		TrackEvent("economy_transaction", new Dictionary<string, object>
		{
			{ "type", economyEvent.type },
			{ "summary", economyEvent.summary },
			{ "context", economyEvent.context }
		});
	}

	public static void TrackNavActionEvent(string source, string category, string label, string action)
	{
		TrackEvent("nav_action", new Dictionary<string, object>
		{
			{ "source", source },
			{ "category", category },
			{ "label", label },
			{ "action", action }
		});
	}
}
