using Alvedex;

/// <summary>
/// config/game: the welcome-back dialog and its ad bonus.
/// </summary>
public class GameConfig
{
	public int offlineDialogCooldown;
	public int offlineAdBonusMinDuration;
	public BigInteger offlineAdBonusPercent;
}
