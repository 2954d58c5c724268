using System.Collections.Generic;
using Alvedex;

/// <summary>
/// Points the staffers bring each second; upgrades give it its value.
/// </summary>
public class StafferBonusStat : GameplayStat
{
	public StafferBonusStat() : base("staffer_bonus", new BigInteger())
	{
	}

	public BigInteger CalculateStafferBonus(int seconds)
	{
		return GetValue() * seconds;
	}

	public BigInteger ApplyStafferBonus(int seconds, List<string> statSuffixes)
	{
		BigInteger points = CalculateStafferBonus(seconds);
		if (points > 0)
		{
			ResourceManager.instance.ModifyResource("Points", points, statSuffixes);
		}
		return points;
	}
}
