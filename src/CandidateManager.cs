/// <summary>
/// The user's selected candidate.
/// </summary>
public class CandidateManager : MonoBehaviourSingleton<CandidateManager>
{
	public int GetCandidateLevel()
	{
		UserModel user = UserManager.instance.GetUser();
		return user != null ? user.selectedCandidate.level : 0;
	}
}
