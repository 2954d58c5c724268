/*
 * Reads investment names from the config and owned amounts from the current user's investments
 * map.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The investments of the config and how many of each the user owns.
/// </summary>
public class InvestmentManager : MonoBehaviourSingleton<InvestmentManager>
{
	public List<string> GetAllInvestmentNames()
	{
		// Names keep the order of the config list.
		return ConfigManager.instance.GetConfig<List<InvestmentConfig>>("config", "investments").Select(investment => investment.name).ToList();
	}

	public int GetInvestmentAmount(string investmentName)
	{
		UserModel user = UserManager.instance.GetUser();
		InvestmentModel investment;
		// A missing user or investment counts as 0.
		return user != null && user.investments.TryGetValue(investmentName, out investment) ? investment.amount : 0;
	}

	public int GetAllInvestmentsAmount()
	{
		UserModel user = UserManager.instance.GetUser();
		// Sums every owned entry, giving 0 without a user.
		return user != null ? user.investments.Values.Sum(investment => investment.amount) : 0;
	}
}
