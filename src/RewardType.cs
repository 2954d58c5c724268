/// <summary>
/// What a reward gives.
/// </summary>
public enum RewardType
{
	Resource
}
