/*
 * Decides whether every prerequisite in a list holds, asking UpgradeManager about bought upgrades
 * and InvestmentManager about owned amounts, and stops at the first one that fails.
 */
using System.Collections.Generic;

namespace Alvedex
{
	/// <summary>
	/// Checks the prerequisites of a config; no prerequisites always pass.
	/// </summary>
	public static class PrerequisiteHelper
	{
		public static bool CheckPrerequisites(List<PrerequisiteConfig> prereqs)
		{
			if (prereqs != null)
			{
				foreach (PrerequisiteConfig prereq in prereqs)
				{
					// Any type other than "Upgrade" or "Investment" counts as unmet. For example,
					// needing 5 of an investment with 4 owned fails.
					bool met = prereq.type == "Upgrade" ? UpgradeManager.instance.HasCompletedUpgrade(prereq.name)
						: prereq.type == "Investment" && InvestmentManager.instance.GetInvestmentAmount(prereq.name) >= prereq.amount;
					if (!met)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
