/*
 * Wraps Firebase Remote Config for ad timing, hint amounts and level pack JSON. The static
 * constructor registers local defaults once, before the first instance or member use, so every
 * getter has a value even before any fetch completes. Each instance starts a fetch, and when it
 * finishes the fetched values are activated and the Analytics object is handed this config so it
 * can set ad user properties. Each getter reads one key and casts the stored long to int.
 */
using Firebase.RemoteConfig;
using System.Collections.Generic;

public class RemoteConfig
{
    private static string TIME_TO_FIRST_AD_SECS = "time_to_first_ad_secs";
    private static string AD_INTERVAL_SECS = "ad_interval_secs";
    private static string MIN_RESTARTS_PER_AD = "min_restarts_per_ad";
    private static string INITIAL_HINT_AMOUNT = "inital_hint_amount";
    private static string NUMBER_OF_PACKS = "number_of_packs";
    /// <summary>
    /// Prefix joined with a pack number to form keys, e.g. pack 3 reads pack_json_3; only numbers 0
    /// to 9 have defaults.
    /// </summary>
    private static string PACK_JSON_ = "pack_json_";
    
    private static string PACK_0_JSON = PACK_JSON_ + "0";
    private static string PACK_1_JSON = PACK_JSON_ + "1";
    private static string PACK_2_JSON = PACK_JSON_ + "2";
    private static string PACK_3_JSON = PACK_JSON_ + "3";
    private static string PACK_4_JSON = PACK_JSON_ + "4";
    private static string PACK_5_JSON = PACK_JSON_ + "5";
    private static string PACK_6_JSON = PACK_JSON_ + "6";
    private static string PACK_7_JSON = PACK_JSON_ + "7";
    private static string PACK_8_JSON = PACK_JSON_ + "8";
    private static string PACK_9_JSON = PACK_JSON_ + "9";

	private static string NUMBER_OF_HINTS_AD = "number_of_hints_ad";
	/// <summary>
	/// Prefix for per-option hint amounts: option 1 reads hint_amount_price_1, whose default is 50.
	/// </summary>
	private static string HINT_AMOUNT_PRICE_ = "hint_amount_price_";
	
	private static string HINT_AMOUNT_PRICE_0 = HINT_AMOUNT_PRICE_ + "0";
	private static string HINT_AMOUNT_PRICE_1 = HINT_AMOUNT_PRICE_ + "1";
	private static string HINT_AMOUNT_PRICE_2 = HINT_AMOUNT_PRICE_ + "2";
	private static string HINT_IAP_OPTIONS = "hint_iap_otions";
	private Analytics _analytics;

    static RemoteConfig()
    {
        Dictionary<string, System.Object> defaults =
                new Dictionary<string, System.Object>();

        // 24 * 3600 = 86400 seconds, one day, used for both the first-ad delay and the interval
        // between ads.
        defaults.Add(TIME_TO_FIRST_AD_SECS, 24 * 3600);
        defaults.Add(AD_INTERVAL_SECS, 24 * 3600);
        defaults.Add(MIN_RESTARTS_PER_AD, 10);

        defaults.Add(NUMBER_OF_PACKS, 10);
		
		defaults.Add(NUMBER_OF_HINTS_AD, 5);
		defaults.Add(INITIAL_HINT_AMOUNT, 5);
		defaults.Add(HINT_AMOUNT_PRICE_0, 20);
		defaults.Add(HINT_AMOUNT_PRICE_1, 50);
		defaults.Add(HINT_AMOUNT_PRICE_2, 100);
		defaults.Add(HINT_IAP_OPTIONS, 3);
        defaults.Add(PACK_0_JSON, Packs.PACK_0_JSON);
        defaults.Add(PACK_1_JSON, Packs.PACK_1_JSON);
        defaults.Add(PACK_2_JSON, Packs.PACK_2_JSON);
        defaults.Add(PACK_3_JSON, Packs.PACK_3_JSON);
        defaults.Add(PACK_4_JSON, Packs.PACK_4_JSON);
        defaults.Add(PACK_5_JSON, Packs.PACK_5_JSON);
        defaults.Add(PACK_6_JSON, Packs.PACK_6_JSON);
        defaults.Add(PACK_7_JSON, Packs.PACK_7_JSON);
        defaults.Add(PACK_8_JSON, Packs.PACK_8_JSON);
        defaults.Add(PACK_9_JSON, Packs.PACK_9_JSON);

        FirebaseRemoteConfig.SetDefaults(defaults);
    }

	public RemoteConfig(Analytics analytics)
    {
		_analytics = analytics;
        // ContinueWith runs the callback once the fetch task ends, whether it succeeded or not, so
        // ActivateFetched and the analytics update are called in either case.
        FirebaseRemoteConfig.FetchAsync().ContinueWith((task) =>
        {
            FirebaseRemoteConfig.ActivateFetched();
            _analytics.SetAdUserProperties(this);
        });
    }

    public int GetTimeToFirstAdInSecs() {
        return (int)FirebaseRemoteConfig.GetValue(TIME_TO_FIRST_AD_SECS).LongValue;
    }

    public int GetAdIntervalInSecs() {
        return (int)FirebaseRemoteConfig.GetValue(AD_INTERVAL_SECS).LongValue;
    }

    public int GetMinRestartsPerAd() {
        return (int)FirebaseRemoteConfig.GetValue(MIN_RESTARTS_PER_AD).LongValue;
    }

    /// <summary>
    /// The key is built from packId at call time rather than taken from the PACK_n_JSON fields.
    /// </summary>
    public string GetPackJson(int packId) {
		return FirebaseRemoteConfig.GetValue(PACK_JSON_ + packId).StringValue;
    }

    public int GetNumberOfPacks() {
        return (int)FirebaseRemoteConfig.GetValue(NUMBER_OF_PACKS).LongValue;
    }

	public int GetInitialHintAmount() {
		return (int)FirebaseRemoteConfig.GetValue(INITIAL_HINT_AMOUNT).LongValue;
	}
	
	public int GetNumberOfHintsAd() {
		return (int)FirebaseRemoteConfig.GetValue(NUMBER_OF_HINTS_AD).LongValue;
	}

	public int GetNumberOfHintPacks() {
		return (int)FirebaseRemoteConfig.GetValue(HINT_IAP_OPTIONS).LongValue;
	}

	/// <summary>
	/// hintPack is a 0-based option index; StorePacks loops it from 0 to GetNumberOfHintPacks() -
	/// 1.
	/// </summary>
	public int GetHintAmountPack(int hintPack) {
		return (int)FirebaseRemoteConfig.GetValue(HINT_AMOUNT_PRICE_ + hintPack).LongValue;
	}
}
