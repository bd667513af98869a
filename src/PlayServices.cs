using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Signs in to the game service and keeps the player's progress in its cloud save.
/// </summary>
public class PlayServices
{
    private GameManager _gameManager;

    public PlayServices(GameManager gameManager)
    {
        _gameManager = gameManager;
    }

    /// <summary>
    /// Once signed in, the cloud save is loaded and handed to the game manager, which ignores it if
    /// it is behind the device's progress.
    /// </summary>
    public void Login()
    {
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Signed in as " + Social.localUser.userName);
                GPG_CloudSaveSystem.Instance.LoadFromCloud((string savedGameJson) =>
                {
                    _gameManager.RestoreSavedGame(SavedGame.FromJson(savedGameJson));
                });
            }
            else
            {
                Debug.Log("Sign-in failed.");
            }
        });
    }

    /// <summary>
    /// Writes PlayerPrefs to disk and, when signed in, sends the same values to the cloud save.
    /// </summary>
    public void SaveState(PlayerData playerData)
    {
        PlayerPrefs.Save();

        // GPG_CloudSaveSystem checks this too; checking here skips building the save for nothing.
        if (Social.localUser.authenticated)
        {
            SavedGame savedGame = new SavedGame(playerData.UnlockedLevel, playerData.DidBuy, playerData.Hints,
                playerData.UsedHints, playerData.Restarts, playerData.Undos, playerData.Time);
            GPG_CloudSaveSystem.Instance.SaveToCloud(SavedGame.ToJson(savedGame));
        }
    }
}
