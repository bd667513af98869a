/*
 * Stores one progress string in a Google Play Games saved game and reads it back. LoadFromCloud
 * and SaveToCloud both open the same named save, and SavedGameOpened branches on the saving flag.
 * A write encodes the pending string as UTF-8 and commits it; a read fetches the bytes, decodes
 * them and hands the text to the stored load callback. The pending string and the load callback
 * are instance fields shared between a request and its asynchronous completion. Both requests cast
 * Social.Active to PlayGamesPlatform, so that platform must be the active one or the cast throws.
 */
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Lazily created singleton; each open request tells SavedGameOpened whether it reads or writes.
/// </summary>
public class GPG_CloudSaveSystem
{

    private static GPG_CloudSaveSystem _instance;

    static string _saveName = "zhed_progress_save";

    /// <summary>
    /// Replaced by each LoadFromCloud call, so only the latest caller is notified when a read
    /// completes.
    /// </summary>
    System.Action<string> _loadFromCloudCallback;
    /// <summary>
    /// Read in ToBytes when the open finishes, not when SaveToCloud is called, so a newer
    /// SaveToCloud before that point decides what is written.
    /// </summary>
    string _saveGameString = string.Empty;

    public static GPG_CloudSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GPG_CloudSaveSystem();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Reads sign-in state from whichever social platform is active.
    /// </summary>
    private bool Authenticated
    {
        get
        {
            return Social.Active.localUser.authenticated;
        }
    }

    private void ProcessCloudData(byte[] cloudData)
    {
        if (cloudData == null)
        {
            Debug.Log("No data saved to the cloud yet...");
            return;
        }

        Debug.Log("Decoding cloud data from bytes.");
        string progress = FromBytes(cloudData);

        Debug.Log("Merging with existing game progress.");
        MergeWith(progress);

        if (_loadFromCloudCallback != null)
        {
            _loadFromCloudCallback(progress);
        }
    }

    public void LoadFromCloud(System.Action<string> callback)
    {
        Debug.Log("Loading game progress from the cloud.");

        _loadFromCloudCallback = callback;

        // The open callback is told to read, even if a save is opened before it is called.
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                _saveName,
        DataSource.ReadCacheOrNetwork,
        ConflictResolutionStrategy.UseLongestPlaytime,
        (SavedGameRequestStatus status, ISavedGameMetadata game) => SavedGameOpened(status, game, false));
    }

    public void SaveToCloud(string savedGame)
    {
        // Unlike loading, saving checks sign-in first and only logs when the user is not signed
        // in.
        if (Authenticated)
        {
            _saveGameString = savedGame;
            Debug.Log("Saving progress to the cloud... filename: " + _saveName);

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                _saveName,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            (SavedGameRequestStatus status, ISavedGameMetadata game) => SavedGameOpened(status, game, true));
        }
        else
        {
            Debug.Log("Not authenticated!");
        }
    }

    void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game, bool saving)
    {
        // Open failures are only logged, so a failed load never reaches _loadFromCloudCallback.
        if (status == SavedGameRequestStatus.Success)
        {
            if (saving)
            {
                byte[] savedData = ToBytes();

                // An empty builder commits the data without changing any metadata fields.
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else
        {
            Debug.LogWarning("Error opening game: " + status);
        }
    }

    void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);
            ProcessCloudData(data);
        }
        else
        {
            Debug.LogWarning("Error reading game: " + status);
        }
    }

    void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Game " + game.Description + " written");
        }
        else
        {
            Debug.LogWarning("Error saving game: " + status);
        }
    }

    void MergeWith(string other)
    {

    }

    byte[] ToBytes()
    {
        Debug.Log("TOBYTES: " +  _saveGameString);
        return Encoding.UTF8.GetBytes(_saveGameString);
    }

    string FromBytes(byte[] bytes)
    {
        // Decoding must use the same UTF-8 encoding as ToBytes so a round trip returns the same
        // string.
        string progress = Encoding.UTF8.GetString(bytes);
        Debug.Log("FROMBYTES: " + progress);
        return progress;
    }

    public void showUI()
    {
        // Passes a no-op callback, so the picker's result is not used here.
        ShowSaveSystemUI(Social.localUser,
        (SelectUIStatus status, ISavedGameMetadata game) => { });
    }
    private void ShowSaveSystemUI(ILocalUser user, System.Action<SelectUIStatus, ISavedGameMetadata> callback)
    {
        // Shows at most three saves and lets the player create or delete slots.
        uint maxNumToDisplay = 3;
        bool allowCreateNew = true;
        bool allowDelete = true;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (savedGameClient != null)
        {
            savedGameClient.ShowSelectSavedGameUI(user.userName + "'s saves",
                maxNumToDisplay,
                allowCreateNew,
                allowDelete,
                (SelectUIStatus status, ISavedGameMetadata saveGame) =>
                {
                    // Manage save UI result: an error opens the UI again, closing it ends it
                    if (status != SelectUIStatus.SavedGameSelected && status != SelectUIStatus.UserClosedUI)
                    {
                        ShowSaveSystemUI(user, callback);
                        return;
                    }

                    if (callback != null)
                    {
                        callback(status, saveGame);
                    }
                });
        }
        else
        {
            Debug.LogError("Save Game client is null...");
        }
    }
}
