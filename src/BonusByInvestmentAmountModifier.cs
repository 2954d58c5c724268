/*
 * Grants a flat bonus for each full chunk of owned investments, counting one named investment or
 * all of them when the name is empty. The modifier value is rebuilt only when that amount differs
 * from the last one used, and the static GetBonusBoost gives the same bonus unscaled for other
 * callers.
 */
using UnityEngine;
using Alvedex;

public class BonusByInvestmentAmountModifier : GameplayStatModifier
{
	private float m_chunkBonus;
	/// <summary>
	/// Starts at 0, so an amount of 0 never triggers a recalculation and m_modValue keeps whatever
	/// it held.
	/// </summary>
	private int m_lastInvestmentAmount;
	
	private string m_investmentName = string.Empty;
	private int m_chunkSize = 1;
	
	private bool m_isMultiplier = true;

	public BonusByInvestmentAmountModifier(string id, string investmentName, float chunkBonus, int chunkSize = 1, bool isMultiplier = true) : base(id, null)
	{
		m_investmentName = investmentName;
		m_chunkBonus = chunkBonus;
		m_chunkSize = chunkSize;
		
		m_isMultiplier = isMultiplier;
	}

	protected override void CalculateModValue()
	{
		int investmentAmountToUse = GetInvestmentAmountToUse(m_investmentName);
		if (m_lastInvestmentAmount != investmentAmountToUse)
		{
			float bonus = GetBonusBoost(m_investmentName, m_chunkBonus, m_chunkSize);
			if (m_isMultiplier)
			{
				// When isMultiplier is false the raw bonus is used unscaled; either way the long
				// cast truncates any fraction.
				bonus *= GameplayStat.GetMultiplierFactorForPercent();
			}
			
			m_modValue = new BigInteger((long)bonus);
			
			m_lastInvestmentAmount = investmentAmountToUse;
		}
	}
	
	private static int GetInvestmentAmountToUse(string investmentName)
	{
		int investmentAmountToUse;
		
		if (string.IsNullOrEmpty(investmentName))
		{
			investmentAmountToUse = InvestmentManager.instance.GetAllInvestmentsAmount();
		}
		else
		{
			investmentAmountToUse = InvestmentManager.instance.GetInvestmentAmount(investmentName);
		}
		
		return investmentAmountToUse;
	}
	
	public static float GetBonusBoost(string investmentName, float chunkBonus, int chunkSize = 1)
	{
		int investmentAmountToUse = GetInvestmentAmountToUse(investmentName);
		
		//
		// NOTE - can use integer math here because if we hit the threshold,
		//        investmentAmountToUse would have been equal or more; if we 
		//        don't, it will be 0, which zeros out the bonus regardless
		//
		int chunks = investmentAmountToUse / chunkSize;
		
		// Example: 25 owned with chunkSize 10 and chunkBonus 5 gives 2 chunks and a bonus of 10; a
		// chunkSize of 0 throws DivideByZeroException.
		return chunkBonus * chunks;
	}
}
