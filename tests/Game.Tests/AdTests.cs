/*
 * Tests the ad flows on a booted game: stackable rewarded videos and their timed income bonus, a
 * video that cannot show, ad hoc offers shown as confirm dialogs, offerwall credits turned into
 * Premium, and the KongregateAdsEventHandler path that mutes and restores sound. Each test plays
 * ads through AdManager, runs frames so the stub SDK's queued events fire, and then checks stats,
 * user timers, counters and dialog text. Restart is used to check that active bonuses are rebuilt
 * after loading again.
 */
using System;
using Alvedex;
using UnityEngine;
using Xunit;

public class AdTests : Scene
{
	private static GameplayStat Stat(string name)
	{
		return GameplayStatManager.instance.GetGameplayStat(name);
	}

	private static string Text(string key)
	{
		return LocalizationManager.instance.GetText(key);
	}

	[Fact]
	public void StackableVideosRaiseIncomeForTheirPeriod()
	{
		UserModel user = Boot();
		AdManager ads = AdManager.instance;
		Assert.True(ads.CanPlayVideoAd());
		bool? told = null;
		ads.PlayVideoAd(AdType.Stackable, success => told = success);
		// The stub raises the video events one frame after the call, so the callback and the bonus
		// are only seen after this frame.
		Frames(1);
		int start = TimeManager.instance.serverTime;
		Assert.True(told);
		// Flyers_bonus goes from its base of 10 to 20 while a stackable bonus is active.
		Assert.Equal(new BigInteger(20), Stat("Flyers_bonus").GetValue());
		Assert.Equal(start, user.timers[AdManager.BONUS_PERIOD_START_TIME_KEY]);
		Assert.Equal(start, user.timers[AdManager.LAST_VIEWED_REWARD_AD_KEY]);
		// Four stackable ads are allowed per period, so one watched leaves 3.
		Assert.Equal(3, ads.NumRemainingStackableAds());
		ads.PlayVideoAd(AdType.Stackable, success => told = success);
		Frames(1);
		Assert.Equal(2, ads.GetStackedAdsCount());
		// Stacking does not raise the multiplier: with two stacks the stat stays at 20, and the
		// period ends at start + 7200.
		Assert.Equal(start + 7200, ads.GetBonusExpirationTime(AdType.Stackable));
		Assert.Equal(new BigInteger(20), Stat("Flyers_bonus").GetValue());
		user = Restart();
		Assert.Equal(new BigInteger(20), Stat("Flyers_bonus").GetValue());
		// Once past the expiry the bonus is over: the stat is back to 10, the stack count is 0 and
		// all four stackable ads are available again.
		Frames(1, 7200);
		Assert.Equal(new BigInteger(10), Stat("Flyers_bonus").GetValue());
		Assert.Equal(0, AdManager.instance.GetStackedAdsCount());
		Assert.Equal(4, AdManager.instance.NumRemainingStackableAds());
	}

	[Fact]
	public void UnavailableVideoFailsAndGrantsNothing()
	{
		Boot();
		AdManager ads = AdManager.instance;
		// With the stub's video taken away, CanPlayVideoAd is false and the show fails on the next
		// frame.
		Supersonic.Agent.rewardedVideoAvailable = false;
		Assert.False(ads.CanPlayVideoAd());
		AdType failed = AdType.None;
		bool told = false;
		Action<AdType> onFailed = type => failed = type;
		// The event is static, so the handler is added only around this one play and removed
		// again, or it would outlive the test.
		AdManager.OnRewardVideoFailedToShow += onFailed;
		ads.PlayVideoAd(AdType.Stackable, success => told = true);
		Frames(1);
		AdManager.OnRewardVideoFailedToShow -= onFailed;
		Assert.Equal(AdType.Stackable, failed);
		// On failure the completion callback is not called at all, so told stays false and no
		// stack or bonus is added.
		Assert.False(told);
		Assert.Equal(0, ads.GetStackedAdsCount());
		Assert.Equal(new BigInteger(10), Stat("Flyers_bonus").GetValue());
	}

	/// <summary>Presents ad hoc offers, refusing them, until the named bonus comes up.</summary>
	private static ConfirmDialog Present(string bonusName)
	{
		while (true)
		{
			// The message text tells which bonus the offer is; other offers are closed so that the
			// next one becomes the top dialog.
			AdManager.instance.PresentAdHocAd();
			ConfirmDialog dialog = TopDialog();
			if (dialog.options.messageText == Text("AdHocAds_" + bonusName + "_present"))
			{
				return dialog;
			}
			dialog.OnCloseButtonClicked();
		}
	}

	[Fact]
	public void AdHocBonusesApplyAfterTheVideo()
	{
		UserModel user = Boot();
		AdManager ads = AdManager.instance;
		Assert.False(ads.CanDisplayAdHocAds());
		user.selectedCandidate.level = 3;
		// Ad hoc ads stay off until the selected candidate reaches level 3.
		Assert.True(ads.CanDisplayAdHocAds());
		// Cancelling writes a record with the bonus label and the action dismissed, and leaves no
		// dialog open.
		string refused = Output(() => Present("AdHocGoldBars").OnCancelButtonClicked());
		Assert.Contains("\"label\":\"AdHocGoldBars\",\"action\":\"dismissed\"", refused);
		Assert.Null(TopDialog());
		// Gold bars grant 5 Premium after the video's frame, and the confirmation must be accepted
		// before the next offer.
		Present("AdHocGoldBars").OnAcceptButtonClicked();
		Frames(1);
		Assert.Equal(new BigInteger(5), user.resources["Premium"]);
		Assert.Equal("You got 5 gold bars!", TopDialog().options.messageText);
		TopDialog().OnAcceptButtonClicked();
		// Super stack raises Flyers_bonus to 30 with no confirmation dialog, and it is back to 10
		// after Frames(1, 1800).
		Present("AdHocSuperStack").OnAcceptButtonClicked();
		Frames(1);
		Assert.Null(TopDialog());
		Assert.Equal(new BigInteger(30), Stat("Flyers_bonus").GetValue());
		Frames(1, 1800);
		Assert.Equal(new BigInteger(10), Stat("Flyers_bonus").GetValue());
		Present("AdHocSuperLobby").OnAcceptButtonClicked();
		Frames(2);
		// The chosen lobby is read back from PlayerPrefs, since the test cannot know which one was
		// picked.
		string lobby = PlayerPrefs.GetString("AdSuperLobbyBonusEffectLobby", null);
		Assert.Equal(lobby, ads.activeSuperLobbyName);
		Assert.Equal(Text(lobby + "_name") + " earn four times as much for 30 minutes!", TopDialog().options.messageText);
		user = Restart();
		lobby = PlayerPrefs.GetString("AdSuperLobbyBonusEffectLobby", null);
		// After Restart the boost is rebuilt from the stored lobby, so that investment's bonus
		// stat is four times its base.
		InvestmentBonusStat boosted = (InvestmentBonusStat)Stat(StatUtil.GetInvestmentBonusStatName(lobby));
		Assert.Equal(boosted.baseValue * 4, boosted.GetValue());
	}

	[Fact]
	public void OfferwallCreditsArriveAsPremium()
	{
		UserModel user = Boot();
		AdManager ads = AdManager.instance;
		Frames(1);
		// The credits only show after a 61-second frame and one more frame, the second one for the
		// stub's queued credit event.
		Supersonic.Agent.AddOfferwallCredits(3);
		Frames(1, 61);
		Frames(1);
		Assert.Equal("You earned 3 gold bars from the offerwall!", TopDialog().options.messageText);
		TopDialog().OnAcceptButtonClicked();
		ads.DisplayOfferWall(new ShopItemConfig { purchaseType = ShopItemPurchaseType.OfferWall });
		Frames(1);
		Assert.Equal(Text("AlertMessage_OfferWallCreditDelay"), TopDialog().options.messageText);
		TopDialog().OnAcceptButtonClicked();
		Supersonic.Agent.AddOfferwallCredits(7);
		Frames(1, 61);
		Frames(1);
		Assert.Equal("You earned 7 gold bars from the offerwall!", TopDialog().options.messageText);
		// Premium is only added when the credit dialog is accepted: it is still 3 while the dialog
		// is open, and 10 after.
		Assert.Equal(new BigInteger(3), user.resources["Premium"]);
		TopDialog().OnAcceptButtonClicked();
		Assert.Equal(new BigInteger(10), user.resources["Premium"]);
		// An empty app key makes the stub's offerwall unavailable, so each display attempt below
		// fails.
		Supersonic.Agent.initOfferwall("", "player");
		for (int i = 0; i < 3; i++)
		{
			ads.DisplayOfferWall(null);
			Frames(1);
		}
		// Three failed attempts leave only two dialogs open, and the top one is the unavailable
		// alert.
		Assert.Equal(2, DialogManager.instance.dialogs.Count);
		Assert.Equal(Text("AlertMessage_OfferWallUnavailable"), TopDialog().options.messageText);
	}

	[Fact]
	public void WebAdEventsGrantAndRestoreSound()
	{
		UserModel user = Boot();
		AdManager ads = AdManager.instance;
		AudioManager audio = AudioManager.instance;
		user.gameSettings.muteSFX = true;
		Supersonic.Agent.rewardedVideoAvailable = false;
		bool? told = null;
		// With the stub video off, the ad is driven entirely by the event names passed to
		// KongregateAdsEventHandler.
		ads.KongregateAdsEventHandler("adsAvailable");
		ads.PlayVideoAd(AdType.Stackable, success => told = success);
		ads.KongregateAdsEventHandler("adOpened");
		// While the ad is open, both music and effects are muted.
		Assert.True(audio.bgmMuted && audio.sfxMuted);
		ads.KongregateAdsEventHandler("adCompleted");
		Assert.True(told);
		Assert.Equal(new BigInteger(20), Stat("Flyers_bonus").GetValue());
		Assert.Equal(1, ads.GetStackedAdsCount());
		// After completion the music comes back, but effects stay muted because the player's own
		// muteSFX setting is on.
		Assert.False(audio.bgmMuted);
		Assert.True(audio.sfxMuted);
		ads.PlayVideoAd(AdType.Welcome, success => told = success);
		ads.KongregateAdsEventHandler("adOpened");
		// An abandoned ad reports false to the callback and still restores the music.
		ads.KongregateAdsEventHandler("adAbandoned");
		Assert.False(told);
		Assert.False(audio.bgmMuted);
	}
}
