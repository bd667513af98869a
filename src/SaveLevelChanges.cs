/*
 * Turns the level editor's board into a Puzzle and writes it as JSON to Resources/<levelName>.txt
 * under the project's Assets folder.
 */
using UnityEngine;
using System.IO;

public class SaveLevelChanges
{

    public SaveLevelChanges() {}

    public void SaveLevel(GameObject[,] board, LevelEditor levelEditor, string levelName)
    {
        Puzzle puzzleParsed = levelEditor.ConvertBoardToPuzzle();
        SaveInJson(puzzleParsed, levelName);
    }

    public void SaveInJson(Puzzle puzzleParsed, string levelName)
    {
        File.WriteAllText(Application.dataPath + "/Resources/" + levelName + ".txt" , JsonUtility.ToJson(puzzleParsed));
    }
}
