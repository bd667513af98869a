/*
 * Reorders the level editor's list of level names in two ways and then rewrites the pack files.
 * GetLevel1Pos and GetLevel2Pos swap two entries once both positions are set, while two calls to
 * ReplaceLevel move one level to another index. After either change the editor restarts and
 * resets, and WriteInJson splits the list into packs of ten written to
 * Resources/level_packs_N.json. Every position field uses -1 to mean not set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SwitchLevelPosition
{
    private int level1;
    private int level2;
    private int level1Replace;
    private int level2Replace;
    private LevelEditorManager _lvlEditorManager;

    public SwitchLevelPosition(LevelEditorManager lvlEditorManager)
    {
        _lvlEditorManager = lvlEditorManager;
        level1 = -1;
        level2 = -1;
        level1Replace = -1;
        level2Replace = -1;
    }

    public void GetLevel1Pos(int pos1){
        level1 = pos1;
        // Swap does nothing until both positions are set; e.g. GetLevel1Pos(3) followed by
        // GetLevel2Pos(7) swaps entries 3 and 7.
        Swap(_lvlEditorManager.lvlPackLoader.levelNames  , level1, level2);
 
    }
    
    public void GetLevel2Pos(int pos2){
        level2 = pos2;
        Swap(_lvlEditorManager.lvlPackLoader.levelNames  , level1, level2);
    }

    /// <summary>
    /// The first call records the source and the second the target; [a,b,c,d] with 0 then 2 becomes
    /// [b,c,a,d], because the entry is removed before it is inserted.
    /// </summary>
    public void ReplaceLevel(int currentLevel) {
        if(level1Replace < 0)
        {
            level1Replace = currentLevel;
        }
        else
        {
            level2Replace = currentLevel;
        }
        

        if(level1Replace > -1 && level2Replace > -1)
        {
            SwitchPositionOnList(_lvlEditorManager.lvlPackLoader.levelNames, level1Replace, level2Replace);
        }
        
    }
    
    public void Swap(List<string> list, int indexA, int indexB)
    {
        if(level1 > -1 && level2 > -1){      
            // Clears the stored positions before swapping; the indexes were already passed in, so
            // the swap itself is unaffected.
            ResetValues();
            string tmp = list[indexA];
            list[indexA] = list[indexB];
            list[indexB] = tmp;
            LevelEditorManager.GetInstance().RestartLevel();
            LevelEditorManager.GetInstance().ResetValues();
            WriteInJson();

        }
    }
    
    public void SwitchPositionOnList(List<string> list, int indexA, int indexB)
    {
        ResetValues();
        string tmp = list[indexA];
        list.RemoveAt(indexA);
        list.Insert(indexB, tmp);
        LevelEditorManager.GetInstance().RestartLevel();
        LevelEditorManager.GetInstance().ResetValues();
        WriteInJson();
    }

    public void WriteInJson()
    {
        int counterPack = 0;
        LevelPack levelPackParsed = new LevelPack();

        // With 25 names this writes pack 0 (levels 0-9), pack 1 (10-19) and pack 2 (20-24).
        for (int i = 0; i < _lvlEditorManager.lvlPackLoader.levelNames.Count; i++)
        {
            levelPackParsed.packId = counterPack;
            levelPackParsed.levels.Add(_lvlEditorManager.lvlPackLoader.levelNames[i]);
            
            // Closes a pack after every tenth level (i = 9, 19, ...) and at the last level, and
            // starts a new one.
            if (((i + 1) % 10 == 0 && i > 0) || i == _lvlEditorManager.lvlPackLoader.levelNames.Count - 1)
            {
                levelPackParsed.colorPrimaryPack = _lvlEditorManager.lvlPackLoader.colorPrimaryPack[i - 1];
                levelPackParsed.colorSecundaryPack = _lvlEditorManager.lvlPackLoader.colorSecundaryPack[i - 1];
                SaveInTxt(levelPackParsed, counterPack);
                levelPackParsed = new LevelPack();
                levelPackParsed.levels.Clear();
                counterPack++;
            }
        }
    }

    public void SaveInTxt(LevelPack lvlPack, int i){
        File.WriteAllText(Application.dataPath + "/Resources/level_packs_" + i + ".json" , JsonUtility.ToJson(lvlPack));
    }

    public void ResetValues()
    {
        level1 = -1;
        level2 = -1;
        level1Replace = -1;
        level2Replace = -1;
    }

}
