/*
 * Builds a level in the scene from its JSON resource. It sets colors, sizes and replaces the
 * board, and clears the previous level, selection and previews. It then instantiates range pieces,
 * goals and warp pieces at their grid positions and records each one in the board. Input is
 * switched back on at the end.
 */
using UnityEngine;

public class LoadJsonLevelEditor
{

    private LevelEditorManager _lvlEditorManager;

    public LoadJsonLevelEditor(LevelEditorManager lvlEditorManager)
    {
        _lvlEditorManager = lvlEditorManager;
    }

    public void LoadFromJson(string levelName)
    {
        // The recorder is given the level name first, so steps saved later belong to this level.
        _lvlEditorManager.solutionRecorder.levelName = levelName;
        //Colors
        _lvlEditorManager.colorManager.UpdateColors();


        //Open JSON file and transform into a string
        //Take the file from Resource folder
        string json = Resources.Load<TextAsset>(levelName).ToString();

        Puzzle thisLevel = JsonUtility.FromJson<Puzzle>(json);

        int rows = thisLevel.rows;
        int columns = thisLevel.columns;

        // Rows become the width and columns the height; board cells are indexed [x, y] within
        // these.
        _lvlEditorManager.widthBoard = rows;
        _lvlEditorManager.heightBoard = columns;

        _lvlEditorManager.board = new GameObject[rows, columns];
        // Each load starts with a fresh undo helper.
        _lvlEditorManager.undo = new UndoLoaderLevelEditor(_lvlEditorManager);
        // Reads the json and creates the level
        if (thisLevel != null)
        {
            _lvlEditorManager.CleanLevel();
            _lvlEditorManager.CleanBoard(rows, columns);
            _lvlEditorManager.RemovePreviews();
            _lvlEditorManager.isSelectingDirection = false;
            _lvlEditorManager.selectedTransform = null;
            _lvlEditorManager.backgroundManager.CleanBackgroundPieces();
            // Camera framing and background are sized from rows alone.
            _lvlEditorManager.cameraCalculation.CameraOrtAndPosition(rows);
            _lvlEditorManager.backgroundManager.CreateBackground(rows);
            _lvlEditorManager.levelIndex.text = "" + _lvlEditorManager.contador;
            //Create Elements

            foreach (RangeElement p in thisLevel.rangeElements)
            {
                // Positions are truncated to whole cells, and the same cell index is used for both
                // the world position and the board slot.
                int x = (int)p.position.x;
                int y = (int)p.position.y;
                int range = p.range;
                GameObject normalElement = Object.Instantiate(_lvlEditorManager.normalElementPrefab,
                        new Vector3(x, y, 0),
                        Quaternion.identity);
                _lvlEditorManager.colorManager.SetColorForObjectsOFLevel(normalElement.GetComponent<SpriteRenderer>());
                // Stores the range in extendBox and shows it on the label.
                normalElement.GetComponent<BoxLevelEditor>().Init(range);
                // Parenting under the holder lets CleanLevel remove the piece on the next load.
                normalElement.transform.parent = _lvlEditorManager.levelGameObjectsHolder.transform;
                _lvlEditorManager.board[x, y] = normalElement;
            }


            foreach (Goal p in thisLevel.goals)
            {
                int x = (int)p.position.x;
                int y = (int)p.position.y;

                GameObject finish = Object.Instantiate(_lvlEditorManager.finish_prefab,
                        new Vector3(x, y, 0),
                        Quaternion.identity);
                finish.transform.parent = _lvlEditorManager.levelGameObjectsHolder.transform;
                // Goals get neither a range nor a color here; if two entries share a cell, the
                // later one is kept in the board.
                _lvlEditorManager.board[x, y] = finish;
            }

            foreach (WarpElement p in thisLevel.warpElements)
            {
                int x = (int)p.position.x;
                int y = (int)p.position.y;
                int range = p.range;

                GameObject warpElement = Object.Instantiate(_lvlEditorManager.warpElementPrefab,
                    new Vector3(x, y, 0),
                    Quaternion.identity);
                _lvlEditorManager.colorManager.SetColorForObjectsOFLevel(warpElement.GetComponent<SpriteRenderer>());
                warpElement.GetComponent<BoxLevelEditor>().Init(range);
                warpElement.transform.parent = _lvlEditorManager.levelGameObjectsHolder.transform;
                _lvlEditorManager.board[x, y] = warpElement;
            }
        }

        _lvlEditorManager.inputHandler.SetInputEnabled(true);
    }
}
