using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Alvedex;

/// <summary>
/// Class <c>IdleManager</c> manages the core idle mechanic for the game.
/// </summary>
public class IdleManager : MonoBehaviourSingleton<IdleManager>
{
	public delegate void OnStaffersClick(BigInteger pointsDelta);
	public event OnStaffersClick onStaffersClickCallbacks;

	private const int MAX_OFFLINE_BONUS_DURATION = 60 * 60 * 24 * 7; // 7 days

	private static List<string> IDLE_INVESTMENT_STAT_SUFFIXES = new List<string>
	{
		"_from_investments"
	};
	private static List<string> IDLE_STAFFER_STAT_SUFFIXES = new List<string>
	{
		"_from_staffers"
	};

	/// <summary>
	/// Gets whether this instance is initialized.
	/// </summary>
	/// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
	public bool initialized { get; private set; }
	
	/// <summary>
	/// Gets whether the idle manager is paused.
	/// </summary>
	public bool paused { get; private set; }
	
	/// <summary>
	/// Gets the offline dialog cooldown.
	/// </summary>
	public int offlineDialogCooldown { get; private set; }
	
	/// <summary>
	/// Gets the offline ad bonus minimum duration.
	/// </summary>
	public int offlineAdBonusMinDuration { get; private set; }
	
	/// <summary>
	/// Gets the offline ad bonus percent.
	/// </summary>
	public BigInteger offlineAdBonusPercent { get; private set; }
	
	/// <summary>
	/// Gets the offline ad bonus points.
	/// </summary>
	public BigInteger offlineAdBonusPoints { get; private set; }
	
	/// <summary>
	/// Gets whether to process offline logic on the next update.
	/// </summary>
	public bool processOfflineNextUpdate { get; private set; }
	
	/// <summary>
	/// Gets the last time the idle process has been processed.
	/// </summary>
	public float lastIdleProcessTime { get; private set; }

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public IEnumerator Initialize()
	{
		if(!initialized)
		{
			GameConfig gameConfig = GameManager.GetConfig();
			if(gameConfig != null)
			{
		        offlineDialogCooldown = gameConfig.offlineDialogCooldown;
            	offlineAdBonusMinDuration = gameConfig.offlineAdBonusMinDuration;
				offlineAdBonusPercent = gameConfig.offlineAdBonusPercent;
			}
			else
			{
				Debug.LogWarning("Game config is not set.");
			}

			// The first ready frame after start runs the offline pass instead of a normal idle
			// pass.
			processOfflineNextUpdate = true;
			lastIdleProcessTime = Time.realtimeSinceStartup;

			initialized = true;
			yield return null;
		}
		else
		{
			Debug.LogWarning(GetType().Name + " is already initialized.");
			yield break;
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public IEnumerator Reset()
	{
		initialized = false;
		paused = false;
		processOfflineNextUpdate = false;
		lastIdleProcessTime = 0.0f;

		// Fields are cleared first because Initialize does nothing when initialized is still true.
		yield return StartCoroutine(Initialize());
	}

	/// <summary>
	/// Update logic every frame.
	/// </summary>
	private void Update()
	{
		// Nothing accrues while paused or before the game is ready; time is not lost, because the
		// next offline pass measures it from lastIdle.
		if(initialized && !paused && GameManager.IsReady())
		{
			// process offline
			if(processOfflineNextUpdate)
			{
				// don't process offline during ftue
				if(!MonoBehaviourSingleton<FTUEManager>.instance.isBasicFTUEFinished)
				{
					// update last idle
					int curTime = MonoBehaviourSingleton<TimeManager>.instance.serverTime;
					MonoBehaviourSingleton<UserManager>.instance.SetTimer("lastIdle", curTime);
				}
				// process offline
				else
				{
					ProcessOffline();
					// Offline earnings are saved at once so closing the app right after the
					// welcome dialog does not lose them.
					MonoBehaviourSingleton<SessionManager>.instance.SaveUserImmediately();
				}
				// Both branches clear the flag and reset the frame clock, so the following frame
				// starts a normal idle pass with a near-zero duration.
				processOfflineNextUpdate = false;
				lastIdleProcessTime = Time.realtimeSinceStartup;
			}
			// process idle
			else
			{
				ProcessIdle();
			}
		}
	}

	/// <summary>
	/// Run idle logic.
	/// </summary>
	private void ProcessIdle()
	{
		// Investments use real time since the last frame pass, in fractional seconds, and are not
		// tied to server time.
		float idleDuration = Time.realtimeSinceStartup - lastIdleProcessTime;

		// get all the investments
		List<string> investmentNames = MonoBehaviourSingleton<InvestmentManager>.instance.GetAllInvestmentNames();

		if(investmentNames != null && idleDuration > 0.0f)
		{
			// add points from investments
			foreach(string investmentName in investmentNames)
			{
				// get actual investment bonus stat
				string gameplayStatName = StatUtil.GetInvestmentBonusStatName(investmentName);
				InvestmentBonusStat investmentBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat(gameplayStatName) as InvestmentBonusStat;

				// run idle logic
				if(investmentBonusStat != null)
				{
					investmentBonusStat.ApplyInvestmentBonus(idleDuration, IDLE_INVESTMENT_STAT_SUFFIXES);
				}
			}
		}

		// The frame clock is reset even when no investments exist, so elapsed time is not carried
		// into a later pass.
		lastIdleProcessTime = Time.realtimeSinceStartup;

		// server time must exist
		int curTime = MonoBehaviourSingleton<TimeManager>.instance.serverTime;
		// A server time of zero or less means time is not yet known; staffer income and game_time
		// then wait until it arrives.
		if(curTime > 0)
		{
			// get the duration that the user has been away
			int lastIdleTime = MonoBehaviourSingleton<UserManager>.instance.GetTimer("lastIdle", curTime);
			// Staffers are paid in whole server seconds, so most frames see zero and pay out only
			// when a second boundary passes.
			int duration = curTime - lastIdleTime;

			// run idle logic
			if(duration > 0)
			{
				// add points from staffers
				StafferBonusStat stafferBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat("staffer_bonus") as StafferBonusStat;
				if(stafferBonusStat != null)
				{
					BigInteger pointsDelta = stafferBonusStat.ApplyStafferBonus(duration, IDLE_STAFFER_STAT_SUFFIXES);

					// Listeners hear only the staffer share, not investment income.
					if(onStaffersClickCallbacks != null)
					{
						onStaffersClickCallbacks(pointsDelta);
					}
				}

				// update session time
				MonoBehaviourSingleton<UserManager>.instance.SetTimer("lastIdle", curTime);
				MonoBehaviourSingleton<UserManager>.instance.ModifySavedStat("game_time", duration);
			}
		}
	}

	/// <summary>
	/// Run offline logic.
	/// </summary>
	private void ProcessOffline()
	{
		// server time must exist
		int curTime = MonoBehaviourSingleton<TimeManager>.instance.serverTime;
		if(curTime > 0)
		{
			// get the duration that the user has been away
			int lastIdleTime = MonoBehaviourSingleton<UserManager>.instance.GetTimer("lastIdle", curTime);
			int duration = curTime - lastIdleTime;

			// run offline logic
			if(duration > 0)
			{
				BigInteger offlinePointsDelta = new BigInteger();
				// Offline earnings are capped at MAX_OFFLINE_BONUS_DURATION (604800 s); e.g. ten
				// days away still pays for seven, though duration itself stays uncapped for the
				// dialog and game_time.
				int remainingDuration = Mathf.Min(duration, MAX_OFFLINE_BONUS_DURATION);

				// stackable bonus
				if(!MonoBehaviourSingleton<AdManager>.instance.IsBonusActive(AdType.Stackable))
				{
					int expirationTime = MonoBehaviourSingleton<AdManager>.instance.GetBonusExpirationTime(AdType.Stackable);
					// Only the part of the stackable bonus that ran after the last idle time
					// counts: last idle 1000, expiry 1600 gives a 600 s boosted chunk, clipped to
					// what is left of the cap.
					if(expirationTime > 0 && expirationTime > lastIdleTime)
					{
						int chunkDuration = expirationTime - lastIdleTime;
						chunkDuration = Mathf.Min(chunkDuration, remainingDuration);

						// Ad effects are applied only around this chunk and removed right after,
						// so the boost never leaks into the default chunk or into live play.
						MonoBehaviourSingleton<AdManager>.instance.ApplyEffects(true);
						offlinePointsDelta += ProcessOfflineChunk("Offline - Ads", chunkDuration);
						MonoBehaviourSingleton<AdManager>.instance.RemoveEffects();

						// Time spent in a boosted chunk is taken off the remainder so the same
						// seconds are not paid twice.
						remainingDuration -= chunkDuration;
					}
				}

				// ad hoc bonus
				if(!MonoBehaviourSingleton<AdManager>.instance.IsBonusActive(AdType.AdHoc))
				{
					int expirationTime = MonoBehaviourSingleton<AdManager>.instance.GetBonusExpirationTime(AdType.AdHoc);
					if(expirationTime > 0 && expirationTime > lastIdleTime)
					{
						// The ad hoc chunk is also measured from lastIdleTime, so it can overlap
						// the stackable chunk in time; it is only bounded by what remains of the
						// cap.
						int chunkDuration = expirationTime - lastIdleTime;
						chunkDuration = Mathf.Min(chunkDuration, remainingDuration);

						AdHocBonusConfig adHocBonusConfig = MonoBehaviourSingleton<AdManager>.instance.GetLastAppliedAdHocBonusConfig();
						// A missing config or zero duration skips this chunk entirely and leaves
						// its seconds to the default rate.
						if(adHocBonusConfig != null && adHocBonusConfig.duration > 0)
						{
							MonoBehaviourSingleton<AdManager>.instance.ApplyAdHocBonus(adHocBonusConfig);
							offlinePointsDelta += ProcessOfflineChunk("Offline - Ads", chunkDuration);
							MonoBehaviourSingleton<AdManager>.instance.RemoveAdHocAdBonuses();

							remainingDuration -= chunkDuration;
						}
					}
				}

				// default
				if(remainingDuration > 0)
					offlinePointsDelta += ProcessOfflineChunk("Offline - Default", remainingDuration);

				// show welcome back at the end to calculate total idle points
				if(!offlinePointsDelta.IsZero)
				{
					// Short absences still earn points but show no dialog; the ad offer further
					// needs duration of at least offlineAdBonusMinDuration and an available video.
					if(duration >= offlineDialogCooldown)
					{
						bool canBonus = false;
						
						// show TV ad confirm
						if(duration >= offlineAdBonusMinDuration)
						{
							if(MonoBehaviourSingleton<AdManager>.instance.IsVideoAdAvailable())
							{
								canBonus = true;
								// Integer division truncates toward zero: 12345 points at 10
								// percent gives 1234, not 1234.5.
								offlineAdBonusPoints = offlinePointsDelta * offlineAdBonusPercent / 100;
							}
						}

						if(canBonus)
						{
							Dictionary<string, string> welcomeBackTexts = new Dictionary<string, string>();
							welcomeBackTexts.Add("duration", TimeUtil.FormatTime(duration, 2, true));
							welcomeBackTexts.Add("points", BigIntegerUtil.Abbreviate(offlinePointsDelta, 3, true));
							welcomeBackTexts.Add("percent", BigIntegerUtil.Abbreviate(offlineAdBonusPercent, 3, true));
							welcomeBackTexts.Add("funds", BigIntegerUtil.Abbreviate(offlineAdBonusPoints, 3, true));

							string welcomeBackText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("welcome_back_with_ad_bonus", welcomeBackTexts);

							Dictionary<string, string> buttonTexts = new Dictionary<string, string>();
							buttonTexts.Add("percent", BigIntegerUtil.Abbreviate(offlineAdBonusPercent, 3, true));

							string buttonText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("plus_percent", buttonTexts);

							string adCloseText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("Close");

							ConfirmDialog.Options confirmDialogOptions = new ConfirmDialog.Options
							{
								messageText = welcomeBackText,

								acceptButtonIconSprite = MonoBehaviourSingleton<SpriteManager>.instance.GetSprite("TVicon", string.Empty),
								acceptButtonText = buttonText,
								acceptButtonCallback = () =>
								{
									TriggerOfflineAdBonusFlow();
								},

								// track ad close
								cancelButtonCallback = () =>
								{
									MonoBehaviourSingleton<KongregateManager>.instance.AddAnalyticsEvent("swrve.welcome_dialog_closed", new Dictionary<string, object>());
								},

								// track ad close
								closeButtonCallback = () =>
								{
									MonoBehaviourSingleton<KongregateManager>.instance.AddAnalyticsEvent("swrve.welcome_dialog_closed", new Dictionary<string, object>());
								},

								cancelButtonText = adCloseText,
								forceClose = true
							};
							DialogHelper.DisplayFancyConfirm(confirmDialogOptions, UncleSamState.CTA_Idle);
						}
						else
						{
							Dictionary<string, string> welcomeBackTexts = new Dictionary<string, string>();
							welcomeBackTexts.Add("duration", TimeUtil.FormatTime(duration, 2, true));
							welcomeBackTexts.Add("points", BigIntegerUtil.Abbreviate(offlinePointsDelta, 3, true));

							string welcomeBackText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("welcome_back", welcomeBackTexts);
							DialogHelper.DisplayFancyAlert(UncleSamState.Neutral_Idle, welcomeBackText, () => {
								// track ad close
								MonoBehaviourSingleton<KongregateManager>.instance.AddAnalyticsEvent("swrve.welcome_dialog_closed", new Dictionary<string, object>());
							});
						}
					}
				}
			}

			// update last idle
			MonoBehaviourSingleton<UserManager>.instance.SetTimer("lastIdle", curTime);
			// A negative duration reaches game_time here, since the stat update sits outside the
			// duration check.
			MonoBehaviourSingleton<UserManager>.instance.ModifySavedStat("game_time", duration);
		}
	}

	private BigInteger ProcessOfflineChunk(string chunkId, int chunkDuration)
	{
		BigInteger pointsDelta = new BigInteger();
		// A zero or negative chunk adds nothing and touches no stats.
		if(chunkDuration > 0)
		{
			// get all the investments
			List<string> investmentNames = MonoBehaviourSingleton<InvestmentManager>.instance.GetAllInvestmentNames();

			if(investmentNames != null)
			{
				// add points from investments
				foreach(string investmentName in investmentNames)
				{
					// get actual investment bonus stat
					string gameplayStatName = StatUtil.GetInvestmentBonusStatName(investmentName);
					InvestmentBonusStat investmentBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat(gameplayStatName) as InvestmentBonusStat;

					// run offline logic
					if(investmentBonusStat != null)
					{
						BigInteger investmentPointsDelta = investmentBonusStat.ApplyInvestmentBonus(chunkDuration, IDLE_INVESTMENT_STAT_SUFFIXES);

						// Null deltas from a stat are skipped rather than added.
						if(investmentPointsDelta != null)
							pointsDelta += investmentPointsDelta;
					}
				}
			}

			// add points from staffers
			StafferBonusStat stafferBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat("staffer_bonus") as StafferBonusStat;
			if(stafferBonusStat != null)
			{
				BigInteger stafferPointsDelta = stafferBonusStat.ApplyStafferBonus(chunkDuration, IDLE_STAFFER_STAT_SUFFIXES);

				if(stafferPointsDelta != null)
					pointsDelta += stafferPointsDelta;
			}
		}
		return pointsDelta;
	}

	/// <summary>
	/// Calculates time warp points.
	/// </summary>
	/// <returns>The time warp points.</returns>
	/// <param name="timeWarpDuration">Time warp duration.</param>
	public BigInteger CalculateTimeWarpPoints(int timeWarpDuration)
	{
		BigInteger pointsDelta = new BigInteger();
		if(timeWarpDuration > 0)
		{
			// get all the investments
			List<string> investmentNames = MonoBehaviourSingleton<InvestmentManager>.instance.GetAllInvestmentNames();

			if(investmentNames != null)
			{
				// add points from investments
				foreach(string investmentName in investmentNames)
				{
					// get actual investment bonus stat
					string gameplayStatName = StatUtil.GetInvestmentBonusStatName(investmentName);
					InvestmentBonusStat investmentBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat(gameplayStatName) as InvestmentBonusStat;

					// run offline logic
					if(investmentBonusStat != null)
					{
						// Calculate variants only compute the amount; unlike ProcessTimeWarp,
						// nothing is granted.
						BigInteger investmentPointsDelta = investmentBonusStat.CalculateInvestmentBonus(timeWarpDuration);

						if(investmentPointsDelta != null)
							pointsDelta += investmentPointsDelta;
					}
				}
			}

			// add points from staffers
			StafferBonusStat stafferBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat("staffer_bonus") as StafferBonusStat;
			if(stafferBonusStat != null)
			{
				BigInteger stafferPointsDelta = stafferBonusStat.CalculateStafferBonus(timeWarpDuration);

				if(stafferPointsDelta != null)
					pointsDelta += stafferPointsDelta;
			}
		}
		return pointsDelta;
	}

	/// <summary>
	/// Processes the time warp.
	/// </summary>
	/// <param name="timeWarpDuration">Time warp duration.</param>
	public void ProcessTimeWarp(int timeWarpDuration)
	{
		if(timeWarpDuration > 0)
		{
			BigInteger pointsDelta = new BigInteger();

			// get all the investments
			List<string> investmentNames = MonoBehaviourSingleton<InvestmentManager>.instance.GetAllInvestmentNames();

			if(investmentNames != null)
			{
				// add points from investments
				foreach(string investmentName in investmentNames)
				{
					// get actual investment bonus stat
					string gameplayStatName = StatUtil.GetInvestmentBonusStatName(investmentName);
					InvestmentBonusStat investmentBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat(gameplayStatName) as InvestmentBonusStat;

					// run offline logic
					if(investmentBonusStat != null)
					{
						BigInteger investmentPointsDelta = investmentBonusStat.ApplyInvestmentBonus(timeWarpDuration, IDLE_INVESTMENT_STAT_SUFFIXES);

						if(investmentPointsDelta != null)
							pointsDelta += investmentPointsDelta;
					}
				}
			}

			// add points from staffers
			StafferBonusStat stafferBonusStat = MonoBehaviourSingleton<GameplayStatManager>.instance.GetGameplayStat("staffer_bonus") as StafferBonusStat;
			if(stafferBonusStat != null)
			{
				BigInteger stafferPointsDelta = stafferBonusStat.ApplyStafferBonus(timeWarpDuration, IDLE_STAFFER_STAT_SUFFIXES);

				if(stafferPointsDelta != null)
					pointsDelta += stafferPointsDelta;
			}

			Dictionary<string, string> timeWarpTexts = new Dictionary<string, string>();
			timeWarpTexts.Add("duration", TimeUtil.FormatTime(timeWarpDuration, 2, true));
			timeWarpTexts.Add("points", BigIntegerUtil.Abbreviate(pointsDelta, 3, true));

			string timeWarpText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("time_warp", timeWarpTexts);
			DialogHelper.DisplayFancyAlert(UncleSamState.Neutral_Hatsoff, timeWarpText, null);

			// update session time
			MonoBehaviourSingleton<UserManager>.instance.ModifySavedStat("game_time", timeWarpDuration);
		}
	}

	/// <summary>
	/// Triggers the offline ad bonus flow.
	/// </summary>
	public void TriggerOfflineAdBonusFlow()
	{
		// The bonus is granted only when the video reports success; a failed or skipped ad grants
		// nothing.
		MonoBehaviourSingleton<AdManager>.instance.PlayVideoAd(AdType.Welcome, (success) =>
		{
			// run complete action
			if(success)
			{
				ProcessOfflineAdBonus();
			}
		});
	}

	/// <summary>
	/// Run offline ad bonus logic.
	/// </summary>
	private void ProcessOfflineAdBonus()
	{
		// add points
		if(offlineAdBonusPoints != null && offlineAdBonusPoints > 0)
		{
			MonoBehaviourSingleton<ResourceManager>.instance.ModifyResource("Points", offlineAdBonusPoints);

			Dictionary<string, string> welcomeBackAdBonusAppliedTexts = new Dictionary<string, string>();
			welcomeBackAdBonusAppliedTexts.Add("points", BigIntegerUtil.Abbreviate(offlineAdBonusPoints, 3, true));

			string welcomeBackAdBonusAppliedText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("welcome_back_ad_bonus_applied", welcomeBackAdBonusAppliedTexts);
			DialogHelper.DisplayFancyAlert(UncleSamState.Aggressive_Idle, welcomeBackAdBonusAppliedText, () =>
			{
				// track ad close
				MonoBehaviourSingleton<KongregateManager>.instance.AddAnalyticsEvent("swrve.welcome_dialog_closed", new Dictionary<string, object>());
			});
		}

		// Cleared after every attempt, so a bonus can be claimed at most once per offline pass.
		offlineAdBonusPoints = null;
	}

	/// <summary>
	/// Pause this instance.
	/// </summary>
	public void Pause()
	{
		paused = true;
	}

	/// <summary>
	/// Unpause this instance.
	/// </summary>
	public void Unpause()
	{
		// Setting this before unpausing makes the first frame after resume settle the time spent
		// away through the offline path.
		processOfflineNextUpdate = true;
		paused = false;
	}
}
