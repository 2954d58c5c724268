using System.Collections.Generic;

/// <summary>
/// A reward: a Resource reward has the parameters resourceType and resourceAmount.
/// </summary>
public class RewardConfig
{
	public RewardType type;
	public Dictionary<string, object> parameters;
}
