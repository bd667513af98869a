/*
 * Loads a stored solution for the editor's current level and replays it one step per hint. Each
 * hint finds the piece at the next step's position and extends it in the recorded direction. index
 * tracks the next step, and UIButtonsLevelEditor.DoUndo steps it back. While solution steps are
 * being recorded, both reading and touching are skipped.
 */
using UnityEngine;
public class SolutionLoaderLevelEditor
{
    private LevelEditorManager _lvlEditorManager;
    public Solution solution = new Solution();
    public LevelEditorManager LvlEditorManager 
    {
	    get { return _lvlEditorManager; }
	    set { _lvlEditorManager = value; }
    }
    private HintManager _hintManager;
    public HintManager HintManager
    {
	    get { return _hintManager; }
	    set { _hintManager = value; }
    }
    /// <summary>
    /// Set only by ReadSolution. False means the level has no solution asset, so hints do nothing.
    /// </summary>
    private bool loaded=false;
    public int index = 0;
    public SolutionLoaderLevelEditor(LevelEditorManager lvlEditorManager)
    {
        _lvlEditorManager = lvlEditorManager;
        this.HintManager = new HintManager();
    }
    public void ReadSolution(string levelName)
    {
        if (!_lvlEditorManager.SaveSolutionSteps)
        {
            CleanSolutionLoader();
            // The asset name is the level name plus "Solution", so "level3" reads
            // "level3Solution".
            TextAsset solutionJson = (TextAsset)Resources.Load(levelName + "Solution", typeof(TextAsset));
            if (solutionJson != null)
            {
                loaded = true;
                solution = JsonUtility.FromJson<Solution>(solutionJson.ToString());
            }
            else
            {
                loaded = false;
            }
        }
    }
    public void CleanSolutionLoader()
    {
        solution.solution.Clear();
        index = 0;
    }
    public void LoadSolution()
    {
        // Hints run only while input is enabled, so a hint cannot start while a piece is still
        // extending.
        if (_lvlEditorManager.inputHandler.inputEnabled && loaded && index < solution.solution.Count)
        {
            Transform piece = CheckTouch(solution.solution[index].rangeElements.position);
            piece.GetComponent<BoxLevelEditor>().ExtendBox(solution.solution[index++].direction);
        }
    }
    public Transform CheckTouch(Vector3 touchPosition)
    {
        if (!_lvlEditorManager.SaveSolutionSteps)
        {
            Collider2D hitCollider = Physics2D.OverlapPoint(touchPosition);
            // Goals and finished blocks are never returned as pieces.
            if (hitCollider != null && hitCollider.tag!="Finish" && hitCollider.tag!="Blocks")
            {
                return hitCollider.transform;
            }
        }
        return null;
    }
}
