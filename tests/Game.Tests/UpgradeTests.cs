/*
 * Tests buying upgrades on a booted game: cost, stat bonus, callbacks, records, trophies, saving
 * and reloading, and the one-time console notice for upgrades that become affordable. Purchasable
 * gives the names of the upgrades offered at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Alvedex;
using UnityEngine;
using Xunit;

public class UpgradeTests : Scene
{
	private static string[] Purchasable()
	{
		return UpgradeManager.instance.GetPurchasableUpgradeItemConfigs().Select(config => config.name).ToArray();
	}

	[Fact]
	public void PurchaseSpendsAppliesAndRecords()
	{
		// Buying before the game has booted fails.
		Assert.False(UpgradeManager.instance.PurchaseUpgrade("Rally"));
		UserModel user = Boot();
		UpgradeManager upgrades = UpgradeManager.instance;
		GameplayStat flyers = GameplayStatManager.instance.GetGameplayStat("Flyers_bonus");
		Assert.Equal(5, upgrades.upgradeItemConfigs.Count);
		// Of the five upgrades, only these two are offered at the start.
		Assert.Equal(new[] { "Rally", "Volunteers" }, Purchasable());
		// Fails with no points; the next line fails because the name is unknown.
		Assert.False(upgrades.PurchaseUpgrade("Rally"));
		Assert.False(upgrades.PurchaseUpgrade("Nothing"));
		user.resources["Points"] = 30;
		UpgradeItemConfig bought = null;
		upgrades.upgradePurchasedCallbacks += config => bought = config;
		Assert.True(upgrades.PurchaseUpgrade("Rally"));
		Assert.Equal("Rally", bought.name);
		// Rally costs 10 and raises Flyers_bonus from 10 to 15.
		Assert.Equal(new BigInteger(20), user.resources["Points"]);
		Assert.Equal(new BigInteger(15), flyers.GetValue());
		Assert.Equal(TimeManager.instance.serverTime, upgrades.GetUpgradeCreatedAt("Rally"));
		Assert.Equal(new BigInteger(1), UserManager.instance.GetSavedStatGameValue("upgrades_purchased"));
		Assert.Equal(1, user.trophies["upgrades"].currTier);
		// Buying Rally removes it from the offer and opens Debates.
		Assert.Equal(new[] { "Debates", "Volunteers" }, Purchasable());
		Assert.False(upgrades.PurchaseUpgrade("Rally"));
		user.investments["Billboards"] = new InvestmentModel { amount = 1 };
		// Slogans is only offered once a Billboard is owned.
		Assert.Contains("Slogans", Purchasable());
		// The save is not written at once but by the next frame.
		Assert.Null(PlayerPrefs.GetString("user", null));
		Frames(1);
		Assert.NotNull(PlayerPrefs.GetString("user", null));
		upgrades.StartCoroutine(upgrades.Reset());
		// Right after Reset is started, the bonus still reads 15.
		Assert.Equal(new BigInteger(15), flyers.GetValue());
	}

	[Fact]
	public void SaveIsLoadedOnTheNextStartWithItsUpgrades()
	{
		UserModel user = Boot();
		Assert.Equal(1, user.investments["Flyers"].amount);
		Assert.Equal(new BigInteger(10), GameplayStatManager.instance.GetGameplayStat("Flyers_bonus").GetValue());
		user.resources["Points"] = 40;
		UpgradeManager.instance.PurchaseUpgrade("Rally");
		user = Restart();
		// The save keeps 40 - 10 = 30 points, and on boot the upgrade's bonus is applied again.
		Assert.Equal(new BigInteger(30), user.resources["Points"]);
		Assert.True(UpgradeManager.instance.HasCompletedUpgrade("Rally"));
		Assert.Equal(new BigInteger(15), GameplayStatManager.instance.GetGameplayStat("Flyers_bonus").GetValue());
	}

	[Fact]
	public void AffordableUpgradesAreAnnouncedOnce()
	{
		UserModel user = Boot();
		string output = Output(() =>
		{
			user.resources["Points"] = 20;
			// At 20 points both upgrades are announced once across two frames; raising the points
			// to 30 brings no repeat.
			Frames(2);
			user.resources["Points"] = 30;
			Frames(2);
			// Resetting the process lets the same upgrades be announced again.
			UpgradeNotificationProcess.instance.Reset();
			Frames(1);
		});
		string[] lines = output.Split('\n').Where(line => line.Contains("Upgrade available")).ToArray();
		Assert.Equal(new[] { "Rally", "Volunteers", "Rally", "Volunteers" }, lines.Select(line => line.Trim().Split(' ').Last()));
	}
}
