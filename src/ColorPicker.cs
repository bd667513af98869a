/*
 * Color tool that keeps one primary and one secondary color per level pack. It writes them back
 * into each level_packs JSON file under Resources and, during play, copies them into the loader's
 * per-level lists. Start schedules UpdateColors every updateTime seconds, which saves the packs
 * and repaints when the level's primary color differs from the one last applied.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
    public float updateTime;

    public List<Color> primaryColor = new List<Color>();
    public List<Color> secundaryColor = new List<Color>();

    public LevelPack LoadLevelPackConfig(int packId)
    {
        // The pack file for packId must exist; a missing resource makes ToString fail on null.
        string dataAsJson = Resources.Load<TextAsset>("level_packs_" + packId).ToString();
        return JsonUtility.FromJson<LevelPack>(dataAsJson);
    }

    public int GetPacksCount()
    {
        int i = 0;

        // Loads level_packs_0, level_packs_1 and so on until one is missing; with files 0, 1 and 3
        // the count is 2.
        while (Resources.Load("level_packs_" + i))
        {
            i++;
        }
        return i;
    }

    // Use this for initialization
    private void Start()
    {
        InvokeRepeating("UpdateColors", updateTime, updateTime);
    }

    public void SaveColorsInList()
    {
        // Appends to the lists, so they must start empty for index i to match pack i.
        for (int i = 0; i < GetPacksCount(); i++)
        {
            primaryColor.Add(LoadLevelPackConfig(i).colorPrimaryPack);
            secundaryColor.Add(LoadLevelPackConfig(i).colorSecundaryPack);
        }
    }

    public void SaveSameColorsOnList()
    {
        // Assigns these list objects themselves, so later edits to them show through the loader.
        GameManager.GetInstance().levelPackLoader.colorPrimaryPack = primaryColor;
        GameManager.GetInstance().levelPackLoader.colorSecundaryPack = secundaryColor;
    }

    public void SaveColorOnPacks()
    {
        for (int i = 0; i < GetPacksCount(); i++)
        {
            LevelPack levelPackTemp = LoadLevelPackConfig(i);
            levelPackTemp.colorPrimaryPack = primaryColor[i];
            levelPackTemp.colorSecundaryPack = secundaryColor[i];
            File.WriteAllText(Application.dataPath + "/Resources/level_packs_" + i + ".json", JsonUtility.ToJson(levelPackTemp));
        }

        if (Application.isPlaying)
        {
            int count = -1;
            for (int j = 0; j < GameManager.GetInstance().colorManager.LvlPackLoader.colorPrimaryPack.Count; j++)
            {
                // Each run of ten level indices takes one pack's colors: j 0–9 use pack 0, j 10–19
                // use pack 1.
                if (j % 10 == 0)
                {
                    count++;
                }
                GameManager.GetInstance().colorManager.LvlPackLoader.colorPrimaryPack[j] = primaryColor[count];
                GameManager.GetInstance().colorManager.LvlPackLoader.colorSecundaryPack[j] = secundaryColor[count];
            }
        }
    }

    public void UpdateColors()
    {
        SaveColorOnPacks();
        // A change to only the secondary color does not trigger a repaint.
        if (!GameManager.GetInstance().colorManager.currentPrimaryColor.Equals(GameManager.GetInstance().colorManager.PrimaryColor()))
        {
            GameManager.GetInstance().colorManager.SetColorForAllObjects(GameManager.GetInstance().colorManager.PrimaryColor(), GameManager.GetInstance().colorManager.SecundaryColor());
        }
    }
}
