/*
 * Button handlers for the level editor. Each one delegates to LevelEditorManager and its helpers,
 * and contador picks the level being edited as an index into the pack loader's level names.
 * Loading and creating levels both clear the hint replay and the recorded solution, and disable
 * input before the level is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIButtonsLevelEditor
{
    private LevelEditorManager _lvlEditorManager;
    private LoadJsonLevelEditor _loadJson;
    public LevelEditorManager LvlEditorManager 
    {
	    get { return _lvlEditorManager; }
	    set { _lvlEditorManager = value; }
    }
    public LoadJsonLevelEditor LoadJson
    {
           get { return _loadJson; }
           set { _loadJson = value; }
    }

    public UIButtonsLevelEditor(LevelEditorManager lvlEditorManager)
    {
        _lvlEditorManager = lvlEditorManager;
        _loadJson = lvlEditorManager.loadJson;
    }
    public void LoadLevel()
    {
        // Cleared here too, because ReadSolution skips its own clearing while steps are being
        // recorded.
        _lvlEditorManager.solutionLoader.CleanSolutionLoader();
        _lvlEditorManager.inputHandler.SetInputEnabled(false);
        string levelName = _lvlEditorManager.levelName(_lvlEditorManager.contador);
        _lvlEditorManager.solutionLoader.ReadSolution(levelName);
        _loadJson.LoadFromJson(levelName);
        _lvlEditorManager.solutionRecorder.CleanSolution();
    }
    public void ActivateLevelEditor()
    {
        _lvlEditorManager.lvlEditor.EditLevel();
        // The button colour follows the input state after EditLevel: red when input is enabled,
        // green when it is not.
        if (_lvlEditorManager.inputHandler.inputEnabled)
        {
            _lvlEditorManager.LevelEditorBtn.color=Color.red;
        }
        else
        {
            _lvlEditorManager.LevelEditorBtn.color = Color.green;
        }
    }
    public void SaveLevelChanges()
    {
        // An entry named "level00" is saved as a new level rather than overwritten. Other entries
        // are overwritten in place and the level restarts.
        if (_lvlEditorManager.lvlPackLoader.levelNames[_lvlEditorManager.contador] != "level00")
        {
            _lvlEditorManager.saveLevelChanges.SaveLevel(_lvlEditorManager.board, _lvlEditorManager.lvlEditor,
                _lvlEditorManager.lvlPackLoader.levelNames[_lvlEditorManager.contador]);
            _lvlEditorManager.RestartLevel();
        }
        else
        {
            // The file name uses numberOfLevels() before the save, and the list entry uses
            // numberOfLevels() minus one after it. The two match only when the save raises the
            // count by one; for example, 12 and then 13 both give "level12".
            _lvlEditorManager.saveLevelChanges.SaveLevel(_lvlEditorManager.board, _lvlEditorManager.lvlEditor,
                "level" + _lvlEditorManager.numberOfLevels());
            _lvlEditorManager.lvlPackLoader.levelNames[_lvlEditorManager.contador] = "level" + (_lvlEditorManager.numberOfLevels()-1);
            Debug.Log(_lvlEditorManager.lvlPackLoader.levelNames[_lvlEditorManager.contador]);
            _lvlEditorManager.RestartLevel();
            _lvlEditorManager.switchLevelPosition.WriteInJson();

        }
    }
    public void SaveLevel1Position()
    {
        // Each of the three position handlers turns its button green and passes the current
        // contador to switchLevelPosition.
        _lvlEditorManager.level1SwitchBtn.color = Color.green;
        _lvlEditorManager.switchLevelPosition.GetLevel1Pos(_lvlEditorManager.contador);
    }
    public void SaveLevel2Position()
    {
        _lvlEditorManager.level2SwitchBtn.color = Color.green;
        _lvlEditorManager.switchLevelPosition.GetLevel2Pos(_lvlEditorManager.contador);
    }
    public void ReplaceLevelPosition()
    {
        _lvlEditorManager.ReplaceLevel.color = Color.green;
        _lvlEditorManager.switchLevelPosition.ReplaceLevel(_lvlEditorManager.contador);
    }
    public void ShowHint()
    {
        _lvlEditorManager.solutionLoader.LoadSolution();
    }
    public void DoUndo()
    {
        _lvlEditorManager.RemovePreviews();
        _lvlEditorManager.undo.DoUndo();
        // Moving the hint index back keeps the next hint aligned with the undone step; the index
        // never goes below zero.
        if (_lvlEditorManager.solutionLoader.index > 0)
        {
            _lvlEditorManager.solutionLoader.index--;
        }
    }
    public void NewLevel(int size)
    {
        // Sizes below 7 are ignored. A new level is saved at once under the current entry's name
        // and then restarted.
        if (size >= 7)
        {
            _lvlEditorManager.solutionLoader.CleanSolutionLoader();
            _lvlEditorManager.inputHandler.SetInputEnabled(false);
            _lvlEditorManager.lvlEditor.NewLevel(size);
            _lvlEditorManager.solutionRecorder.CleanSolution();
            _lvlEditorManager.saveLevelChanges.SaveLevel(_lvlEditorManager.board, _lvlEditorManager.lvlEditor, _lvlEditorManager.lvlPackLoader.levelNames[_lvlEditorManager.contador]);
            _lvlEditorManager.RestartLevel();
        }
    }
}
