using System.Collections.Generic;
using System.Linq;
using Alvedex;

/// <summary>
/// Gives rewards to the user and writes them short.
/// </summary>
public static class RewardHelper
{
	public static void ApplyRewards(List<RewardConfig> rewards)
	{
		foreach (RewardConfig reward in rewards)
		{
			if (reward.type == RewardType.Resource)
			{
				ResourceManager.instance.ModifyResource((string)reward.parameters["resourceType"], new BigInteger(reward.parameters["resourceAmount"].ToString()));
			}
		}
	}

	/// <summary>E.g. "Premium x5".</summary>
	public static string SummarizeRewards(List<RewardConfig> rewards)
	{
		return string.Join(", ", rewards.Select(reward => reward.parameters["resourceType"] + " x" + reward.parameters["resourceAmount"]));
	}
}
