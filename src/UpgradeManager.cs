/*
 * Loads upgrade definitions, applies bought upgrades as effects and handles buying new ones.
 * PreInitialize reads the upgrade list config and each file it names into a list and a name map;
 * it must run before Initialize or a purchase, since those look configs up by name and use the
 * completed list it creates. Initialize replays every upgrade the user model records with a
 * positive time, applying its effect. PurchaseUpgrade checks, applies, charges the cost, records
 * the server time and saves the user. Reset removes applied effects and runs Initialize again,
 * keeping the loaded configs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviourSingleton<UpgradeManager>
{
	public delegate void UpgradeItemConfigDelegate(UpgradeItemConfig config);
	/// <summary>
	/// Raised after each purchase that passes the checks, once the cost has been charged and before
	/// the user is saved.
	/// </summary>
	public event UpgradeItemConfigDelegate upgradePurchasedCallbacks;

	public bool initialized { get; private set; }

	/// <summary>
	/// Names applied since the last Reset; guards against buying the same upgrade twice in one
	/// session.
	/// </summary>
	private List<string> m_completedUpgrades;
	/// <summary>
	/// When true, prerequisite checks are skipped when listing purchasable upgrades.
	/// </summary>
	private bool m_adminUnlockAllUpgrades = false;

	public List<UpgradeItemConfig> upgradeItemConfigs { get; private set; }
	public Dictionary<string, UpgradeItemConfig> upgradeItemConfigsByName { get; private set; }

	/// <summary>
	/// Effects created per upgrade name, kept so Reset can remove them from the EffectManager.
	/// </summary>
	public Dictionary<string, List<BaseEffect>> appliedEffects { get; private set; }
		
	public IEnumerator PreInitialize()
	{
		m_completedUpgrades = new List<string>();

		UpgradesConfig config = ConfigManager.instance.GetConfig<UpgradesConfig>("config", "upgrades");
		if (config == null)
		{
			StopAllCoroutines();
			
			yield return null;
		}
		
		upgradeItemConfigs = new List<UpgradeItemConfig>();
		upgradeItemConfigsByName = new Dictionary<string, UpgradeItemConfig>();
		
		foreach (string configFileName in config.upgrades)
		{
			List<UpgradeItemConfig> configItems = ConfigManager.instance.GetConfig<List<UpgradeItemConfig>>("config/upgrades", configFileName);
			if (configItems == null)
			{
				Debug.LogError("unable to load upgrade config file " + configFileName + ".");
				continue;
			}
			
			foreach (UpgradeItemConfig configItem in configItems)
			{
				upgradeItemConfigs.Add(configItem);
				// Dictionary.Add throws on a repeated name, so names must be unique across all
				// upgrade files.
				upgradeItemConfigsByName.Add(configItem.name, configItem);
			}
		}

		SetDirty();

		yield return null;
	}

	public IEnumerator Initialize()
	{
		if (!initialized)
		{
			Dictionary<string, int> upgrades = GetUpgrades();
			if (upgrades != null)
			{
				foreach (KeyValuePair<string, int> upgrade in upgrades)
				{
					// Stored values are purchase times; only positive ones count as bought.
					if (upgrade.Value > 0)
					{
						ApplyUpgrade(upgrade.Key);
					}
				}
			}
			
			initialized = true;
			
			SetDirty();
			
			yield return null;
		}
		else
		{
			Debug.LogWarning(GetType().Name + " is already initialized.");
		}
	}

	public IEnumerator Reset()
	{
		initialized = false;
		
		if (m_completedUpgrades != null)
		{
			m_completedUpgrades.Clear();
		}

		if (appliedEffects != null)
		{
			foreach (KeyValuePair<string, List<BaseEffect>> upgradeEffects in appliedEffects)
			{
				foreach (BaseEffect upgradeEffect in upgradeEffects.Value)
				{
					if (upgradeEffect != null)
					{
						EffectManager.instance.RemoveEffect(upgradeEffect);
					}
				}
			}
			appliedEffects.Clear();
		}
		
		if (UpgradeNotificationProcess.instance)
		{
			UpgradeNotificationProcess.instance.Reset();
		}

		// Initialize runs as a nested coroutine, so Reset finishes only after upgrades are
		// reapplied.
		yield return StartCoroutine(Initialize());
	}

	public UpgradeItemConfig GetUpgradeItemConfig(string upgradeName)
	{
		if (upgradeItemConfigsByName == null)
		{
			Debug.LogError("config map is null.");
			return null;
		}
		
		if (!upgradeItemConfigsByName.ContainsKey(upgradeName))
		{
			Debug.LogWarning("config map does not contain " + upgradeName + ".");
			return null;
		}
		
		return upgradeItemConfigsByName[upgradeName];
	}

	public Dictionary<string, int> GetUpgrades()
	{
		Dictionary<string, int> upgrades = null;
		UserModel user = UserManager.instance.GetUser();
		if (user != null)
		{
			// Creates the map on the user when missing so callers can write to it; the result is
			// null only when no user is set.
			if (user.upgrades == null)
			{
				user.upgrades = new Dictionary<string, int>();
			}
			upgrades = user.upgrades;
		}
		
		return upgrades;
	}

	public int GetCurrentUpgradesCount()
	{
		int count = 0;
		Dictionary<string, int> upgrades = GetUpgrades();
		if (upgrades != null)
		{
			// Counts every recorded entry, including any stored with a time of 0.
			count = upgrades.Count;
		}
		return count;
	}

	public int GetUpgradeCreatedAt(string upgradeName)
	{
		int createdAt = 0;
		Dictionary<string, int> upgrades = GetUpgrades();
		if (upgrades != null)
		{
			// Leaves createdAt at 0 when the name is absent, which HasCompletedUpgrade reads as
			// not bought.
			upgrades.TryGetValue(upgradeName, out createdAt);
		}
		return createdAt;
	}

	public void SetUpgradeCreatedAt(string upgradeName, int createdAt)
	{
		Dictionary<string, int> upgrades = GetUpgrades();
		if (upgrades != null)
		{
			upgrades[upgradeName] = createdAt;
			SetDirty();
		}
	}

	public bool HasCompletedUpgrade(string upgradeName)
	{
		return GetUpgradeCreatedAt(upgradeName) > 0;
	}

	public List<UpgradeItemConfig> GetPurchasableUpgradeItemConfigs()
	{
		if (upgradeItemConfigs == null)
		{
			Debug.LogError("UpgradeManager GetPurchasableUpgradeItemConfigs config is null.");
			return null;
		}
		
		List<UpgradeItemConfig> purchaseableUpgrades = new List<UpgradeItemConfig>();
		foreach (UpgradeItemConfig upgradeItemConfig in upgradeItemConfigs)
		{
			// Entries without an effect type or a cost are never offered, nor are ones already
			// bought.
			if (upgradeItemConfig.effectType == null ||
				upgradeItemConfig.cost == null ||
				HasCompletedUpgrade(upgradeItemConfig.name))
			{
				continue;
			}
			
			if (!m_adminUnlockAllUpgrades && !Alvedex.PrerequisiteHelper.CheckPrerequisites(upgradeItemConfig.prereqs))
			{
				continue;
			}
			
			purchaseableUpgrades.Add(upgradeItemConfig);
		}
		
		return purchaseableUpgrades;
	}

	public bool PurchaseUpgrade(string upgradeName)
	{
		UserModel user = UserManager.instance.GetUser();
		if (user == null)
		{
			Debug.LogError("user model is null.");
			return false;
		}

		// Checks the in-memory completed list, which Initialize fills from the saved upgrades.
		if (m_completedUpgrades.Contains(upgradeName))
		{
			Debug.LogError("upgrade " + upgradeName + " already purchased.");
			return false;
		}
		
		UpgradeItemConfig upgradeConfig = GetUpgradeItemConfig(upgradeName);
		if (upgradeConfig == null)
		{
			Debug.LogError("upgrade config for " + upgradeName + " is null.");
			return false;
		}
		
		if (!ResourceManager.instance.HasResourceAmounts(upgradeConfig.cost))
		{
			Debug.LogError("not enough resources for " + upgradeName + ".");
			return false;
		}
		
		// ApplyUpgrade fails only for a null config, already ruled out above, so the cost is
		// charged and the time recorded whenever the checks pass.
		if (ApplyUpgrade(upgradeConfig))
		{
			UserManager.instance.ModifySavedStat("upgrades_purchased", 1);
			ResourceManager.instance.ModifyResources(upgradeConfig.cost, null, true);
			
			// This server time is the value HasCompletedUpgrade later tests for being above 0.
			SetUpgradeCreatedAt(upgradeName, TimeManager.instance.serverTime);
		}

		if (upgradePurchasedCallbacks != null)
		{
			upgradePurchasedCallbacks(upgradeConfig);
		}

		SessionManager.instance.SaveUser();

		// Achievements receive the total count of recorded upgrades, not just this purchase.
		AchievementManager.instance.NotifyUpgradePurchased(GetCurrentUpgradesCount());
		
		SetDirty();

		return true;
	}

	private bool ApplyUpgrade(string upgradeName)
	{
		UpgradeItemConfig upgradeConfig = GetUpgradeItemConfig(upgradeName);
		if (upgradeConfig == null)
		{
			Debug.LogError("upgrade config for " + upgradeName + " is null.");
			return false;
		}
		
		return ApplyUpgrade(upgradeConfig);
	}

	private bool ApplyUpgrade(UpgradeItemConfig upgradeConfig)
	{
		bool success = false;
		if (upgradeConfig != null)
		{
			ApplyUpgradeEffects(upgradeConfig);
			m_completedUpgrades.Add(upgradeConfig.name);
			success = true;
		}
		else
		{
			Debug.LogError("upgrade config is null.");
		}

		return success;
	}

	private void ApplyUpgradeEffects(UpgradeItemConfig upgradeConfig)
	{
		if (upgradeConfig == null || string.IsNullOrEmpty(upgradeConfig.effectType))
		{
			return;
		}
		
		// The source names the upgrade and its type: upgrade speed with effect type boost gives
		// Upgrade_speed_boost.
		string effectSource = "Upgrade_" + upgradeConfig.name + "_" + upgradeConfig.effectType;
		BaseEffect upgradeEffect = EffectManager.instance.ApplyEffect(upgradeConfig.effectType, upgradeConfig.effectOptions, effectSource, 0);
		if (upgradeEffect != null)
		{
			List<BaseEffect> upgradeEffects = new List<BaseEffect>{ upgradeEffect };
			
			if (appliedEffects == null)
			{
				appliedEffects = new Dictionary<string, List<BaseEffect>>();
			}

			// Add throws if the same upgrade's effect is applied twice without a Reset clearing
			// this map.
			appliedEffects.Add(upgradeConfig.name, upgradeEffects);
		}
	}

	private void RemoveUpgradeEffects(string upgradeName)
	{
		List<BaseEffect> effects = null;
		if (appliedEffects != null && appliedEffects.TryGetValue(upgradeName, out effects))
		{
			if (effects != null)
			{
				foreach (BaseEffect effect in effects)
				{
					EffectManager.instance.RemoveEffect(effect);
				}
			}
			
			appliedEffects.Remove(upgradeName);
		}
	}
}
