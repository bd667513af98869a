/*
 * Edits a square level grid with the mouse and turns it into a Puzzle. The grid is the GameObject
 * array held by the editor manager, where each cell is either empty or holds one placed object.
 * That object's tag marks it as a goal ("Finish"), a range box ("touchable") or a warp ("warp").
 * Clicks edit cells only while inputEnabled is false, and EditLevel switches between editing and
 * the manager's play input. NewLevel replaces the board with an empty one and rebuilds the
 * background and camera for the new size.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    
    private LevelEditorManager _lvlEditorManager;

    private int width;
    private int height;
    private bool inputEnabled;

    public static LevelEditor Create(LevelEditorManager lvlEditorManager)
    {

        GameObject obj = new GameObject();
        obj.name = "LevelEditor";

        LevelEditor levelEditor = obj.AddComponent<LevelEditor>();
        levelEditor._lvlEditorManager = lvlEditorManager;

        return levelEditor;

    }

    // Use this for initialization
    void Start()
    {
        
        inputEnabled = true;

    }

    // Update is called once per frame
    void Update()
    {

        // Board editing runs only while inputEnabled is false, which after EditLevel means the
        // play input has been switched off.
        if (Input.GetMouseButtonDown(0) && !inputEnabled)
        {

            Vector3 position = CheckTouchPosition(Input.mousePosition);
            // Rounding maps a click to the nearest cell, but the bounds check below uses the
            // unrounded position with half-cell margins; for example, x = 4.6 on a width of 5 is
            // rejected instead of rounding to the out-of-range index 5.
            int posX = (int)Mathf.Round(position.x);
            int posY = (int)Mathf.Round(position.y);

            width = _lvlEditorManager.board.GetLength(0);
            height = _lvlEditorManager.board.GetLength(1);

            if (position.x > -0.5f && position.x < width - 0.5f && position.y > -0.5f && position.y < height - 0.5f)
            {

                // Held keys choose the action: Left Control shrinks or deletes, A places a goal, S
                // places a warp or grows a count, and a plain click places a range box or grows a
                // count.
                if (Input.GetKey(KeyCode.LeftControl))
                {

                    if (_lvlEditorManager.board[posX, posY] == null)
                    {
                        return;
                    }

                    // A goal has no count and is deleted at once, while range and warp boxes lose
                    // one from extendBox and are destroyed when it drops below 1. A destroyed
                    // object compares equal to null under Unity's ==, so its cell counts as empty
                    // on later clicks.
                    if (_lvlEditorManager.board[posX, posY].tag == "Finish")
                    {

                        Destroy(_lvlEditorManager.board[posX, posY]);
                    }
                    else if (_lvlEditorManager.board[posX, posY].tag == "touchable")
                    {

                        int extend = _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox;
                        extend--;
                        _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox = extend;
                        _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().text.text = extend.ToString();

                        if (extend < 1)
                        {

                            Destroy(_lvlEditorManager.board[posX, posY]);

                        }
                    }
                    else if (_lvlEditorManager.board[posX, posY].tag == "warp")
                    {

                        int extend = _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox;
                        extend--;
                        _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox = extend;
                        _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().text.text = extend.ToString();

                        if (extend < 1)
                        {

                            Destroy(_lvlEditorManager.board[posX, posY]);
                        }
                    }
                }
                else if (Input.GetKey(KeyCode.A))
                {

                    // Goals are placed only on empty cells; pressing A on an occupied cell does
                    // nothing.
                    if (_lvlEditorManager.board[posX, posY] == null)
                    {

                        GameObject newFinish = GameObject.Instantiate<GameObject>(_lvlEditorManager.finish_prefab, new Vector3(posX, posY, 0), Quaternion.identity);

                        newFinish.transform.parent = _lvlEditorManager.levelGameObjectsHolder.transform;
                        _lvlEditorManager.board[posX, posY] = newFinish;
                    }
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    // Pressing S on an occupied cell increments the existing object's count
                    // instead of placing a warp.
                    if (_lvlEditorManager.board[posX, posY] == null)
                    {

                        int warpRange = 1;

                        GameObject newWarp = GameObject.Instantiate<GameObject>(_lvlEditorManager.warpElementPrefab, new Vector3(posX, posY, 0), Quaternion.identity);
                        newWarp.GetComponent<BoxLevelEditor>().Init(warpRange);
                        newWarp.transform.parent = _lvlEditorManager.levelGameObjectsHolder.transform;
                        _lvlEditorManager.board[posX, posY] = newWarp;
                    }
                    else
                    {

                        int extend = _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox;
                        extend++;
                        _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox = extend;
                        _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().text.text = extend.ToString();

                    }
                }
                else if (_lvlEditorManager.board[posX, posY] == null)
                {

                    // New boxes start with a count of 1, so a single Control-click takes it to 0
                    // and removes them.
                    int rangeWidth = 1;

                    GameObject newBox = GameObject.Instantiate<GameObject>(_lvlEditorManager.normalElementPrefab, new Vector3(posX, posY, 0), Quaternion.identity);
                    newBox.GetComponent<BoxLevelEditor>().Init(rangeWidth);
                    newBox.transform.parent = _lvlEditorManager.levelGameObjectsHolder.transform;
                    _lvlEditorManager.board[posX, posY] = newBox;
                }
                else
                {

                    // A plain click on an occupied cell grows its count, for example from 1 to 2,
                    // and updates the label to match.
                    int extend = _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox;
                    extend++;
                    _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().extendBox = extend;
                    _lvlEditorManager.board[posX, posY].GetComponent<BoxLevelEditor>().text.text = extend.ToString();

                }
            }
        }
    }

    public void EditLevel()
    {
        // Set states of the two bools.
        inputEnabled = !_lvlEditorManager.inputHandler.inputEnabled;

        _lvlEditorManager.inputHandler.SetInputEnabled(inputEnabled);

    }


    public Puzzle ConvertBoardToPuzzle()
    {

        width = _lvlEditorManager.board.GetLength(0);
        height = _lvlEditorManager.board.GetLength(1);

        Puzzle puzzle = new Puzzle(width, height);

        // Every cell is scanned, column by column. Goals become Goal entries, and range and warp
        // boxes carry their extendBox count into the Puzzle, using the cell indices as positions.
        // Objects with any other tag are skipped.
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {

                GameObject obj = _lvlEditorManager.board[i, j];

                // Empty cells, and cells whose object has been destroyed and so compares equal to
                // null, add nothing to the puzzle.
                if (obj != null)
                {

                    if (obj.tag == "Finish")
                    {

                        puzzle.AddGoal(new Goal(new Vector2(i, j)));

                    }
                    else if (obj.tag == "touchable")
                    {

                        int extend = obj.GetComponent<BoxLevelEditor>().extendBox;

                        Vector2 rangePosition = new Vector2(i, j);

                        puzzle.AddRangeElement(new RangeElement(rangePosition, extend));

                    }
                    else if (obj.tag == "warp")
                    {

                        int extend = obj.GetComponent<BoxLevelEditor>().extendBox;

                        Vector2 rangePosition = new Vector2(i, j);

                        puzzle.AddWarpElement(new WarpElement(rangePosition, extend));

                    }
                }
            }
        }

        return puzzle;

    }

    private Vector3 CheckTouchPosition(Vector3 touchPosition)
    {
        return Camera.main.ScreenToWorldPoint(touchPosition);
    }
    

    public void NewLevel(int size)
    {

        int height, width;

        // The board is always square: size sets both dimensions in the manager and in the new
        // array, and the same value sizes the camera and the background.
        width = _lvlEditorManager.widthBoard = size;
        height = _lvlEditorManager.heightBoard = size;

        _lvlEditorManager.board = new GameObject[width, height];

        _lvlEditorManager.CleanLevel();
        _lvlEditorManager.RemovePreviews();
        _lvlEditorManager.isSelectingDirection = false;
        _lvlEditorManager.selectedTransform = null;
        _lvlEditorManager.backgroundManager.CleanBackgroundPieces();
        _lvlEditorManager.cameraCalculation.CameraOrtAndPosition(width);
        _lvlEditorManager.backgroundManager.CreateBackground(width);
        _lvlEditorManager.levelIndex.text = _lvlEditorManager.numberOfLevels().ToString();
        // Enable the input
        _lvlEditorManager.inputHandler.SetInputEnabled(true);

    }

}
