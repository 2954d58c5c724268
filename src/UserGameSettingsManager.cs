/*
 * Exposes the current user's game settings as properties that read defaults and ignore writes
 * while no user or settings object exists.
 */
using UnityEngine;

public class UserGameSettingsManager : MonoBehaviourSingleton<UserGameSettingsManager>
{
	public GameSettingsModel GetGameSettings()
	{
		GameSettingsModel gameSettings = null;
		UserModel user = UserManager.instance.GetUser();
		if (user != null)
		{
			// Null when no user is set or the user's gameSettings is null; every property below
			// checks for that.
			gameSettings = user.gameSettings;
		}
		return gameSettings;
	}

	/// <summary>
	/// Reads 0 without settings; the setter writes only to the in-memory model and triggers no save
	/// itself.
	/// </summary>
	public int buyAmountIndex
	{
		get
		{
			int buyAmountIndex = 0;
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				buyAmountIndex = gameSettings.buyAmountIndex;
			}
			return buyAmountIndex;
		}
		set
		{
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				gameSettings.buyAmountIndex = value;
			}
		}
	}

	/// <summary>
	/// Reads false without settings, as muteBGM and muteSFX also do.
	/// </summary>
	public bool scientificNotation
	{
		get
		{
			bool scientificNotation = false;
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				scientificNotation = gameSettings.scientificNotation;
			}
			return scientificNotation;
		}
		set
		{
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				gameSettings.scientificNotation = value;
			}
		}
	}

	public bool muteBGM
	{
		get
		{
			bool muteBGM = false;
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				muteBGM = gameSettings.muteBGM;
			}
			return muteBGM;
		}
		set
		{
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				gameSettings.muteBGM = value;
			}
		}
	}

	public bool muteSFX
	{
		get
		{
			bool muteSFX = false;
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				muteSFX = gameSettings.muteSFX;
			}
			return muteSFX;
		}
		set
		{
			GameSettingsModel gameSettings = GetGameSettings();
			if (gameSettings != null)
			{
				gameSettings.muteSFX = value;
			}
		}
	}
}
