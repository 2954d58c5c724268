/*
 * Scales a per-cast percentage bonus by how many times a spell, or any spell when no name is
 * given, has been cast in the current game, updating the modifier only when that count changes.
 */
using UnityEngine;
using Alvedex;

public class BonusBySpellCastCountModifier : GameplayStatModifier
{
	private float m_perCastBonus;
	private int m_lastSpellCastCount;
	private string m_spellName = string.Empty;

	public BonusBySpellCastCountModifier(string id, string spellName, float perCastBonus) : base(id, null)
	{
		m_spellName = spellName;
		m_perCastBonus = perCastBonus;
	}

	protected override void CalculateModValue()
	{
		int spellCastCountToUse = GetSpellCastCountToUse();
		if (m_lastSpellCastCount != spellCastCountToUse)
		{
			long multipliedBonus = (long)(GetBonusBoost() * GameplayStat.GetMultiplierFactorForPercent());
			
			m_modValue = new BigInteger(multipliedBonus);
			
			m_lastSpellCastCount = spellCastCountToUse;
		}
	}
	
	public float GetBonusBoost()
	{
		int spellCastCountToUse = GetSpellCastCountToUse();
		
		return m_perCastBonus * spellCastCountToUse;
	}
	
	private int GetSpellCastCountToUse()
	{
		BigInteger spellCastCountToUseBigNum = null;
		// The count is the game-scope value of saved stat spell_cast_count_ plus the spell name,
		// or spell_cast_count_all for an empty name; a missing stat reads as 0.
		if (string.IsNullOrEmpty(m_spellName))
		{
			spellCastCountToUseBigNum = UserManager.instance.GetSavedStatGameValue("spell_cast_count_all");
		}
		else
		{
			spellCastCountToUseBigNum = UserManager.instance.GetSavedStatGameValue("spell_cast_count_" + m_spellName);
		}
		
		return BigInteger.ToInt32(spellCastCountToUseBigNum);
	}
}
