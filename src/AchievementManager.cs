/*
 * Sets the current user's upgrades trophy tier from a purchase count, checked against the
 * thresholds under the upgrades key of the achievements config.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Moves the user's trophies to the tiers that config/achievements sets.
/// </summary>
public class AchievementManager : MonoBehaviourSingleton<AchievementManager>
{
	public void NotifyUpgradePurchased(int count)
	{
		UserModel user = UserManager.instance.GetUser();
		List<int> thresholds = ConfigManager.instance.GetConfig<Dictionary<string, List<int>>>("config", "achievements")["upgrades"];
		if (user != null)
		{
			TrophyModel trophy;
			if (!user.trophies.TryGetValue("upgrades", out trophy))
			{
				trophy = user.trophies["upgrades"] = new TrophyModel();
			}
			// The tier counts the thresholds reached, so thresholds 1, 5, 10 and a count of 7 give
			// tier 2.
			trophy.currTier = thresholds.Count(threshold => count >= threshold);
		}
	}
}
