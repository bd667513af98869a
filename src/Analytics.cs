/*
 * Wraps Firebase Analytics for the game. Init must run first: it checks Firebase's native
 * dependencies, repairs them if needed, and only then enables collection and sets the user id. The
 * Set methods send player progress, remote-config ad settings, currency and app version as string
 * user properties, using the keys in the static fields. Most Log methods send a pair of events: a
 * predefined Firebase event with a summary parameter, and a custom event whose name embeds the
 * values, so each level or ad setting shows up as its own event name.
 */
using Firebase.Analytics;
using UnityEngine;

// USER PROPERTIES: https://support.google.com/firebase/answer/7030990?hl=en&ref_topic=7029512

public class Analytics
{
    private const int kMaxLogSize = 16382;

    /// <summary>
    /// The string values are the property names Firebase receives; changing one sends later data
    /// under a different name.
    /// </summary>
    private static string USER_PROPERTY_CURRENT_LEVEL = "level_idx";
    private static string USER_PROPERTY_UNLOCKED_LEVEL = "level";
    private static string USER_PROPERTY_DID_BUY = "did_buy";
    private static string USER_PROPERTY_HINTS = "hints";
    private static string USER_PROPERTY_USED_HINTS = "used_hints";
    private static string USER_PROPERTY_RESTARTS = "restarts";
    private static string USER_PROPERTY_UNDOS = "undos";
    private static string USER_PROPERTY_TIME_SPENT_IN_PUZZLES = "time_spent_in_puzzles";
    private static string USER_PROPERTY_CURRENCY_ISO = "currency_iso";
    private static string USER_PROPERTY_APP_VERSION = "app_version";
    private static string USER_PROPERTY_TIME_TO_FIRST_AD_IN_SECS = "time_to_first_ad_in_secs";
    private static string USER_PROPERTY_AD_INTERVAL_IN_SECS = "ad_interval_in_secs";
    private static string USER_PROPERTY_MIN_RESTARTS_PER_AD = "min_restarts_per_ad";

    /// <summary>
    /// Holds the last dependency check result. It starts as unavailable and is rewritten both in
    /// Init and in the repair continuation.
    /// </summary>
    Firebase.DependencyStatus _dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    public Analytics()
    {

    }

    /// <summary>
    /// If dependencies are already available, Firebase is initialized at once. Otherwise
    /// initialization waits for the async repair and happens only if a second check succeeds.
    /// </summary>
    public void Init()
    {
        _dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
        if (_dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // The continuation runs when the repair task ends, whatever its outcome, so the status
            // is checked again instead of trusting the task.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                _dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (_dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    // On this path collection is never enabled and Init makes no further attempt.
                    Debug.LogError(
                        "Could not resolve all Firebase dependencies: " + _dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        // Ties this device's events to one user id based on the device's unique identifier.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
    }

    /// <summary>
    /// Each value is turned into a string with "" +, so an ad interval of 45 is sent as "45".
    /// </summary>
    public void SetAdUserProperties(RemoteConfig remoteConfig)
    {
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_TIME_TO_FIRST_AD_IN_SECS, "" + remoteConfig.GetTimeToFirstAdInSecs());
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_AD_INTERVAL_IN_SECS, "" + remoteConfig.GetAdIntervalInSecs());
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_MIN_RESTARTS_PER_AD, "" + remoteConfig.GetMinRestartsPerAd());
    }

    /// <summary>
    /// Each property keeps only the last value set, so this must be called again after progress
    /// changes. DidBuy is sent as "True" or "False".
    /// </summary>
    public void SetCoreUserProperties(PlayerData playerData)
    {
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_CURRENT_LEVEL, "" + playerData.CurrentLevel);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_UNLOCKED_LEVEL, "" + playerData.UnlockedLevel);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_DID_BUY, "" + playerData.DidBuy);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_HINTS, "" + playerData.Hints);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_USED_HINTS, "" + playerData.UsedHints);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_RESTARTS, "" + playerData.Restarts);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_UNDOS, "" + playerData.Undos);
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_TIME_SPENT_IN_PUZZLES, "" + playerData.Time);
    }

    public void SetCurrencyUserProperty(string isoCurrencyCode)
    {
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_CURRENCY_ISO, isoCurrencyCode);
    }

    public void SetAppVersionProperty(string version)
    {
        FirebaseAnalytics.SetUserProperty(USER_PROPERTY_APP_VERSION, version);
    }

    /// <summary>
    /// Level 12 sends the level-up event and "level_finished_12", both with 12 as the level
    /// parameter.
    /// </summary>
    public void LogLevelFinish(int level)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, FirebaseAnalytics.ParameterLevel, level);
        FirebaseAnalytics.LogEvent("level_finished_" + level, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogLevelRestart(int level)
    {
        // The level number travels as the score of the post-score event; the custom name, such as
        // "level_restart_4", marks it as a restart.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore, FirebaseAnalytics.ParameterScore, level);
        FirebaseAnalytics.LogEvent("level_restart_" + level, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogLevelUndo(int level)
    {
        // Here the level is part of a text value, so level 7 is sent as "undo 7" rather than as a
        // number.
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSelectContent, FirebaseAnalytics.ParameterContentType, "undo " + level);
        FirebaseAnalytics.LogEvent("level_undo_" + level, FirebaseAnalytics.ParameterLevel, level);
    }

    /// <summary>
    /// For level 3 with delay 30 and interval 60, the item name is "3_30_60" and the custom event
    /// is "ad_initial_30_60". The custom name groups by ad settings, and the level goes in as a
    /// parameter.
    /// </summary>
    public void LogInitialAdShow(int level, int initialAdDelay, int adInterval)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventGenerateLead, FirebaseAnalytics.ParameterItemName, level + "_" + initialAdDelay + "_" + adInterval);
        FirebaseAnalytics.LogEvent("ad_initial_" + initialAdDelay + "_" + adInterval, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogAdShow(int level, int initialAdDelay, int adInterval)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, FirebaseAnalytics.ParameterValue, level + "_" + initialAdDelay + "_" + adInterval);
        FirebaseAnalytics.LogEvent("ad_" + initialAdDelay + "_" + adInterval, FirebaseAnalytics.ParameterLevel, level);
    }

    /// <summary>
    /// This and LogAdMiss both use the refund event with the same value format; only the custom
    /// name, "ad_miss_initial_" versus "ad_miss_", tells them apart.
    /// </summary>
    public void LogInitialAdMiss(int level, int initialAdDelay, int adInterval)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPurchaseRefund, FirebaseAnalytics.ParameterValue, level + "_" + initialAdDelay + "_" + adInterval);
        FirebaseAnalytics.LogEvent("ad_miss_initial_" + initialAdDelay + "_" + adInterval, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogAdMiss(int level, int initialAdDelay, int adInterval)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPurchaseRefund, FirebaseAnalytics.ParameterValue, level + "_" + initialAdDelay + "_" + adInterval);
        FirebaseAnalytics.LogEvent("ad_miss_" + initialAdDelay + "_" + adInterval, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogHintPurchase(int level, int hintAmount, decimal price)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventGenerateLead, FirebaseAnalytics.ParameterItemName, level + "_" + hintAmount + "_" + price);
        // Separators are stripped so the price fits in the event name. ToString follows the
        // current culture, so 1.99 reads "1.99" or "1,99", and both become "199". Level 5 with 3
        // hints then gives "hint_purchase_5_3_199", while the item name above keeps the separator.
        FirebaseAnalytics.LogEvent("hint_purchase_" + level + "_" + hintAmount + "_" + price.ToString().Replace(".", "").Replace(",", ""), FirebaseAnalytics.ParameterLevel, level);
    }

    /// <summary>
    /// Sends three events: the earn event with value "level_amount", a fixed "hint_reward", and one
    /// per level and amount, such as "hint_reward_2_1".
    /// </summary>
    public void LogHintReward(int level, int hintAmount)
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, FirebaseAnalytics.ParameterValue, level + "_" + hintAmount);
        FirebaseAnalytics.LogEvent("hint_reward", FirebaseAnalytics.ParameterLevel, level);
        FirebaseAnalytics.LogEvent("hint_reward_" + level + "_" + hintAmount, FirebaseAnalytics.ParameterLevel, level);
    }

    /// <summary>
    /// This and the methods below pair a fixed-name event with a copy suffixed by the level, such
    /// as "hint_reward_skip_8".
    /// </summary>
    public void LogHintRewardSkipped(int level)
    {
        FirebaseAnalytics.LogEvent("hint_reward_skip", FirebaseAnalytics.ParameterLevel, level);
        FirebaseAnalytics.LogEvent("hint_reward_skip_" + level, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogHintRewardMiss(int level)
    {
        FirebaseAnalytics.LogEvent("hint_reward_miss", FirebaseAnalytics.ParameterLevel, level);
        FirebaseAnalytics.LogEvent("hint_reward_miss_" + level, FirebaseAnalytics.ParameterLevel, level);
    }

    public void LogNextLevelClick(int currentLevel)
    {
        FirebaseAnalytics.LogEvent("next_level_click", FirebaseAnalytics.ParameterLevel, currentLevel);
        FirebaseAnalytics.LogEvent("next_level_click_" + currentLevel, FirebaseAnalytics.ParameterLevel, currentLevel);
    }

    public void LogPrevLevelClick(int currentLevel)
    {
        FirebaseAnalytics.LogEvent("prev_level_click", FirebaseAnalytics.ParameterLevel, currentLevel);
        FirebaseAnalytics.LogEvent("prev_level_click_" + currentLevel, FirebaseAnalytics.ParameterLevel, currentLevel);
    }

    public void LogHintShown(int currentLevel)
    {
        FirebaseAnalytics.LogEvent("hint_shown", FirebaseAnalytics.ParameterLevel, currentLevel);
        FirebaseAnalytics.LogEvent("hint_shown_" + currentLevel, FirebaseAnalytics.ParameterLevel, currentLevel);
    }

    public void LogHintBuyPanelOpen(int currentLevel)
    {
        FirebaseAnalytics.LogEvent("hint_buy_panel_open", FirebaseAnalytics.ParameterLevel, currentLevel);
        FirebaseAnalytics.LogEvent("hint_buy_panel_open_" + currentLevel, FirebaseAnalytics.ParameterLevel, currentLevel);
    }

    public void LogStoreClick()
    {
        // This is the only event sent with no parameter and no per-level copy.
        FirebaseAnalytics.LogEvent("store_click");
    }

    public void LogGoToMenuClick(int currentLevel)
    {
        FirebaseAnalytics.LogEvent("go_to_menu", FirebaseAnalytics.ParameterLevel, currentLevel);
        FirebaseAnalytics.LogEvent("go_to_menu_" + currentLevel, FirebaseAnalytics.ParameterLevel, currentLevel);
    }
}
