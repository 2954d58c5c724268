using System;
using Alvedex;

/// <summary>
/// Writes large numbers short: 1.23M, or 1.23e6 in scientific notation.
/// </summary>
public static class BigIntegerUtil
{
	private static readonly string[] SUFFIXES = { "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

	/// <summary>
	/// Below 1000 as it is, else its first digits, truncated; scientific past the suffixes, or when
	/// useGameSettings and the player chose scientific notation.
	/// </summary>
	public static string Abbreviate(BigInteger value, int digits, bool useGameSettings)
	{
		string text = value.ToString();
		string sign = text.StartsWith("-") ? "-" : "";
		text = text.Substring(sign.Length);
		if (text.Length <= 3)
		{
			return sign + text;
		}
		int exponent = text.Length - 1;
		bool scientific = exponent / 3 > SUFFIXES.Length || useGameSettings && UserGameSettingsManager.instance.scientificNotation;
		int wholeDigits = scientific ? 1 : exponent % 3 + 1;
		string fraction = text.Substring(wholeDigits, Math.Min(text.Length - wholeDigits, Math.Max(0, digits - wholeDigits))).TrimEnd('0');
		return sign + text.Substring(0, wholeDigits) + (fraction.Length > 0 ? "." + fraction : "") + (scientific ? "e" + exponent : SUFFIXES[exponent / 3 - 1]);
	}
}
