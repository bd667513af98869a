// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi, GooglePlayGames.BasicApi.SavedGame): sign-in always succeeds at once; saved games are files in Application.persistentDataPath/savedgames, one per saved game's name; callbacks are called at once.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly LocalUser _localUser;
        private readonly SavedGameClient _savedGame;

        private PlayGamesPlatform()
        {
            _localUser = new LocalUser("Play Games");
            _savedGame = new SavedGameClient(_localUser);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public ISavedGameClient SavedGame
        {
            get { return _savedGame; }
        }

        /// <summary>
        /// Makes Play Games the platform behind Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// For the host and tests: signs out and puts Social.Active back to a new local platform.
        /// The saved-game files stay.
        /// </summary>
        public static void Reset()
        {
            _instance = null;
            Social.Active = null;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
        BadInputError
    }

    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }

        string Description { get; }
    }

    /// <summary>
    /// The changes to a saved game's metadata at commit; only an empty one is made here.
    /// </summary>
    public class SavedGameMetadataUpdate
    {
        private SavedGameMetadataUpdate()
        {
        }

        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        public SavedGameMetadata(string filename, bool isOpen)
        {
            Filename = filename;
            IsOpen = isOpen;
        }

        public string Filename { get; private set; }

        /// <summary>
        /// This stub always returns an empty string, unlike the plug-in, which gives the
        /// description stored with the saved game.
        /// </summary>
        public string Description
        {
            get { return ""; }
        }

        public bool IsOpen { get; set; }
    }

    /// <summary>
    /// Opening a saved game that was never written gives it with no data (ReadBinaryData calls
    /// back with null); reading and committing need a saved game that is open; a commit closes it.
    /// The picker selects the newest saved game; with none it reports that the player closed it,
    /// and a picker asked for again while that answer is being given (the game's own retry) stays
    /// open without answering.
    /// </summary>
    internal class SavedGameClient : ISavedGameClient
    {
        private readonly ILocalUser _user;
        private bool _pickerAnswering;

        public SavedGameClient(ILocalUser user)
        {
            _user = user;
        }

        private static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "savedgames"); }
        }

        /// <summary>
        /// The source and resolutionStrategy arguments are ignored in this stub, since each name
        /// maps to one local file and there is never a conflict; the plug-in uses them to choose
        /// where it reads from and how conflicting versions are merged.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!_user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (string.IsNullOrEmpty(filename) || filename.StartsWith(".")
                || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || filename.Contains("\\"))
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            Debug.Log("Play Games: opened saved game " + filename);
            completedCallback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename, true));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameMetadata game = metadata as SavedGameMetadata;
            if (!_user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (game == null || !game.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            string path = Path.Combine(Folder, game.Filename);
            completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadata game = metadata as SavedGameMetadata;
            if (!_user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            if (game == null || !game.IsOpen || updateForMetadata == null || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, game.Filename), updatedBinaryData);
            game.IsOpen = false;
            Debug.Log("Play Games: wrote saved game " + game.Filename);
            callback(SavedGameRequestStatus.Success, new SavedGameMetadata(game.Filename, false));
        }

        /// <summary>
        /// No picker is shown in this stub, and maxDisplayedSavedGames, showCreateSaveUI and
        /// showDeleteSaveUI are ignored; the plug-in instead shows a UI where the player chooses a
        /// saved game or creates or deletes one.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (_pickerAnswering)
            {
                Debug.Log("Play Games: saved-game picker \"" + uiTitle + "\" left open");
                return;
            }

            SelectUIStatus status;
            ISavedGameMetadata selected = null;
            if (!_user.authenticated)
            {
                status = SelectUIStatus.AuthenticationError;
            }
            else
            {
                FileInfo newest = Directory.Exists(Folder)
                    ? new DirectoryInfo(Folder).GetFiles()
                        .OrderByDescending(file => file.LastWriteTimeUtc)
                        .ThenBy(file => file.Name, StringComparer.Ordinal)
                        .FirstOrDefault()
                    : null;
                if (newest != null)
                {
                    status = SelectUIStatus.SavedGameSelected;
                    selected = new SavedGameMetadata(newest.Name, false);
                }
                else
                {
                    status = SelectUIStatus.UserClosedUI;
                }
            }
            Debug.Log("Play Games: saved-game picker \"" + uiTitle + "\": " + status
                + (selected != null ? " " + selected.Filename : ""));

            _pickerAnswering = true;
            try
            {
                callback(status, selected);
            }
            finally
            {
                _pickerAnswering = false;
            }
        }
    }
}
