/// <summary>
/// The first-time user experience; this build has no tutorial, so only its flag on the user is read.
/// </summary>
public class FTUEManager : MonoBehaviourSingleton<FTUEManager>
{
	public bool isBasicFTUEFinished
	{
		get { return UserManager.instance.GetFlag("basicFTUEFinished"); }
	}
}
