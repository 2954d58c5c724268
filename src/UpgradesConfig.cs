using System.Collections.Generic;

/// <summary>
/// config/upgrades: the names of the files in config/upgrades/ that hold the upgrades.
/// </summary>
public class UpgradesConfig
{
	public List<string> upgrades;
}
