/*
 * Keeps a stat's base value with its flat and percent modifiers, and computes the current value on
 * each read. Percents are held scaled by 100, so 10000 stands for 100 percent.
 */
using System.Collections.Generic;
using Alvedex;

/// <summary>
/// A named value: (base + flat modifiers) raised by the percent modifiers, a percent stored times F.
/// </summary>
public class GameplayStat
{
	public string name;
	public BigInteger baseValue;

	private List<GameplayStatModifier> m_flatModifiers = new List<GameplayStatModifier>();
	private List<GameplayStatModifier> m_percentModifiers = new List<GameplayStatModifier>();

	public GameplayStat(string name, BigInteger baseValue)
	{
		this.name = name;
		this.baseValue = baseValue;
	}

	public static int GetMultiplierFactorForPercent()
	{
		return 100;
	}

	public void AddModifier(GameplayStatModifier modifier, bool isMultiplier)
	{
		(isMultiplier ? m_percentModifiers : m_flatModifiers).Add(modifier);
	}

	public void RemoveModifier(GameplayStatModifier modifier)
	{
		m_flatModifiers.Remove(modifier);
		// The modifier is taken from both lists, whichever holds it; only its first occurrence in
		// each is removed.
		m_percentModifiers.Remove(modifier);
	}

	public BigInteger GetValue()
	{
		BigInteger whole = 100 * GetMultiplierFactorForPercent();
		BigInteger value = baseValue;
		foreach (GameplayStatModifier modifier in m_flatModifiers)
		{
			value += modifier.GetModValue();
		}
		BigInteger percent = whole;
		foreach (GameplayStatModifier modifier in m_percentModifiers)
		{
			percent += modifier.GetModValue();
		}
		// For example, base 50, a flat 10 and a percent 2500 give 60 * 12500 / 10000 = 75. The
		// division truncates.
		return value * percent / whole;
	}
}
