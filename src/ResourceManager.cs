/*
 * Reads and changes the current user's resource amounts, stored by type name, and marks itself
 * dirty after each change. Gains also go to the user's saved stats; spending doesn't.
 */
using System.Collections.Generic;
using Alvedex;

/// <summary>
/// The user's resources; a gain is also recorded in the saved stats, once per suffix too.
/// </summary>
public class ResourceManager : MonoBehaviourSingleton<ResourceManager>
{
	public BigInteger GetResourceAmount(string type)
	{
		BigInteger amount = null;
		UserModel user = UserManager.instance.GetUser();
		if (user != null)
		{
			user.resources.TryGetValue(type, out amount);
		}
		// A missing user or resource type reads as 0.
		return amount ?? new BigInteger();
	}

	public void ModifyResource(string type, BigInteger amount, List<string> statSuffixes = null, bool spend = false)
	{
		UserModel user = UserManager.instance.GetUser();
		if (user == null)
		{
			return;
		}
		user.resources[type] = spend ? GetResourceAmount(type) - amount : GetResourceAmount(type) + amount;
		if (!spend)
		{
			UserManager.instance.ModifySavedStat(type, amount);
			// Each suffix records the gain again under the type plus that suffix, so Points with
			// suffix _idle also adds to Points_idle.
			if (statSuffixes != null)
			{
				foreach (string suffix in statSuffixes)
				{
					UserManager.instance.ModifySavedStat(type + suffix, amount);
				}
			}
		}
		SetDirty();
	}

	public void ModifyResources(Dictionary<string, BigInteger> amounts, List<string> statSuffixes = null, bool spend = false)
	{
		foreach (KeyValuePair<string, BigInteger> amount in amounts)
		{
			ModifyResource(amount.Key, amount.Value, statSuffixes, spend);
		}
	}

	public bool HasResourceAmounts(Dictionary<string, BigInteger> amounts)
	{
		foreach (KeyValuePair<string, BigInteger> amount in amounts)
		{
			// A null required amount compares false, so it never fails the check. An empty
			// dictionary passes.
			if (GetResourceAmount(amount.Key) < amount.Value)
			{
				return false;
			}
		}
		return true;
	}
}
