using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Once the game is ready, announces each purchasable upgrade when the player can first afford it.
/// </summary>
public class UpgradeNotificationProcess : MonoBehaviourSingleton<UpgradeNotificationProcess>
{
	private HashSet<string> m_announced = new HashSet<string>();

	private void Update()
	{
		if (GameManager.IsReady())
		{
			foreach (UpgradeItemConfig upgrade in UpgradeManager.instance.GetPurchasableUpgradeItemConfigs())
			{
				if (!m_announced.Contains(upgrade.name) && ResourceManager.instance.HasResourceAmounts(upgrade.cost))
				{
					m_announced.Add(upgrade.name);
					Debug.Log("Upgrade available: " + upgrade.name);
				}
			}
		}
	}

	public void Reset()
	{
		m_announced.Clear();
	}
}
