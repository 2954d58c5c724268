using UnityEngine;

/// <summary>
/// Loads the user from PlayerPrefs, or starts a new player, and saves the user back there.
/// </summary>
public class SessionManager : MonoBehaviourSingleton<SessionManager>
{
	private const string USER_KEY = "user";

	private bool m_saveRequested;

	public UserModel LoadUser()
	{
		UserModel user = UserModel.Deserialize(PlayerPrefs.GetString(USER_KEY, null));
		if (user == null)
		{
			user = (UserModel)ConfigManager.instance.GetConfig<UserModel>("config", "newUser").Clone();
		}
		return user;
	}

	public void SaveUserImmediately()
	{
		m_saveRequested = false;
		UserModel user = UserManager.instance.GetUser();
		if (user != null)
		{
			PlayerPrefs.SetString(USER_KEY, UserModel.Serialize(user));
			PlayerPrefs.Save();
		}
	}

	/// <summary>The save is made on the next frame.</summary>
	public void SaveUser()
	{
		m_saveRequested = true;
	}

	private void Update()
	{
		if (m_saveRequested)
		{
			SaveUserImmediately();
		}
	}
}
