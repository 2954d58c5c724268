using System.Collections.Generic;

/// <summary>
/// Writes a span of seconds, such as "2h 5m" or "2 hours 5 minutes".
/// </summary>
public static class TimeUtil
{
	private static readonly int[] UNIT_SECONDS = { 86400, 3600, 60, 1 };
	private static readonly string[] SHORT_NAMES = { "d", "h", "m", "s" };
	private static readonly string[] LONG_NAMES = { "day", "hour", "minute", "second" };

	/// <summary>At most maxUnits units, from the largest one that is not zero; zero units are left out.</summary>
	public static string FormatTime(int seconds, int maxUnits, bool shortForm)
	{
		List<string> parts = new List<string>();
		int first = 0;
		while (first < UNIT_SECONDS.Length - 1 && seconds < UNIT_SECONDS[first])
		{
			first++;
		}
		for (int unit = first; unit < UNIT_SECONDS.Length && unit < first + maxUnits; unit++)
		{
			int count = seconds / UNIT_SECONDS[unit];
			seconds %= UNIT_SECONDS[unit];
			if (count > 0 || parts.Count == 0 && unit == UNIT_SECONDS.Length - 1)
			{
				parts.Add(shortForm ? count + SHORT_NAMES[unit] : count + " " + LONG_NAMES[unit] + (count == 1 ? "" : "s"));
			}
		}
		return string.Join(" ", parts);
	}
}
