/*
 * Builds three parallel lists covering every level of the twelve packs in order: the level names,
 * and each level's primary and secondary colors copied from its pack. The manager's level counter
 * indexes all three.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPackConfigLevelEditor
{
    private LevelEditorManager _lvlEditorManager;

    private LevelPack levelPack = new LevelPack();

    public List<string> levelNames = new List<string>();

    public List<Color> colorPrimaryPack = new List<Color>();
    public List<Color> colorSecundaryPack = new List<Color>();

    public LevelPackConfigLevelEditor(LevelEditorManager lvlEditorManager)
    {
        _lvlEditorManager = lvlEditorManager;
        SaveLevelsIndexInList();
    }

    public LevelEditorManager LvlEditorManager { get => _lvlEditorManager; set => _lvlEditorManager = value; }

    public LevelPack LoadLevelPackConfig(int packId)
    {
        string json = Resources.Load<TextAsset>("level_packs_" + packId).ToString();
        return JsonUtility.FromJson<LevelPack>(json);
    }

    public int GetPacksCount()
    {
        return 12;
    }

    private void SaveLevelsIndexInList()
    {
        for (int j = 0; j < GetPacksCount(); j++)
        {
            for (int i = 0; i < LoadLevelPackConfig(j).levels.Count; i++)
            {
                levelNames.Add(LoadLevelPackConfig(j).levels[i]);

                // Every level of a pack gets the same pair of pack colors.
                colorPrimaryPack.Add(LoadLevelPackConfig(j).colorPrimaryPack);
                colorSecundaryPack.Add(LoadLevelPackConfig(j).colorSecundaryPack);
            }
        }

        MakeChangeColorIn10();
    }

    public int CountLevels()
    {
        return levelNames.Count;
    }

    public void MakeChangeColorIn10()
    {
        // Shifts both color lists one place earlier and repeats the final entry, keeping their
        // length equal to the name list. The last level of each pack then uses the next pack's
        // colors, and the final level repeats its own. With no levels at all, RemoveAt(0) throws.
        colorPrimaryPack.RemoveAt(0);
        colorPrimaryPack.Add(colorPrimaryPack[colorPrimaryPack.Count - 1]);

        colorSecundaryPack.RemoveAt(0);
        colorSecundaryPack.Add(colorSecundaryPack[colorSecundaryPack.Count - 1]);
    }
}
