using UnityEngine;

/// <summary>
/// The player's progress and counters. Every property reads and writes PlayerPrefs at once, so the
/// values last from one start to the next once PlayerPrefs are saved.
/// </summary>
public class PlayerData
{
    private const string CURRENT_LEVEL = "CurrentLevel";
    private const string UNLOCKED_LEVEL = "UnlockedLevel";
    private const string HINTS = "Hints";
    private const string USED_HINTS = "UsedHints";
    private const string RESTARTS = "Restarts";
    private const string UNDOS = "Undos";
    private const string DID_BUY = "DidBuy";
    private const string TIME = "Time";
    private const string SOUND = "Sound";

    private LevelPackLoader _levelPackLoader;
    private RemoteConfig _remoteConfig;

    public PlayerData(LevelPackLoader levelPackLoader, RemoteConfig remoteConfig)
    {
        _levelPackLoader = levelPackLoader;
        _remoteConfig = remoteConfig;
    }

    /// <summary>
    /// Zero-based index into the level list of the level being played or shown.
    /// </summary>
    public int CurrentLevel
    {
        get { return PlayerPrefs.GetInt(CURRENT_LEVEL, 0); }
        set { PlayerPrefs.SetInt(CURRENT_LEVEL, value); }
    }

    /// <summary>
    /// Zero-based index of the highest playable level.
    /// </summary>
    public int UnlockedLevel
    {
        get { return PlayerPrefs.GetInt(UNLOCKED_LEVEL, 0); }
        set { PlayerPrefs.SetInt(UNLOCKED_LEVEL, value); }
    }

    /// <summary>
    /// Until hints are first changed, the remote initial amount is read on every access, so a
    /// fetched value shows even if it arrives after this object is made.
    /// </summary>
    public int Hints
    {
        get { return PlayerPrefs.GetInt(HINTS, _remoteConfig.GetInitialHintAmount()); }
        set { PlayerPrefs.SetInt(HINTS, value); }
    }

    public int UsedHints
    {
        get { return PlayerPrefs.GetInt(USED_HINTS, 0); }
        set { PlayerPrefs.SetInt(USED_HINTS, value); }
    }

    public int Restarts
    {
        get { return PlayerPrefs.GetInt(RESTARTS, 0); }
        set { PlayerPrefs.SetInt(RESTARTS, value); }
    }

    public int Undos
    {
        get { return PlayerPrefs.GetInt(UNDOS, 0); }
        set { PlayerPrefs.SetInt(UNDOS, value); }
    }

    /// <summary>
    /// 1 once the player has bought hints; periodic ads are shown only while it is not 1.
    /// </summary>
    public int DidBuy
    {
        get { return PlayerPrefs.GetInt(DID_BUY, 0); }
        set { PlayerPrefs.SetInt(DID_BUY, value); }
    }

    /// <summary>
    /// Seconds spent in puzzles.
    /// </summary>
    public float Time
    {
        get { return PlayerPrefs.GetFloat(TIME, 0f); }
        set { PlayerPrefs.SetFloat(TIME, value); }
    }

    /// <summary>
    /// 1 when sound is on, 0 when muted; on until the player first mutes it.
    /// </summary>
    public int Sound
    {
        get { return PlayerPrefs.GetInt(SOUND, 1); }
        set { PlayerPrefs.SetInt(SOUND, value); }
    }

    /// <summary>
    /// Index of the last level, so levelNames[MaxLevel] is the last name.
    /// </summary>
    public int MaxLevel
    {
        get { return _levelPackLoader.CountLevels() - 1; }
    }

    public bool IsLastLevel()
    {
        return CurrentLevel >= MaxLevel;
    }

    /// <summary>
    /// Takes every value of the saved game and tells whether any of them differed from the local
    /// ones. CurrentLevel is not in the saved game and is left as it is.
    /// </summary>
    public bool UpdateFromSavedGame(SavedGame savedGame)
    {
        bool changed = UnlockedLevel != savedGame.UnlockedLevel
            || DidBuy != savedGame.DidBuy
            || Hints != savedGame.Hints
            || UsedHints != savedGame.UsedHints
            || Restarts != savedGame.Restarts
            || Undos != savedGame.Undos
            || Time != savedGame.Time;

        UnlockedLevel = savedGame.UnlockedLevel;
        DidBuy = savedGame.DidBuy;
        Hints = savedGame.Hints;
        UsedHints = savedGame.UsedHints;
        Restarts = savedGame.Restarts;
        Undos = savedGame.Undos;
        Time = savedGame.Time;

        return changed;
    }
}
