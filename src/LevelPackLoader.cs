/*
 * Flattens every remotely configured pack into parallel lists with one entry per level: the level
 * names and the pack's two colours. The lists are filled once, in the constructor. Index i in
 * levelNames is the global level number used elsewhere. After filling, both colour lists are
 * shifted by one place.
 */
using UnityEngine;
using Firebase.RemoteConfig;
using System.Collections.Generic;

public class LevelPackLoader
{
    private GameManager _gameManager;

    public GameManager GameManager
    {
        get { return _gameManager; }
        set { _gameManager = value; }
    }

    private RemoteConfig _remoteConfig;
    public RemoteConfig RemoteConfig
    {
        get {return _remoteConfig;}
        set {_remoteConfig=value;}
    }
    private LevelPack levelPack = new LevelPack();
    public List<string> levelNames = new List<string>();
	public List<Color> colorPrimaryPack = new List<Color>();
	public List<Color> colorSecundaryPack = new List<Color>();

    public LevelPackLoader(GameManager gameManager , RemoteConfig remoteConfig)
    {
        this.GameManager = gameManager;
        // GameManager must be assigned first, because the remote config is read from it and the
        // list filling depends on that config.
        this.RemoteConfig = _gameManager._remoteConfig;
        SaveLevelsIndexInList();
    }
    public LevelPack LoadLevelPackConfig(int packId)
    {
        string packJson = RemoteConfig.GetPackJson(packId);

        return JsonUtility.FromJson<LevelPack>(packJson);
    }
    public int GetPacksCount()
    {
        return RemoteConfig.GetNumberOfPacks();
    }
    void SaveLevelsIndexInList()
    {
        for (int i = 0; i < GetPacksCount(); i++)
        {
            for (int j = 0; j < LoadLevelPackConfig(i).levels.Count; j++)
            {
                levelNames.Add(LoadLevelPackConfig(i).levels[j]);
                colorPrimaryPack.Add(LoadLevelPackConfig(i).colorPrimaryPack);
                colorSecundaryPack.Add(LoadLevelPackConfig(i).colorSecundaryPack);
            }
        }
        MakeChangeColorIn10();
    }
    public int CountLevels()
    {
        return levelNames.Count;
    }

    /// <summary>
    /// Drops the first colour and repeats the last one, so each level takes the next level's
    /// colour. With packs of ten levels, index 9 gets the second pack's colour. At least two levels
    /// are needed, or RemoveAt or the index of -1 throws.
    /// </summary>
    public void MakeChangeColorIn10()
    {
        colorPrimaryPack.RemoveAt(0);
        colorPrimaryPack.Add(colorPrimaryPack[colorPrimaryPack.Count - 1]);

        colorSecundaryPack.RemoveAt(0);
        colorSecundaryPack.Add(colorSecundaryPack[colorSecundaryPack.Count - 1]);
    }
}
