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

	public static GameConfig GetConfig()
	{
		return ConfigManager.instance.GetConfig<GameConfig>("config", "game");
	}

	private void Start()
	{
		StartCoroutine(Boot());
	}

	private IEnumerator Boot()
	{
		// IdleManager is made first so that, as by a script execution order, its Update settles the
		// time away before AdManager's ends the bonuses that ran out during it.
		IdleManager idle = IdleManager.instance;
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
		yield return idle.StartCoroutine(idle.Initialize());
		// Made here, so that it announces affordable upgrades from the first ready frame on.
		UpgradeNotificationProcess process = UpgradeNotificationProcess.instance;
		s_readyManager = this;
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			IdleManager.instance.Pause();
			SessionManager.instance.SaveUserImmediately();
		}
		else
		{
			IdleManager.instance.Unpause();
		}
	}

	private void OnApplicationQuit()
	{
		SessionManager.instance.SaveUserImmediately();
	}
}
