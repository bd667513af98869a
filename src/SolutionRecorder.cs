/*
 * Collects solution steps while a level is played in the editor and writes them as JSON to
 * Resources/<levelName>Solution.json, the name SolutionLoader reads back. RemoveLastStep drops the
 * newest step and logs the remaining ones.
 */
using UnityEngine;
using System.IO;

public class SolutionRecorder
{
    public string levelName;
    public Solution solutionRecord = new Solution();

    public void AddStep(SolutionStep solutionStep)
    {
        solutionRecord.solution.Add(solutionStep);
    }

    public void CleanSolution()
    {
        if (solutionRecord.solution.Count > 0)
        {
            solutionRecord.solution.Clear();
        }
    }

    public void RemoveLastStep()
    {
        if (solutionRecord.solution.Count > 0)
        {
            solutionRecord.solution.RemoveAt(solutionRecord.solution.Count - 1);
            ReadList();
        }
    }

    public void ReadList()
    {
        foreach (SolutionStep step in solutionRecord.solution)
        {
            Debug.Log(levelName);
            Debug.Log(step.direction);
            Debug.Log(step.rangeElements.position);
            Debug.Log(step.rangeElements.range);
        }
    }

    public void SaveInJson()
    {
        // Saving also resets the editor through its singleton, so levelName must be set before
        // this call.
        File.WriteAllText(Application.dataPath + "/Resources/" + levelName + "Solution.json", JsonUtility.ToJson(solutionRecord));
        LevelEditorManager.GetInstance().ResetValues();
    }
}
