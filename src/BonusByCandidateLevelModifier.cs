/*
 * Turns the candidate's level into a compounding percentage bonus, recomputed only when the level
 * differs from the last one used.
 */
using UnityEngine;
using Alvedex;

public class BonusByCandidateLevelModifier : GameplayStatModifier
{
	private long m_perLevelBonus;
	private int m_lastLevelUpdate;

	public BonusByCandidateLevelModifier(string id, long perLevelBonus) : base(id, null)
	{
		m_perLevelBonus = perLevelBonus;
		m_lastLevelUpdate = 0;
	}

	protected override void CalculateModValue()
	{
		int currentCandidateLevel = CandidateManager.instance.GetCandidateLevel();
		if (m_lastLevelUpdate != currentCandidateLevel)
		{
			// Compounds 100+perLevelBonus once per level above 1: bonus 10 at level 3 gives 110,
			// then 121, minus 100 is 21 percent; level 1 yields 0.
			float bonusBoost = 0;
			float value = 100 + m_perLevelBonus;
			
			for(int i = 1; i < currentCandidateLevel; ++i)
			{
				if (Mathf.Approximately(bonusBoost, 0f))
				{
					bonusBoost = value;
				}
				else
				{
					bonusBoost *= value;
					bonusBoost /= 100;
				}
			}
			
			bonusBoost = Mathf.Max(0, bonusBoost - 100);
			
			long multipliedBonus = (long)(bonusBoost * GameplayStat.GetMultiplierFactorForPercent());
			
			m_modValue = new BigInteger(multipliedBonus);
			
			m_lastLevelUpdate = currentCandidateLevel;
		}
	}
}
