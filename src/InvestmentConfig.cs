using Alvedex;

/// <summary>
/// One investment of config/investments: its name and income per owned unit per second.
/// </summary>
public class InvestmentConfig
{
	public string name;
	public BigInteger income;
}
