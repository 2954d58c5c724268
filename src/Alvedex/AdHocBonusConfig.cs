using System.Collections.Generic;

namespace Alvedex
{
	/// <summary>
	/// An ad hoc bonus: effects that last its duration, or rewards given at once.
	/// </summary>
	public class AdHocBonusConfig
	{
		public string name;
		public int duration;
		public List<EffectConfig> effects;
		public List<RewardConfig> rewards;
	}
}
