using System.Collections;
using Alvedex;

/// <summary>
/// The object the scene holds: its Start boots every manager in order, then the game is ready.
/// </summary>
public class GameManager : MonoBehaviourSingleton<GameManager>
{
	private static GameManager s_readyManager;

	public static bool IsReady()
	{
		return s_readyManager;
	}

	private void Start()
	{
		StartCoroutine(Boot());
	}

	private IEnumerator Boot()
	{
		UpgradeManager upgrades = UpgradeManager.instance;
		UserManager users = UserManager.instance;
		AdManager ads = AdManager.instance;
		yield return ads.StartCoroutine(ads.PreInitialize());
		yield return upgrades.StartCoroutine(upgrades.PreInitialize());
		yield return users.StartCoroutine(users.PreInitialize());
		users.SetUser(SessionManager.instance.LoadUser());
		GameplayStatManager.instance.Initialize();
		yield return users.StartCoroutine(users.Initialize());
		yield return upgrades.StartCoroutine(upgrades.Initialize());
		yield return ads.StartCoroutine(ads.Initialize());
		UpgradeNotificationProcess process = UpgradeNotificationProcess.instance;
		s_readyManager = this;
	}
}
