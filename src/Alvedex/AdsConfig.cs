using System.Collections.Generic;

namespace Alvedex
{
	/// <summary>
	/// config/ads: the stackable video bonus, the offerwall polling and the ad hoc bonuses.
	/// </summary>
	public class AdsConfig
	{
		public int rewardVideoCooldown;
		public int maxStackableAds;
		public int offerWallPollingInterval;
		public int maxFailedAlerts;
		public int adHocMinimumLevel;
		public List<string> effectsToApply;
		public List<EffectConfig> effects;
		public List<AdHocBonusConfig> adHocAdBonuses;
	}
}
