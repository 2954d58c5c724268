using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using SimpleJSON;

namespace Alvedex
{
  /// <summary>
  /// Drives rewarded video and offerwall ads through Supersonic. It turns completed videos into
  /// timed stackable effects or ad hoc bonuses, and queues offerwall credits so they are granted
  /// from Update on the main thread.
  /// </summary>
  public class AdManager : MonoBehaviourSingleton<AdManager>
  {
    public delegate void RewardVideoViewComplete(bool success);

    public const string BONUS_PERIOD_START_TIME_KEY = "BonusPeriodStartTime"; // userdata key to save start times of the reward period
    public const string LAST_VIEWED_REWARD_AD_KEY = "LastViewedRewardAd"; // userdata key to save last view ad view timestamp
    public const string STACKABLE_ADS_PERIOD_COUNT_KEY = "StackableAdsPeriodCount"; // userdata key to save count of the reward period
    public const string AD_HOC_BONUS_START_TIME_KEY = "AdHocBonusStartTime"; // userdata key to save start times of the ad hoc bonus
    public static event System.Action<AdType> OnRewardVideoFailedToShow;

    private RewardVideoViewComplete m_callback = null;

    private bool m_rewardVideoSuccessful = false;

    private bool m_awardBonusActive = false;
    private bool m_adHocBonusActive = false;

    private AdHocBonusConfig m_activeAdHocBonusConfig = null;
    // If m_activeAdHocBonusConfig.effects == null, it means reward logic. Rewards are applied instantly in that case (No video perk)
    // This variable contains instantly applied config. Used for Ad Hoc bonus analytics report
    private AdHocBonusConfig m_instantAppliedConfig = null;

    // reference to last played ad type
    private AdType m_type = AdType.None;

    private Queue<Dictionary<string, object>> m_offerCreditQueue = new Queue<Dictionary<string, object>>();

    // Credits polled before the player opens the offerwall this session are granted through it.
    private ShopItemConfig m_offerWallShopConfig = new ShopItemConfig() { purchaseType = ShopItemPurchaseType.OfferWall };

    public bool initialized { get; private set; }

    public string activeSuperLobbyName { get; private set; }

    public List<BaseEffect> appliedEffects { get; private set; }

    public List<BaseEffect> appliedAdHocEffects { get; private set; }

    private bool m_adsAvailable; // true if ads are cached and available to play for user
    private bool m_offerwallAvailable; // true once the offerwall has been initialized

    // offerwall polling variables
    private int m_lastOfferwallPoll = 0; // last time user was polled if they have ad credits
    private bool m_offerwallDisabled = false; // flag to track if we can call the get credits API
    private bool m_offerInProgress = false; // flag to track offerwall in progress
    private int m_failedAlertsDisplayed = 0; // number of offerwall failure alerts shown

    /// <summary>
    /// Load all the server codes and optional vars that will be used
    /// </summary>
    public IEnumerator PreInitialize()
    {
      // Called first so the ads config is loaded before any cooldown or limit is read.
      GetConfig();

      yield return null;

      // init reward flag
      m_rewardVideoSuccessful = false;

      // start and init the supersonic sdk
      Supersonic.Agent.start();

      // The same device id is passed as the user id for both rewarded video and offerwall. Credits
      // are therefore tied to the device.
      string uniqueUserId = SystemInfo.deviceUniqueIdentifier;

      JSONNode supersonicConfig = MonoBehaviourSingleton<EnvironmentManager>.instance.GetConfigValue("supersonic");
      // Expects the "supersonic" config to have an entry per runtime platform name, each with an
      // "appKey". A missing platform entry leaves appKey unusable.
      string appKey = (string)supersonicConfig[Application.platform.ToString()]["appKey"];

      // enables you to handle all callbacks that were implemented in Native ads unit 
      //(callback method will be invoked on a background thread). true by default
      SupersonicConfig.Instance.setClientSideCallbacks(true);
      // init Supersonic RewardedVideos
      Supersonic.Agent.initRewardedVideo(appKey, uniqueUserId);
      // init Supersonic OfferWall
      Supersonic.Agent.initOfferwall(appKey, uniqueUserId);

      // Set as soon as init is requested, not when the init succeeds. An init failure is handled
      // through m_offerwallDisabled instead.
      m_offerwallAvailable = true;

      yield return null;
    }


    public IEnumerator Initialize()
    {
      if (!this.initialized)
      {
        // init the active super lobby name
        this.activeSuperLobbyName = null;

        // restart the stackable ad period if necessary
        if (IsBonusActive(AdType.Stackable))
        {
          // Restores effects after a restart. ApplyEffects(false) only applies effects while
          // IsBonusActive still holds, based on the persisted start time and count.
          ApplyEffects(false);

          m_awardBonusActive = true;
        }
        else if (MonoBehaviourSingleton<UserManager>.instance.GetCounter(STACKABLE_ADS_PERIOD_COUNT_KEY) != 0)
        {
          // The period has expired, so Update's expiry clears the stale count on the first ready
          // frame, after the offline pass has paid the boosted part of the time away. Otherwise
          // the next first ad would not stamp a new start time and would inherit the old count.
          m_awardBonusActive = true;
        }

        // restart the ad hoc ad bonus if necessary
        if (IsBonusActive(AdType.AdHoc))
        {
          // The ad hoc bonus is rebuilt from the name saved in PlayerPrefs. A bonus whose name is
          // no longer in the config is not restored.
          m_activeAdHocBonusConfig = GetLastAppliedAdHocBonusConfig();
          if (m_activeAdHocBonusConfig != null && m_activeAdHocBonusConfig.duration > 0)
          {
            // ApplyAdHocBonus clears m_activeAdHocBonusConfig once it is done, so the config is
            // consumed here.
            ApplyAdHocBonus();

            m_adHocBonusActive = true;
          }
        }

        this.initialized = true;

        yield return null;
      }
      else
      {
        Debug.LogWarning(this.GetType().Name + " is already initialized.");
      }
    }


    /// <summary>
    /// Removes stackable and ad hoc effects and re-runs Initialize, which applies the active ones again.
    /// </summary>
    public IEnumerator Reset()
    {
      this.initialized = false;

      if (this.appliedEffects != null)
      {
        foreach (BaseEffect effect in this.appliedEffects)
        {
          if (effect != null)
          {
            MonoBehaviourSingleton<EffectManager>.instance.RemoveEffect(effect);
          }
        }
        this.appliedEffects.Clear();
      }
      RemoveAdHocAdBonuses();
      // Initialize only proceeds because initialized was cleared above. Otherwise it would log a
      // warning and do nothing.
      yield return StartCoroutine(Initialize());
    }


    void Update()
    {
      if (this.initialized && GameManager.IsReady())
      {
        // remove the bonus if needed
        if (m_awardBonusActive && !IsBonusActive(AdType.Stackable))
        {
          m_awardBonusActive = false;

          RemoveEffects();

          // The count is reset so the next watched ad starts a fresh period and stamps a new start
          // time.
          MonoBehaviourSingleton<UserManager>.instance.SetCounter(STACKABLE_ADS_PERIOD_COUNT_KEY, 0);

          MonoBehaviourSingleton<SessionManager>.instance.SaveUserImmediately();
        }

        // remove the adhoc bonus if needed
        if (m_adHocBonusActive && !IsBonusActive(AdType.AdHoc))
        {
          m_adHocBonusActive = false;

          RemoveAdHocAdBonuses();

          MonoBehaviourSingleton<UserManager>.instance.SetTimer(AD_HOC_BONUS_START_TIME_KEY, 0);

          // Clears the saved bonus name, so GetLastAppliedAdHocBonusConfig returns null and the
          // bonus is not restored on the next start.
          PlayerPrefs.SetString(LocalStorageConstants.AD_HOC_ADS_LAST_BONUS_KEY, null);
          PlayerPrefs.Save();

          MonoBehaviourSingleton<SessionManager>.instance.SaveUserImmediately();
        }

        // poll the offerwall for credits every x secconds
        if (!m_offerwallDisabled && !m_offerInProgress && TimeHelper.GetTimeElapsedSinceEvent(m_lastOfferwallPoll) > GetConfig().offerWallPollingInterval)
        {
          PollOfferwallForCredits();
        }

        // parse and process the credits that came back from the offerwall
        if (!m_offerwallDisabled && !m_offerInProgress && m_offerCreditQueue.Count > 0)
        {
          ProcessOfferwallCredit(m_offerCreditQueue.Dequeue());
        }
      }
    }


    #region Supersonic AdProvider
    /// <summary>
    /// Handlers are wired and unwired with the component's enabled state. A disabled manager misses
    /// SDK callbacks, including ad closed and credit events.
    /// </summary>
    void OnEnable()
    {
      //Rewarded Video Events
      SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
      SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
      SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
      SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
      SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
      SupersonicEvents.onRewardedVideoShowFailEvent += RewardedVideoShowFailEvent;
      SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
      SupersonicEvents.onVideoStartEvent += VideoStartEvent;
      SupersonicEvents.onVideoEndEvent += VideoEndEvent;

      //OfferWall Events
      SupersonicEvents.onOfferwallInitSuccessEvent += OfferwallInitSuccessEvent;
      SupersonicEvents.onOfferwallInitFailEvent += OfferwallInitFailEvent;
      SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
      SupersonicEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
      SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
      SupersonicEvents.onOfferwallShowFailEvent += OfferwallShowFailEvent;
      SupersonicEvents.onGetOfferwallCreditsFailEvent += GetOfferwallCreditsFailEvent;
    }

    void OnDisable()
    {
      //Rewarded Video Events
      SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
      SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
      SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
      SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
      SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
      SupersonicEvents.onRewardedVideoShowFailEvent -= RewardedVideoShowFailEvent;
      SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
      SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
      SupersonicEvents.onVideoEndEvent -= VideoEndEvent;

      //OfferWall Events
      SupersonicEvents.onOfferwallInitSuccessEvent -= OfferwallInitSuccessEvent;
      SupersonicEvents.onOfferwallInitFailEvent -= OfferwallInitFailEvent;
      SupersonicEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
      SupersonicEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
      SupersonicEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
      SupersonicEvents.onOfferwallShowFailEvent -= OfferwallShowFailEvent;
      SupersonicEvents.onGetOfferwallCreditsFailEvent -= GetOfferwallCreditsFailEvent;
    }

    void RewardedVideoInitSuccessEvent()
    {

    }

    void RewardedVideoInitFailEvent(SupersonicError error)
    {
      Debug.LogError(error.getDescription());
    }

    void RewardedVideoAdOpenedEvent()
    {
      MonoBehaviourSingleton<LogManager>.instance.AddBreadcrumb("AdManager:RewardedVideoAdOpenedEvent:" + this.m_type.ToString());
      CaptureAdStartEvent();
    }

    void RewardedVideoAdClosedEvent()
    {
      MonoBehaviourSingleton<LogManager>.instance.AddBreadcrumb("AdManager:RewardedVideoAdClosedEvent:" + this.m_type.ToString());

      // Sound is restored whether or not the video earned its reward.
      UnMuteSounds();

      // handle call back of rewardVideoSuccessful
      if (m_callback != null && m_rewardVideoSuccessful)
      {
        // applied effects
        switch (m_type)
        {
          case AdType.Stackable:
            // Effects are removed before being re-applied so stacking another ad does not
            // duplicate effect instances. Only the period timing grows. They are forced, since the
            // period that this ad opens is only saved afterwards, by CaptureAdSuccessEvent.
            RemoveEffects();
            ApplyEffects(true);

            m_awardBonusActive = true;
            break;

          case AdType.AdHoc:
            // clean up and apply logic for ddhoc video ads
            RemoveAdHocAdBonuses();
            ApplyAdHocBonus();

            m_adHocBonusActive = true;
            break;
        }

        // This persists the ad timers and count, so it must follow the effect application that it
        // reports on.
        CaptureAdSuccessEvent();

        // run callback
        this.m_callback(true);
      }
      else if (m_callback != null && !m_rewardVideoSuccessful)
      {
        this.m_callback(false);
      }

      // reset flag and callback
      m_rewardVideoSuccessful = false;
      // Cleared on every close so one callback is never fired twice.
      m_callback = null;
    }

    void VideoAvailabilityChangedEvent(bool available)
    {

    }

    void VideoStartEvent()
    {

    }

    void VideoEndEvent()
    {
      UnMuteSounds();
    }

    /// <summary>
    /// Only records that a reward is due. The grant itself happens on the close event.
    /// </summary>
    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
      MonoBehaviourSingleton<LogManager>.instance.AddBreadcrumb("AdManager:RewardedVideoAdRewardedEvent:" + this.m_type.ToString());
      m_rewardVideoSuccessful = true;
    }

    void RewardedVideoShowFailEvent(SupersonicError error)
    {
      if (error != null)
      {
        MonoBehaviourSingleton<LogManager>.instance.SendLog("SuperSonicOfferWall", System.Environment.StackTrace, LogType.Error, new Dictionary<string, string>() {
          { "Event", "OfferwallInitFailEvent" },
          { "ErrorMessage", error.ToString() }
        });
      }

      if (OnRewardVideoFailedToShow != null)
      {
        OnRewardVideoFailedToShow(m_type);
      }

      // The type is reset so a later close or analytics event does not attribute itself to the
      // failed ad.
      m_type = AdType.None;
    }

    void OfferwallInitSuccessEvent()
    {
      m_offerInProgress = false;
    }

    void OfferwallInitFailEvent(SupersonicError error)
    {
      // log out the info for if we ever need it
      if (error != null)
      {
        MonoBehaviourSingleton<LogManager>.instance.SendLog("SuperSonicOfferWall", System.Environment.StackTrace, LogType.Error, new Dictionary<string, string>() {
          { "Event", "OfferwallInitFailEvent" },
          { "ErrorMessage", error.ToString() }
        });
      }

      // Permanently stops credit polling and queue processing for this session.
      m_offerwallDisabled = true;
    }

    void OfferwallOpenedEvent()
    {
      AnalyticsHelper.TrackEvent("ad_start", new Dictionary<string, object>
      {
        { "ad_type", "offerwall" },
        { "is_optional", true },
        { "context_of_offer", "ShopDialog" }
      });

      // Suspends polling and credit processing while the offerwall is shown. OfferwallClosedEvent
      // and OfferwallShowFailEvent clear it.
      m_offerInProgress = true;
    }

    void OfferwallShowFailEvent(SupersonicError error)
    {
      // Caps how many failure alerts are shown per session at maxFailedAlerts, since the counter
      // is never reset.
      if (m_failedAlertsDisplayed < GetConfig().maxFailedAlerts)
      {
        string alertText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("AlertMessage_OfferWallUnavailable");
        DialogHelper.DisplayFancyAlert(UncleSamState.Neutral_Idle, alertText);

        m_failedAlertsDisplayed++;
      }

      // log out the info for if we ever need it
      if (error != null)
      {
        MonoBehaviourSingleton<LogManager>.instance.SendLog("SuperSonicOfferWall", System.Environment.StackTrace, LogType.Error, new Dictionary<string, string>() {
          { "Event", "OfferwallShowFailEvent" },
          { "ErrorMessage", error.ToString() }
        });
      }

      m_offerInProgress = false;
    }

    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
      // we received ad credits store them in the queue for later processing (Grant them to the player like an item)
      m_offerCreditQueue.Enqueue(dict);
    }

    void GetOfferwallCreditsFailEvent(SupersonicError error)
    {
      // show a message to the player that we hit an error
      string alertText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("AlertMessage_OfferWallCreditFailed");
      DialogHelper.DisplayFancyAlert(UncleSamState.Neutral_Idle, alertText);

      // log out the info for if we ever need it
      if (error != null)
      {
        MonoBehaviourSingleton<LogManager>.instance.SendLog("SuperSonicOfferWall", System.Environment.StackTrace, LogType.Error, new Dictionary<string, string>() {
          { "Event", "GetOfferwallCreditsFailEvent" },
          { "ErrorMessage", error.ToString() }
        });
      }
    }

    void OfferwallClosedEvent()
    {
      // if the player backed right out inform them that it could take a little more time to get the credits
      if (m_offerInProgress && m_offerCreditQueue.Count == 0)
      {
        string alertText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("AlertMessage_OfferWallCreditDelay");
        DialogHelper.DisplayFancyAlert(UncleSamState.Neutral_Idle, alertText);
      }

      m_offerInProgress = false;
    }
    #endregion

    public AdsConfig GetConfig()
    {
      return MonoBehaviourSingleton<ConfigManager>.instance.GetConfig<AdsConfig>("config", "ads");
    }

    public AdHocBonusConfig GetAdHocBonusConfigWithName(string bonusName)
    {
      AdsConfig config = GetConfig();
      AdHocBonusConfig bonusConfig = null;
      // Returns the first config whose name matches, or null if none does. Config entries must
      // have non-null names.
      foreach (AdHocBonusConfig candidateConfig in config.adHocAdBonuses)
      {
        if (candidateConfig.name.Equals(bonusName))
        {
          bonusConfig = candidateConfig;
          break;
        }
      }
      return bonusConfig;
    }
    public int GetLastSeenRewardVideoAd()
    {
      return MonoBehaviourSingleton<UserManager>.instance.GetTimer(AdManager.LAST_VIEWED_REWARD_AD_KEY, 0);
    }
    public int GetLastBonusPeriodStartTime()
    {
      return MonoBehaviourSingleton<UserManager>.instance.GetTimer(AdManager.BONUS_PERIOD_START_TIME_KEY, 0);
    }
    public int GetLastAdHocBonusPeriodStartTime()
    {
      return MonoBehaviourSingleton<UserManager>.instance.GetTimer(AdManager.AD_HOC_BONUS_START_TIME_KEY, 0);
    }
    public int GetStackedAdsCount()
    {
      return MonoBehaviourSingleton<UserManager>.instance.GetCounter(AdManager.STACKABLE_ADS_PERIOD_COUNT_KEY);
    }
    public AdHocBonusConfig GetLastAppliedAdHocBonusConfig()
    {
      AdHocBonusConfig lastAdHocBonusConfig = null;
      // The null default means "no saved bonus". Update clears the key by writing null.
      string lastBonusName = PlayerPrefs.GetString(LocalStorageConstants.AD_HOC_ADS_LAST_BONUS_KEY, null);
      if (lastBonusName != null)
      {
        // Get cached Ad Hoc bonus config
        lastAdHocBonusConfig = GetAdHocBonusConfigWithName(lastBonusName);
      }
      return lastAdHocBonusConfig;
    }

    public int GetRewardVideoCooldown()
    {
      int cooldown = 0;
      AdsConfig config = GetConfig();
      if (config != null)
      {
        cooldown = config.rewardVideoCooldown;
      }
      return cooldown;
    }

    public List<string> GetActiveEffectNames()
    {
      List<string> effectsToApply = null;
      AdsConfig config = GetConfig();
      if (config != null)
      {
        if (IsBonusActive(AdType.Stackable))
        {
          // Null when the stackable bonus is inactive, so callers must handle a null list.
          effectsToApply = config.effectsToApply;
        }
      }
      return effectsToApply;
    }

    public EffectConfig GetEffectConfig(string effectName)
    {
      EffectConfig effectConfig = null;
      AdsConfig config = GetConfig();
      if (config != null)
      {
        foreach (EffectConfig candidateEffectConfig in config.effects)
        {
          // Effects are matched on effectType, so effect names in effectsToApply must equal an
          // effectType in config.effects.
          if (candidateEffectConfig.effectType.Equals(effectName))
          {
            effectConfig = candidateEffectConfig;
            break;
          }
        }
      }
      return effectConfig;
    }

    public bool IsBonusActive(AdType type)
    {
      // calculate if we are still in the current bonus xp boost window
      bool active = false;
      int startTime = 0;
      switch (type)
      {
        case AdType.Stackable:
          startTime = GetLastBonusPeriodStartTime();
          if (startTime > 0)
          {
            // The stackable window length is one cooldown per watched ad. For example, a
            // 300-second cooldown and a count of 3 keep the bonus active for 900 seconds from the
            // first ad's start time. A zero count or zero cooldown means inactive.
            int maxStackingTime = GetRewardVideoCooldown() * GetStackedAdsCount();
            if (maxStackingTime > 0)
            {
              int periodElapsedTime = TimeHelper.GetTimeElapsedSinceEvent(startTime);
              if (periodElapsedTime < maxStackingTime)
              {
                active = true;
              }
            }
          }
          break;

        case AdType.AdHoc:
          AdHocBonusConfig lastAdHocConfig = GetLastAppliedAdHocBonusConfig();
          if (lastAdHocConfig != null && lastAdHocConfig.duration > 0)
          {
            // This holds seconds remaining, not a start time. The bonus counts as active while
            // AD_HOC start + config duration is still in the future.
            startTime = GetBonusTimeRemaining(AdType.AdHoc);
            if (startTime > 0)
            {
              active = true;

              // The super lobby name is read lazily here, so IsBonusActive has a side effect.
              // Callers that poll it, such as Update, also keep activeSuperLobbyName in step with
              // expiry.
              if (this.activeSuperLobbyName == null && lastAdHocConfig.name.Equals("AdHocSuperLobby"))
              {
                this.activeSuperLobbyName = PlayerPrefs.GetString("AdSuperLobbyBonusEffectLobby", null);
              }
            }
            else if (this.activeSuperLobbyName != null)
            {
              this.activeSuperLobbyName = null;
            }
          }
          break;
      }
      return active;
    }

    // returns time remaining in seconds until a bonus is about to be lost
    public int GetBonusTimeRemaining(AdType type)
    {
      int timeRemaining = 0;
      int expirationDate = 0;
      switch (type)
      {
        case AdType.Stackable:
          expirationDate = GetBonusExpirationTime(AdType.Stackable);
          if (expirationDate > 0)
          {
            timeRemaining = TimeHelper.GetTimeRemainingUntilEvent(expirationDate);
          }
          break;

        case AdType.AdHoc:
          expirationDate = GetBonusExpirationTime(AdType.AdHoc);
          if (expirationDate > 0)
          {
            timeRemaining = TimeHelper.GetTimeRemainingUntilEvent(expirationDate);
          }
          break;
      }
      return timeRemaining;
    }

    public int GetBonusExpirationTime(AdType type)
    {
      int expirationDate = 0;
      int startTime = 0;
      switch (type)
      {
        case AdType.Stackable:
          startTime = GetLastBonusPeriodStartTime();
          if (startTime > 0)
          {
            // Matches the window used by IsBonusActive. With start = 1000, count = 2 and cooldown
            // = 300, the bonus expires at 1600.
            expirationDate = startTime + GetStackedAdsCount() * GetRewardVideoCooldown();
          }
          break;

        case AdType.AdHoc:
          startTime = MonoBehaviourSingleton<UserManager>.instance.GetTimer(AdManager.AD_HOC_BONUS_START_TIME_KEY, 0);
          AdHocBonusConfig lastAdHocConfig = GetLastAppliedAdHocBonusConfig();
          if (startTime > 0 && lastAdHocConfig != null && lastAdHocConfig.duration > 0)
          {
            expirationDate = startTime + lastAdHocConfig.duration;
          }
          break;
      }
      return expirationDate;
    }

    public int GetAdBonusPeriodEndTime()
    {
      // This is an absolute time: period start plus the maximum number of stackable ads times the
      // cooldown.
      return GetLastBonusPeriodStartTime() + GetConfig().maxStackableAds * GetRewardVideoCooldown();
    }

    public void RemoveEffects()
    {
      if (this.appliedEffects != null)
      {
        foreach (BaseEffect effect in this.appliedEffects)
        {
          MonoBehaviourSingleton<EffectManager>.instance.RemoveEffect(effect);
        }

        this.appliedEffects.Clear();
      }
    }

    /// <summary>
    /// forceApply ignores whether the bonus is active and uses the configured list. Without it,
    /// nothing is applied once the period has ended.
    /// </summary>
    public void ApplyEffects(bool forceApply = false)
    {
      if (this.appliedEffects == null)
      {
        this.appliedEffects = new List<BaseEffect>();
      }

      List<string> effectNames = null;
      if (forceApply)
      {
        // force the application of effects, for an ad just watched or for testing
        AdsConfig config = GetConfig();
        if (config != null)
        {
          effectNames = config.effectsToApply;
        }
      }
      else
      {
        effectNames = GetActiveEffectNames();
      }

      if (effectNames != null && effectNames.Count > 0)
      {
        foreach (string effectName in effectNames)
        {
          // Each name must resolve to an effect config, since a null result is dereferenced on the
          // next line.
          EffectConfig effectConfig = GetEffectConfig(effectName);

          // apply the effects here
          BaseEffect effect = MonoBehaviourSingleton<EffectManager>.instance.ApplyEffect(effectConfig.effectType, effectConfig.effectOptions, effectConfig.effectType, 0);
          if (effect != null)
          {
            this.appliedEffects.Add(effect);
          }
        }
      }
    }

    public void RefreshEffects()
    {
      RemoveEffects();
      ApplyEffects();
    }

    #region Ad Hoc Ads
    public bool CanDisplayAdHocAds()
    {
      bool canDisplay = false;

      AdsConfig config = GetConfig();

      if (MonoBehaviourSingleton<CandidateManager>.instance.GetCandidateLevel() >= config.adHocMinimumLevel)
      {
        canDisplay = true;
      }

      return canDisplay;
    }

    public void PresentAdHocAd()
    {
      AdsConfig config = GetConfig();

      // Get reference to out current Ad Hoc bonus
      int option = UnityEngine.Random.Range(0, config.adHocAdBonuses.Count - 1);

      // the SuperLobby should be offered 10% of the time. fixes the problem with default option selection
      option = UnityEngine.Random.Range(0, 100) >= 90 ? (config.adHocAdBonuses.Count - 1) : option;

      // If we have forced ad hoc ad config, use it
      m_activeAdHocBonusConfig = (m_activeAdHocBonusConfig != null ? m_activeAdHocBonusConfig : config.adHocAdBonuses[option]);

      // Ad Hoc ad impression reporting
      AnalyticsHelper.TrackNavActionEvent(this.GetType().ToString(), "AdHoc Offer", m_activeAdHocBonusConfig.name, AnalyticsHelper.NAV_ACTION_IMPRESSION);

      FancyConfirmDialog dialog = MonoBehaviourSingleton<DialogManager>.instance.StackDialog<FancyConfirmDialog>(true);
      if (dialog)
      {
        string messageText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("AdHocAds_" + m_activeAdHocBonusConfig.name + "_present", null);

        UncleSamState state = UncleSamState.Aggressive_Idle;

        // Captured now because m_activeAdHocBonusConfig is cleared after the bonus is applied,
        // before the video callback runs.
        AdHocBonusConfig bonusToApply = m_activeAdHocBonusConfig;

        ConfirmDialog.Options options = new ConfirmDialog.Options()
        {
          messageText = messageText,
          acceptButtonCallback = () =>
          {
            PlayVideoAd(AdType.AdHoc, (success) =>
            {
              if (success)
              {
                PresentConfirmation(bonusToApply);
              }
            });
          },
          cancelButtonCallback = () =>
          {
            TrackAdHocAdImpression(false, bonusToApply);
          },
          closeButtonCallback = ()=>{
            TrackAdHocAdImpression(false, bonusToApply);
          },
          forceClose = true
        };

        dialog.Populate(options, state);
      }
    }

    public void PresentConfirmation(AdHocBonusConfig config)
    {
      // The super stack bonus shows no confirmation dialog, but it is still tracked as accepted
      // below.
      if (!config.name.Equals("AdHocSuperStack"))
      {
        Dictionary<string, string> parameters = null;
        if (config.name.Equals("AdHocSuperLobby"))
        {
          // Get Super Lobby bonus type
          string lobbyType = PlayerPrefs.GetString("AdSuperLobbyBonusEffectLobby", string.Empty);
          // Get Super Lobby bonus name
          string lobbyName = MonoBehaviourSingleton<LocalizationManager>.instance.GetText(lobbyType + "_name");
          parameters = new Dictionary<string, string>{
            {"lobbyName", lobbyName}
          };
        }
        else if (config.name.Equals("AdHocGoldBars"))
        {
          // Get bars amount from configs
          string barsAmount = "0";
          if (config.rewards != null && config.rewards.Count > 0)
          {
            RewardConfig rewardConfig = config.rewards[0];
            if (rewardConfig.parameters != null)
            {
              object resourceAmount = null;
              if (rewardConfig.parameters.TryGetValue("resourceAmount", out resourceAmount))
              {
                barsAmount = resourceAmount.ToString();
              }
            }
          }
          parameters = new Dictionary<string, string>{
            {"goldBarAmount", barsAmount }
          };
        }
        string messageText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("AdHocAds_" + config.name + "_confirm", parameters);

        UncleSamState state = UncleSamState.Aggressive_Idle;

        DialogHelper.DisplayFancyAlert(state, messageText, () => { });
      }
      TrackAdHocAdImpression(true, config);
    }

    public void TrackAdHocAdImpression(bool offerAccepted, AdHocBonusConfig config)
    {
      if (offerAccepted)
      {
        // Ad Hoc ad accept reporting
        AnalyticsHelper.TrackNavActionEvent(this.GetType().ToString(), "AdHoc Offer", config.name, AnalyticsHelper.NAV_ACTION_CLICKED);
      }
      else
      {
        // Ad Hoc ad refuse reporting
        AnalyticsHelper.TrackNavActionEvent(this.GetType().ToString(), "AdHoc Offer", config.name, AnalyticsHelper.NAV_ACTION_DISMISSED);
        // A refused offer drops the pending config, so the next presentation picks afresh.
        m_activeAdHocBonusConfig = null;
      }
    }

    public void RemoveAdHocAdBonuses()
    {
      if (this.appliedAdHocEffects != null)
      {
        foreach (BaseEffect effect in this.appliedAdHocEffects)
        {
          MonoBehaviourSingleton<EffectManager>.instance.RemoveEffect(effect);
        }

        this.appliedAdHocEffects.Clear();
      }
    }

    public void ApplyAdHocBonus(AdHocBonusConfig forceConfig = null)
    {
      // force the bonus if its for testing
      if (forceConfig != null)
      {
        m_activeAdHocBonusConfig = forceConfig;
      }
      if (m_activeAdHocBonusConfig != null)
      {
        // Check on effect case
        if (m_activeAdHocBonusConfig.effects != null && m_activeAdHocBonusConfig.rewards == null)
        {
          if (this.appliedAdHocEffects == null)
          {
            this.appliedAdHocEffects = new List<BaseEffect>();
          }

          foreach (EffectConfig effectConfig in m_activeAdHocBonusConfig.effects)
          {
            // Apply the effects
            BaseEffect effect = MonoBehaviourSingleton<EffectManager>.instance.ApplyEffect(effectConfig.effectType, effectConfig.effectOptions, effectConfig.effectType, 0);
            if (effect != null)
            {
              this.appliedAdHocEffects.Add(effect);
            }
          }

          // check if we need to save the bonus or get if from the config
          if (forceConfig == null)
          {
            // Store the name of the bonus in order to check on duration left
            PlayerPrefs.SetString(LocalStorageConstants.AD_HOC_ADS_LAST_BONUS_KEY, m_activeAdHocBonusConfig.name);
            PlayerPrefs.Save();
          }
        }
        else if (m_activeAdHocBonusConfig.rewards != null && m_activeAdHocBonusConfig.effects == null)
        {
          // Apply instantly received rewards
          RewardHelper.ApplyRewards(m_activeAdHocBonusConfig.rewards);
          // Kept so that CaptureAdSuccessEvent can report and track the instant reward, which has
          // no saved bonus name.
          m_instantAppliedConfig = m_activeAdHocBonusConfig;
        }
      }

      // Fully clean up after logic was applied
      m_activeAdHocBonusConfig = null;
      if (forceConfig == null && this.appliedAdHocEffects != null && this.appliedAdHocEffects.Count > 0)
      {
        m_adHocBonusActive = true;
      }
    }
    #endregion


    #region External method calls

    // Ad Manager methods to play the rewarded video ad and offerwall based on the type passed in
    public void DisplayOfferWall(ShopItemConfig config)
    {
      // Only offerwall-type shop items are kept as the target for crediting. Without one, credits
      // that arrive are granted through the last one kept, or through the default one.
      if (config != null && config.purchaseType == ShopItemPurchaseType.OfferWall)
      {
        m_offerWallShopConfig = config;
      }

      Supersonic.Agent.showOfferwall();
    }

    /// <summary>
    /// Displays advertisment
    /// </summary>
    public void PlayVideoAd(AdType type, RewardVideoViewComplete callback = null)
    {
      m_type = type;

      // The callback is stored after the show call. A callback of null keeps any earlier callback
      // still in place.
      Supersonic.Agent.showRewardedVideo();

      // set callback that happens if the player follows thru with the video
      if (callback != null)
      {
        this.m_callback = callback;
      }
    }

    public bool CanPlayVideoAd()
    {
      // Both conditions are required: an ad must be cached, and the stackable limit for the period
      // must not be used up.
      return IsVideoAdAvailable() && NumRemainingStackableAds() > 0;
    }

    public bool IsVideoAdAvailable()
    {
      m_adsAvailable = Supersonic.Agent.isRewardedVideoAvailable();

      return m_adsAvailable;
    }

    public bool IsOfferWallAvailable()
    {
      return m_offerwallAvailable;
    }

    public void RemoveAdBonus()
    {
      RemoveEffects();
    }
    #endregion

    #region Kongregate Event Handler
    /// <summary>
    /// handler for the kongregate events
    /// </summary>
    /// <param name="eventName"></param>
    public void KongregateAdsEventHandler(string eventName)
    {
      Debug.Log("KongregateAdsEventHandler::" + eventName);
      if (eventName.Equals("adsAvailable"))
      {
        m_adsAvailable = true;
      }
      else if (eventName.Equals("adsUnavailable"))
      {
        m_adsAvailable = false;
      }
      else if (eventName.Equals("adOpened"))
      {
        CaptureAdStartEvent();
      }
      else if (eventName.Equals("adCompleted"))
      {
        // if we recieve an ad completed use javascript to re-focus the window as the game does not take back focus
        Application.ExternalEval("window.focus();");

        // applied effects
        switch (m_type)
        {
          case AdType.Stackable:
            RemoveEffects();
            ApplyEffects(true);

            m_awardBonusActive = true;
            break;

          case AdType.AdHoc:
            // clean up and apply logic for ddhoc video ads
            RemoveAdHocAdBonuses();
            ApplyAdHocBonus();

            m_adHocBonusActive = true;
            break;
        }

        CaptureAdSuccessEvent();
        if (m_callback != null)
        {
          m_callback(true);
          m_callback = null;
        }
      }
      else if (eventName.Equals("adAbandoned"))
      {
        UnMuteSounds();
        if (m_callback != null)
        {
          m_callback(false);
          m_callback = null;
        }

        m_type = AdType.None;
      }
    }
    #endregion

    public int NumRemainingStackableAds()
    {
      int remainingAds = GetConfig().maxStackableAds;
      if (IsBonusActive(AdType.Stackable))
      {
        // serverTime minus the start time is compared against GetAdBonusPeriodEndTime, which is
        // itself an absolute time (start + maxStackableAds * cooldown). With, say, start = 1000,
        // cooldown = 300 and max = 5, the end time is 2500, so elapsed time would have to reach
        // 2500 seconds for completeOut to become true.
        bool completeOut = (MonoBehaviourSingleton<TimeManager>.instance.serverTime - GetLastBonusPeriodStartTime()) >= GetAdBonusPeriodEndTime();
        if (!completeOut)
        {
          // Clamps at zero so a stored count above maxStackableAds, such as one left over after
          // the config is lowered, reports no remaining ads instead of a negative number.
          remainingAds = ((GetConfig().maxStackableAds - GetStackedAdsCount()) >= 0) ? (GetConfig().maxStackableAds - GetStackedAdsCount()) : 0;
        }
      }
      return remainingAds;
    }

    #region Private Methods
    private void MuteSounds()
    {
      MonoBehaviourSingleton<AudioManager>.instance.MuteBGM(true);
      MonoBehaviourSingleton<AudioManager>.instance.MuteSFX(true);
    }

    /// <summary>
    /// Parse values and return a nice string we can use for tracking ads
    /// </summary>
    /// <returns></returns>
    private string GetTrackingContext()
    {
      string context = string.Empty;
      switch (m_type)
      {
        case AdType.Stackable:
          int stackedAds = GetStackedAdsCount();
          if (stackedAds == 0)
          {
            context = "Ad Bonus Button";
          }
          else
          {
            context = "Stacked Ads";
          }
          // The stack count is appended to the context, so "Stacked Ads 2" means two ads were
          // already counted when the event fired.
          context += " " + stackedAds;
          break;

        case AdType.AdHoc:
          context = "Ad Hoc";
          break;

        case AdType.Welcome:
          context = "Welcome Ad";
          break;

        case AdType.Election:
          context = "Election Ad";
          break;
      }

      return context;
    }

    private void CaptureAdStartEvent(AdHocBonusConfig bonusConfig = null)
    {
      AnalyticsHelper.TrackEvent("ad_start", new Dictionary<string, object>
      {
        { "ad_type", "incentivized" },
        { "is_optional", true },
        { "context_of_offer", GetTrackingContext() }
      });

      MuteSounds();
    }

    private void CaptureAdSuccessEvent()
    {
      UnMuteSounds();
      string rewardString = null;
      switch (m_type)
      {
        case AdType.Stackable:
          // Save the time of the last ad view
          MonoBehaviourSingleton<UserManager>.instance.SetTimer(AdManager.LAST_VIEWED_REWARD_AD_KEY, MonoBehaviourSingleton<TimeManager>.instance.serverTime);

          // Save the number of ads viewed
          int stackedAds = GetStackedAdsCount();
          if (stackedAds == 0)
          {
            // The period start is only stamped on the first ad of a period. Later ads just raise
            // the count, which extends the expiry by one cooldown each without moving the start.
            MonoBehaviourSingleton<UserManager>.instance.SetTimer(AdManager.BONUS_PERIOD_START_TIME_KEY, MonoBehaviourSingleton<TimeManager>.instance.serverTime);
          }
          // The pre-increment matters. The stored count must include the ad just watched so that
          // the expiry and the tracking context reflect it.
          MonoBehaviourSingleton<UserManager>.instance.SetCounter(AdManager.STACKABLE_ADS_PERIOD_COUNT_KEY, ++stackedAds);

          // This runs after the count and start time are saved, so GetActiveEffectNames sees the
          // bonus as active and returns the configured names instead of null.
          rewardString = JsonConvert.SerializeObject(GetActiveEffectNames());

          break;
        case AdType.AdHoc:
          MonoBehaviourSingleton<UserManager>.instance.SetTimer(AdManager.AD_HOC_BONUS_START_TIME_KEY, MonoBehaviourSingleton<TimeManager>.instance.serverTime);
          // For effect bonuses, ApplyAdHocBonus saved the bonus name to PlayerPrefs before this
          // runs, so that branch is taken. Instant-reward bonuses save no name and fall through to
          // m_instantAppliedConfig. A name left in PlayerPrefs from an earlier effect bonus would
          // take precedence here, though.
          AdHocBonusConfig lastConfig = GetLastAppliedAdHocBonusConfig();
          if (lastConfig != null)
          {
            rewardString = lastConfig.name;
          }
          else if (m_instantAppliedConfig != null)
          {
            rewardString = m_instantAppliedConfig.name;
            TrackAdEconomyTransaction(m_instantAppliedConfig);
            m_instantAppliedConfig = null;
          }
          break;
      }

      MonoBehaviourSingleton<SessionManager>.instance.SaveUserImmediately();
      AnalyticsHelper.TrackEvent("ad_end", new Dictionary<string, object>
      {
        {"ad_type", "incentivized"},
        {"reward", rewardString},
        {"context_of_offer",GetTrackingContext()}
      });
      // Resetting the type here is what stops a later stray event from re-applying this ad's
      // rewards.
      m_type = AdType.None;
    }

    private void TrackAdEconomyTransaction(AdHocBonusConfig economyConfig)
    {
      if (economyConfig != null && economyConfig.name.Equals("AdHocGoldBars"))
      {
        EconomyAnalyticsEvent eventData = new EconomyAnalyticsEvent()
        {
          type = economyConfig.name,
          summary = RewardHelper.SummarizeRewards(economyConfig.rewards),
          context = "Ad Hoc Ad"
        };

        AnalyticsHelper.TrackEvent(eventData);
      }
    }

    private void UnMuteSounds()
    {
      MonoBehaviourSingleton<AudioManager>.instance.MuteBGM(MonoBehaviourSingleton<UserGameSettingsManager>.instance.muteBGM);
      MonoBehaviourSingleton<AudioManager>.instance.MuteSFX(MonoBehaviourSingleton<UserGameSettingsManager>.instance.muteSFX);
    }
    #endregion

    #region OfferWall Polling
    private void PollOfferwallForCredits()
    {
      m_lastOfferwallPoll = MonoBehaviourSingleton<TimeManager>.instance.serverTime;

      // poll supersonic for credits
      Supersonic.Agent.getOfferwallCredits();
    }

    private void ProcessOfferwallCredit(Dictionary<string, object> dict)
    {
      int credits = 0;

      if (dict != null && dict.ContainsKey("credits"))
      {
        // The credit amount is parsed from its string form. A non-numeric value throws here.
        credits = System.Convert.ToInt32(dict["credits"].ToString());
      }

      if (m_offerWallShopConfig != null && credits > 0)
      {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("premiumCount", dict["credits"].ToString());
        string alertText = MonoBehaviourSingleton<LocalizationManager>.instance.GetText("AlertMessage_OfferWallCreditComplete", parameters);

        // The grant runs only when the player dismisses the alert. The shop config is changed in
        // that callback, so its price and rewards are overwritten on every credit.
        DialogHelper.DisplayFancyAlert(UncleSamState.Neutral_Idle, alertText, () =>
        {
          // override the shop config reward for offer wall purchases
          m_offerWallShopConfig.resourceType = "Premium";
          m_offerWallShopConfig.resourceCost = 0;

          RewardConfig rewardConfig = new RewardConfig();
          rewardConfig.type = RewardType.Resource;
          rewardConfig.parameters = new Dictionary<string, object>(){
          {"resourceType", "Premium"},
          {"resourceAmount", dict["credits"]}
          };

          List<RewardConfig> rewards = new List<RewardConfig>();
          rewards.Add(rewardConfig);
          m_offerWallShopConfig.rewards = rewards;

          EconomyAnalyticsEvent economyEvent = new EconomyAnalyticsEvent()
          {
            type = "ShopItem",
            summary = RewardHelper.SummarizeRewards(m_offerWallShopConfig.rewards),
            context = "ShopDialog_OfferWall"
          };

          AnalyticsHelper.TrackEvent("ad_end", new Dictionary<string, object>
          {
            { "ad_type", "offerwall" },
            { "reward", JsonConvert.SerializeObject(m_offerWallShopConfig.rewards) },
            { "context_of_offer","ShopDialog" }
          });

          // grant a bunch of premium (credits)
          RewardHelper.ApplyRewards(m_offerWallShopConfig.rewards);

          MonoBehaviourSingleton<SessionManager>.instance.SaveUserImmediately();

          AnalyticsHelper.TrackEvent(economyEvent);
        });
      }
    }
    #endregion
  }
}
