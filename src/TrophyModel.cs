/// <summary>
/// Saved current and claimed tier of one trophy.
/// </summary>
public class TrophyModel : BaseModel
{
	public int currTier;
	public int claimedTier;
}
