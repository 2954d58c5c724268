/// <summary>
/// Saved count and production time of one investment.
/// </summary>
public class InvestmentModel : BaseModel
{
	public int amount;
	public float productionTime = 0;
}
