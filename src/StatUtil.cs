/// <summary>
/// Names of the gameplay stats.
/// </summary>
public static class StatUtil
{
	public static string GetInvestmentBonusStatName(string investmentName)
	{
		return investmentName + "_bonus";
	}
}
