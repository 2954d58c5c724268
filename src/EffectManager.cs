/*
 * Builds a modifier from an effect type and its options, attaches it to a gameplay stat, and
 * returns a BaseEffect that RemoveEffect uses to take the same modifier off. Most types name their
 * stat in the stat option. AdSuperLobbyBonus picks a random investment's stat instead and then
 * reuses the Income branch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alvedex;

/// <summary>
/// Turns an effect type and its options into a modifier on a gameplay stat, and takes it off again.
/// </summary>
public class EffectManager : MonoBehaviourSingleton<EffectManager>
{
	/// <summary>Null, logged, for an unknown effect type or stat.</summary>
	public BaseEffect ApplyEffect(string effectType, Dictionary<string, object> effectOptions, string source, int duration)
	{
		string statName = effectOptions.ContainsKey("stat") ? (string)effectOptions["stat"] : null;
		GameplayStatModifier modifier = null;
		// Every modifier is a percent one, except where BonusByInvestmentAmount reads isMultiplier
		// from its options.
		bool isMultiplier = true;
		switch (effectType)
		{
			case "Income":
				// The percent is scaled by the factor 100 and truncated, so 12.5 becomes 1250.
				modifier = new GameplayStatModifier(source, new BigInteger((long)(Convert.ToSingle(effectOptions["percent"]) * GameplayStat.GetMultiplierFactorForPercent())));
				break;

			case "BonusByCandidateLevel":
				modifier = new BonusByCandidateLevelModifier(source, Convert.ToInt64(effectOptions["perLevelBonus"]));
				break;

			case "BonusBySpellCastCount":
				modifier = new BonusBySpellCastCountModifier(source, (string)effectOptions["spell"], Convert.ToSingle(effectOptions["perCastBonus"]));
				break;

			case "BonusByInvestmentAmount":
				isMultiplier = Convert.ToBoolean(effectOptions["isMultiplier"]);
				modifier = new BonusByInvestmentAmountModifier(source, (string)effectOptions["investment"], Convert.ToSingle(effectOptions["chunkBonus"]), Convert.ToInt32(effectOptions["chunkSize"]), isMultiplier);
				break;

			case "AdSuperLobbyBonus":
				List<string> lobbies = InvestmentManager.instance.GetAllInvestmentNames();
				// Range with int bounds excludes the upper one, so the index stays below Count.
				// The chosen lobby is stored in PlayerPrefs.
				string lobby = lobbies[UnityEngine.Random.Range(0, lobbies.Count)];
				PlayerPrefs.SetString("AdSuperLobbyBonusEffectLobby", lobby);
				statName = StatUtil.GetInvestmentBonusStatName(lobby);
				goto case "Income";
		}
		GameplayStat stat = statName != null ? GameplayStatManager.instance.GetGameplayStat(statName) : null;
		// An unknown type leaves modifier null, and a missing stat option or an unknown stat name
		// leaves stat null.
		if (modifier == null || stat == null)
		{
			Debug.LogError("unable to apply effect " + effectType + " on stat " + statName + ".");
			return null;
		}
		stat.AddModifier(modifier, isMultiplier);
		return new BaseEffect { effectType = effectType, source = source, duration = duration, stat = stat, modifier = modifier };
	}

	public void RemoveEffect(BaseEffect effect)
	{
		effect.stat.RemoveModifier(effect.modifier);
	}
}
