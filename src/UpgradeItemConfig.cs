using System.Collections.Generic;
using Alvedex;

/// <summary>
/// One upgrade: the effect it applies, what it costs and what it needs first.
/// </summary>
public class UpgradeItemConfig
{
	public string name;
	public string effectType;
	public Dictionary<string, object> effectOptions;
	public Dictionary<string, BigInteger> cost;
	public List<PrerequisiteConfig> prereqs;
}
