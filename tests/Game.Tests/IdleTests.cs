/*
 * Tests idle income: booting and saving, per-frame staffer points and stats, pausing and the
 * welcome-back dialog, offline earnings with the optional ad bonus, the rules for long, short and
 * unfinished absences, bonuses that ran out while away, and time warps. BootAway sets the lastIdle
 * timer back, so the next frame sees an absence of that length. The expected numbers rest on a
 * base income of 10 points a second, for example 600 seconds giving 6000.
 */
using System.Collections.Generic;
using Alvedex;
using UnityEngine;
using Xunit;

public class IdleTests : Scene
{
	private static BigInteger Points(UserModel user)
	{
		return user.resources["Points"];
	}

	/// <summary>Starts, or starts again, and sets the last idle time so that the player was away that long.</summary>
	private static UserModel BootAway(int secondsAway, bool restart = false)
	{
		UserModel user = restart ? Restart() : Boot();
		// This is set after the boot, so the offline calculation on the next frame measures from
		// serverTime minus secondsAway.
		user.timers["lastIdle"] = TimeManager.instance.serverTime - secondsAway;
		return user;
	}

	[Fact]
	public void StartBootsEveryManagerAndQuitSaves()
	{
		UserModel user = Boot();
		Assert.True(GameManager.IsReady());
		Assert.True(UserManager.instance.initialized && UpgradeManager.instance.initialized && AdManager.instance.initialized && IdleManager.instance.initialized);
		// A new player starts with one Flyers investment.
		Assert.Equal(1, user.investments["Flyers"].amount);
		user.resources["Points"] = 77;
		// Restart loads from saved data, so the 77 points survive only if quitting saved them.
		user = Restart();
		Assert.Equal(new BigInteger(77), Points(user));
	}

	[Fact]
	public void IdleIncomeAccruesEachFrameUnlessPaused()
	{
		UserModel user = Boot();
		Frames(1);
		((StafferBonusStat)GameplayStatManager.instance.GetGameplayStat("staffer_bonus")).baseValue = 3;
		BigInteger heard = null;
		IdleManager.instance.onStaffersClickCallbacks += points => heard = points;
		// One second of game_time has been counted by now: 10 points from investments plus 3 from
		// the staffers at the new base gives 13, and the callback hears 3.
		Frames(4);
		Assert.Equal(new BigInteger(13), Points(user));
		Assert.Equal(new BigInteger(3), heard);
		Assert.Equal(new BigInteger(1), UserManager.instance.GetSavedStatGameValue("game_time"));
		Assert.Equal(new BigInteger(10), UserManager.instance.GetSavedStatGameValue("Points_from_investments"));
		// Pausing marks the idle manager paused and saves the user at once, with 13 points.
		PlayerLoop.SendApplicationPause(true);
		Assert.True(IdleManager.instance.paused);
		Assert.Contains("\"Points\":\"13\"", PlayerPrefs.GetString("user", null));
		// Time passes in a paused frame but nothing runs; on resume the 600 seconds are paid as
		// 6000 at 10 a second plus 1800 at the staffers' 3, shown as 7.8K.
		Frames(1, 600);
		PlayerLoop.SendApplicationPause(false);
		Frames(1);
		Assert.Equal(new BigInteger(13 + 6000 + 1800), Points(user));
		Assert.Equal("Welcome back! While you were away for 10m, your campaign earned 7.8K points.", TopDialog().options.messageText);
	}

	[Fact]
	public void OfflineEarningsOfferTheAdBonusOnce()
	{
		// Two hours away at 10 a second gives 72000, saved at once; the ad offer is 50% more,
		// 36000, shown as 36K.
		UserModel user = BootAway(7200);
		Frames(1);
		Assert.Equal(new BigInteger(72000), Points(user));
		Assert.Contains("\"Points\":\"72000\"", PlayerPrefs.GetString("user", null));
		ConfirmDialog dialog = TopDialog();
		Assert.Equal("Welcome back! While you were away for 2h, your campaign earned 72K points. Watch an ad for 50% more: 36K points.", dialog.options.messageText);
		Assert.Equal("+50%", dialog.options.acceptButtonText);
		dialog.OnAcceptButtonClicked();
		Frames(1);
		Assert.Equal(new BigInteger(108000), Points(user));
		Assert.Equal("Thanks for watching! You got 36K more points.", TopDialog().options.messageText);
		// A second trigger grants nothing, because the ad bonus is offered only once per absence.
		IdleManager.instance.TriggerOfflineAdBonusFlow();
		Frames(1);
		Assert.Equal(new BigInteger(108000), Points(user));
	}

	[Fact]
	public void OfflineRulesForShortLongAndUnfinishedAbsences()
	{
		// Ten days away pays only seven: 6048000 is 604800 seconds times 10, while the dialog
		// still shows 10d.
		UserModel user = BootAway(10 * 86400);
		Frames(1);
		Assert.Equal(new BigInteger(6048000), Points(user));
		Assert.Contains("10d", TopDialog().options.messageText);
		string closed = Output(() => TopDialog().OnCloseButtonClicked());
		Assert.Contains("swrve.welcome_dialog_closed", closed);
		user = BootAway(600, true);
		// With no video available, the welcome message comes without the ad offer.
		Supersonic.Agent.rewardedVideoAvailable = false;
		Frames(1);
		Assert.Equal("Welcome back! While you were away for 10m, your campaign earned 6K points.", TopDialog().options.messageText);
		TopDialog().OnAcceptButtonClicked();
		// One hundred seconds away pays 1000 but shows no dialog.
		user = BootAway(100, true);
		Frames(1);
		Assert.Equal(new BigInteger(6048000 + 6000 + 1000), Points(user));
		Assert.Null(TopDialog());
		user = BootAway(7200, true);
		// With basicFTUEFinished false, the two hours pay nothing and lastIdle is simply moved to
		// now.
		user.flags["basicFTUEFinished"] = false;
		Frames(1);
		Assert.Equal(new BigInteger(6048000 + 7000), Points(user));
		Assert.Equal(TimeManager.instance.serverTime, user.timers["lastIdle"]);
	}

	[Fact]
	public void BonusesThatRanOutWhileAwayBoostOnlyTheirPart()
	{
		UserModel user = Boot();
		int bonusStart = TimeManager.instance.serverTime - 7800;
		user.timers[AdManager.BONUS_PERIOD_START_TIME_KEY] = bonusStart;
		user.counters[AdManager.STACKABLE_ADS_PERIOD_COUNT_KEY] = 1;
		user.timers[AdManager.AD_HOC_BONUS_START_TIME_KEY] = bonusStart;
		PlayerPrefs.SetString(LocalStorageConstants.AD_HOC_ADS_LAST_BONUS_KEY, "AdHocSuperStack");
		user.timers["lastIdle"] = bonusStart + 600;
		user = Restart();
		Frames(1);
		// The frame has moved lastIdle to now, so this gives the length of time spent away.
		int away = user.timers["lastIdle"] - bonusStart - 600;
		// Of the time away, 3000 seconds are paid at 20, 1200 at 30, and the remaining away minus
		// 4200 at the base rate of 10.
		Assert.Equal(new BigInteger(3000 * 20 + 1200 * 30 + (away - 4200) * 10), Points(user));
		Assert.Equal(new BigInteger(10), GameplayStatManager.instance.GetGameplayStat("Flyers_bonus").GetValue());
		Assert.Equal(0, AdManager.instance.GetStackedAdsCount());
	}

	[Fact]
	public void TimeWarpsGrantTheirSpanAndFollowTheNotationSetting()
	{
		UserModel user = Boot();
		IdleManager idle = IdleManager.instance;
		// Calculating only computes 600 × 10 = 6000 without granting it; ProcessTimeWarp grants
		// the points and adds 600 to game_time.
		Assert.Equal(new BigInteger(6000), idle.CalculateTimeWarpPoints(600));
		Assert.True(Points(user).IsZero);
		idle.ProcessTimeWarp(600);
		Assert.Equal(new BigInteger(6000), Points(user));
		Assert.Equal(new BigInteger(600), UserManager.instance.GetSavedStatGameValue("game_time"));
		Assert.Equal("Time warp! 10m passed in an instant and earned 6K points.", TopDialog().options.messageText);
		user.gameSettings.scientificNotation = true;
		user.investments["TVSpots"] = new InvestmentModel { amount = 3 };
		// 4000 seconds is 1h 6m 40s, but only two units are shown; with scientific notation on,
		// the points are written as 1.2e7.
		idle.ProcessTimeWarp(4000);
		Assert.Equal("Time warp! 1h 6m passed in an instant and earned 1.2e7 points.", TopDialog().options.messageText);
	}
}
