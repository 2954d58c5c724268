using System.Collections.Generic;

/// <summary>
/// Holds the gameplay stats: the staffers' and one per investment.
/// </summary>
public class GameplayStatManager : MonoBehaviourSingleton<GameplayStatManager>
{
	private Dictionary<string, GameplayStat> m_stats = new Dictionary<string, GameplayStat>();

	public void Initialize()
	{
		m_stats.Clear();
		m_stats["staffer_bonus"] = new StafferBonusStat();
		foreach (InvestmentConfig investment in ConfigManager.instance.GetConfig<List<InvestmentConfig>>("config", "investments"))
		{
			InvestmentBonusStat stat = new InvestmentBonusStat(investment.name, investment.income);
			m_stats[stat.name] = stat;
		}
	}

	/// <summary>Null when there is no such stat.</summary>
	public GameplayStat GetGameplayStat(string statName)
	{
		GameplayStat stat;
		m_stats.TryGetValue(statName, out stat);
		return stat;
	}
}
