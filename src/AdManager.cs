/*
 * Shows Unity Ads videos: rewarded videos that grant hints when watched to the end, and periodic
 * videos gated by level, purchase state and a real-time interval. SetGameManager must run before
 * either show method, because both read the game manager, analytics and remote config references
 * it stores. For rewarded ads, ShowRewardedAd saves the requested hint count and HandleShowResult
 * applies it once the ad reports its result. The nested PeriodicAdTimer holds the time of the last
 * periodic ad, which ShowPeriodicAdIdNeeded checks and resets.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdManager : MonoBehaviour 
{
    private GameManager _gameManager;
    private Purchaser _purchaser;
    private ColorManager _colorManager;
    private RemoteConfig _remoteConfig;
    private Analytics _analytics;
    private PeriodicAdTimer _periodicAdTimer;

    #region UI

    public GameObject darkBackGround;
    public GameObject newAdsPanel;
    public Text priceInformation;
    public Animator newAdsPanelAnimator;

    #endregion

    private int _hintAmount;

    #region Strings

    private string _idAndroid = "YOUR_ANDROID_GAME_ID";
    private string _idIOS = "YOUR_IOS_GAME_ID";

    #endregion

    /// <summary>
    /// Looks the component up by the scene object name on every call, so an object named
    /// "AdManager" carrying this component must exist.
    /// </summary>
    public static AdManager Get()
    {
        return GameObject.Find("AdManager").GetComponent<AdManager>();
    }

    // Use this for initialization
    public void Start()
    {
        InitializePlatform();
    }

    public void SetGameManager(GameManager gameManager)
    {
        _gameManager = gameManager;
        _colorManager = gameManager.colorManager;
        _purchaser = gameManager.purchaser;
        _remoteConfig = gameManager._remoteConfig;
        _analytics = gameManager.analytics;
        // The timer's checkpoint is taken now, so the first periodic ad waits one full interval
        // measured from this call.
        _periodicAdTimer = new PeriodicAdTimer(gameManager._remoteConfig);
    }


    private void InitializePlatform()
    {
        Advertisement.Initialize(_idAndroid, true);
    }

    public void ShowRewardedAd(int nHints)
    {
        StopAllCoroutines();
        string adName = "rewardedVideo";

        // When no ad is ready it returns before storing the hint count or registering a callback,
        // so nothing is awarded or logged.
        if (!Advertisement.IsReady(adName)) return;

        // Stored here because the result callback only receives a ShowResult; a second call before
        // that callback overwrites the amount.
        _hintAmount = nHints;

        var adOptions = new ShowOptions
        {
            resultCallback = HandleShowResult
        };

        Advertisement.Show(adName, adOptions);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                _gameManager.ShowHintMessage(_hintAmount);
                // The hint count is raised before UpdateHintText and SaveState so the label and
                // the saved data both show the new total.
                _gameManager.playerData.Hints += _hintAmount;
                _analytics.LogHintReward(_gameManager.playerData.CurrentLevel, _hintAmount);
                _gameManager.UpdateHintText();
                _gameManager.SaveState();
                break;
            case ShowResult.Skipped:
                _analytics.LogHintRewardSkipped(_gameManager.playerData.CurrentLevel);
                break;
            case ShowResult.Failed:
                _analytics.LogHintRewardMiss(_gameManager.playerData.CurrentLevel);
                break;
        }
    }

    public bool ShowPeriodicAdIdNeeded()
    {
        string adName = "video";
        
        // Example: at level 5, with DidBuy not 1 and a 60 s interval, an ad is offered once more
        // than 60 s have passed; at level 4 or below no ad is ever offered.
        if (_gameManager.playerData.CurrentLevel > 4 && _gameManager.playerData.DidBuy != 1 && _periodicAdTimer.CanShowAd())
        {
            if (Advertisement.IsReady(adName))
            {
                var adOptions = new ShowOptions
                {
                    resultCallback = HandlePeriodicAdShowResult
                };
                Advertisement.Show(adName, adOptions);
                // The timer resets as soon as Show is called, whatever the result, so the next ad
                // waits another full interval.
                _periodicAdTimer.ResetTimer();

                _analytics.LogAdShow(_gameManager.playerData.CurrentLevel, _remoteConfig.GetTimeToFirstAdInSecs(), _remoteConfig.GetAdIntervalInSecs());

                return true;
            }
            else
            {
                // The timer is not reset on a miss, so the next call can try again straight away.
                _analytics.LogAdMiss(_gameManager.playerData.CurrentLevel,
                    _remoteConfig.GetTimeToFirstAdInSecs(), _remoteConfig.GetAdIntervalInSecs());
            }
        }

        return false;
    }

    private void HandlePeriodicAdShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                
                break;
            case ShowResult.Skipped:
               
                break;
            case ShowResult.Failed:
                
                break;
        }

       
    }

    /// <summary>
    /// The interval is read from remote config on every check. Example: a checkpoint at 10 s with a
    /// 90 s interval gives false at 100 s, because elapsed equals the interval and the test is
    /// strictly greater, but true at 100.5 s.
    /// </summary>
    public class PeriodicAdTimer
    {
        private float _lastTimeCheckPoint;
        private RemoteConfig _remoteConfig;

        public PeriodicAdTimer(RemoteConfig remoteConfig)
        {
            _remoteConfig = remoteConfig;
            _lastTimeCheckPoint = Time.realtimeSinceStartup;
        }

        public bool CanShowAd()
        {
            return Time.realtimeSinceStartup - _lastTimeCheckPoint > _remoteConfig.GetAdIntervalInSecs();
        }

        public void ResetTimer()
        {
            _lastTimeCheckPoint = Time.realtimeSinceStartup;
        }
    }
}
