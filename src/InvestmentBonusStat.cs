using System.Collections.Generic;
using Alvedex;

/// <summary>
/// Income of one investment per owned unit per second.
/// </summary>
public class InvestmentBonusStat : GameplayStat
{
	public string investmentName;

	public InvestmentBonusStat(string investmentName, BigInteger income) : base(StatUtil.GetInvestmentBonusStatName(investmentName), income)
	{
		this.investmentName = investmentName;
	}

	public BigInteger CalculateInvestmentBonus(int seconds)
	{
		return GetValue() * InvestmentManager.instance.GetInvestmentAmount(investmentName) * seconds;
	}

	/// <summary>Pays the whole seconds gathered in the investment's productionTime and keeps the fraction.</summary>
	public BigInteger ApplyInvestmentBonus(float seconds, List<string> statSuffixes)
	{
		BigInteger points = new BigInteger();
		UserModel user = UserManager.instance.GetUser();
		InvestmentModel investment;
		if (user != null && user.investments.TryGetValue(investmentName, out investment) && investment.amount > 0)
		{
			investment.productionTime += seconds;
			int wholeSeconds = (int)investment.productionTime;
			investment.productionTime -= wholeSeconds;
			points = CalculateInvestmentBonus(wholeSeconds);
			if (points > 0)
			{
				ResourceManager.instance.ModifyResource("Points", points, statSuffixes);
			}
		}
		return points;
	}
}
