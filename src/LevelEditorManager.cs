/*
 * Central scene object for the level editor. It builds every helper and holds the shared state
 * they read: the level counter, board grid, board size, current selection and preview list. Level
 * loading, cleanup and navigation go through it, and its public button methods mostly forward to
 * the UI helper. Helpers find it through the scene object named "LevelEditorManager".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = System.Random;

public class LevelEditorManager : MonoBehaviour
{
    [HideInInspector]
    public int contador;

    [HideInInspector]
    public int widthBoard;
    [HideInInspector]
    public int heightBoard;
    [HideInInspector]
    public GameObject[,] board;
    [HideInInspector]
    public CameraCalculation cameraCalculation;
    [HideInInspector]
    public List<GameObject> previewGameObjects;
    [HideInInspector]
    public LoadJsonLevelEditor loadJson;
    [HideInInspector]
    public LevelPackConfigLevelEditor lvlPackLoader;
    [HideInInspector]
    public BackgroundLevelEditor backgroundManager;
    [HideInInspector]
    public UIButtonsLevelEditor uiButtons;
    [HideInInspector]
    public InputHandlerLevelEditor inputHandler;
    [HideInInspector]
    public SaveLevelChanges saveLevelChanges;
    [HideInInspector]
    public ColorManagerLevelEditor colorManager;
    [HideInInspector]
    public LevelEditor lvlEditor;
    [HideInInspector]
    public SwitchLevelPosition switchLevelPosition;
    [HideInInspector]
    public SolutionRecorder solutionRecorder;
    [HideInInspector]
    public SolutionLoaderLevelEditor solutionLoader;
    [HideInInspector]
    public UndoLoaderLevelEditor undo;

    public GameObject normalElementPrefab;
    public GameObject warpElementPrefab;
    public GameObject finish_prefab;
    public GameObject extensionBlock_prefab;
    public GameObject levelGameObjectsHolder;
    public GameObject backgroundGameObjectsHolder;
    public Text levelIndex;
    [HideInInspector]

    //Control floodfill process
    public Transform selectedTransform;
    [HideInInspector]
    public bool isSelectingDirection;
    bool finishLevel;
    public bool SaveSolutionSteps;
    public Image saveSolutionsBtn;
    public Image LevelEditorBtn;
    public GameObject saveLevelBtn;
    public Image level1SwitchBtn;
    public Image level2SwitchBtn;
    public Image ReplaceLevel;


    public InputField inputField;

    private void Start()
    {
        // Order matters: the pack loader must exist before the color manager, whose constructor
        // reads it, and the level is loaded only after every helper is created.
        inputHandler = this.gameObject.AddComponent<InputHandlerLevelEditor>();
        inputHandler.SetInputEnabled(true);
        lvlPackLoader = new LevelPackConfigLevelEditor(this);
        colorManager = new ColorManagerLevelEditor(this);
        backgroundManager = new BackgroundLevelEditor(this);
        cameraCalculation = new CameraCalculation();
        loadJson = new LoadJsonLevelEditor(this);
        uiButtons = new UIButtonsLevelEditor(this);
        saveLevelChanges = new SaveLevelChanges();
        lvlEditor = LevelEditor.Create(this);
        switchLevelPosition = new SwitchLevelPosition(this);
        solutionRecorder = new SolutionRecorder();
        solutionLoader = new SolutionLoaderLevelEditor(this);
        undo = new UndoLoaderLevelEditor(this);
        uiButtons.LoadLevel();
        ResetValues();
    }

    public static LevelEditorManager GetInstance()
    {
        // Searched by object name on every call; the scene needs an object with exactly this name
        // that carries this component.
        GameObject lvlEditor = GameObject.Find("LevelEditorManager");
        return lvlEditor.GetComponent<LevelEditorManager>();
    }

    public Transform GetSelectedTransform()
    {
        return selectedTransform;
    }

    public void SetSelected(Transform selected)
    {
        selectedTransform = selected;
    }

    public bool IsSelectingDirection()
    {
        return isSelectingDirection;
    }

    public void SetSelectingDirection(bool isSelectingDirection)
    {
        this.isSelectingDirection = isSelectingDirection;
    }

    public void FinishLevel()
    {
        // Input is switched off before moving on; LoadFromJson is what switches it back on.
        finishLevel = true;

        inputHandler.SetInputEnabled(false);
        NextLevel();
    }

    public void CleanLevel()
    {
        // Objects are collected first and destroyed in one pass; an object that is both tagged and
        // under the holder may appear twice in the list.
        List<GameObject> objectsToDelete = new List<GameObject>();

        //for destroy all Touchables
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("touchable"))
        {
            objectsToDelete.Add(go);
        }

        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Finish"))
        {
            objectsToDelete.Add(go);
        }


        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Blocks"))
        {
            objectsToDelete.Add(go);
        }



        for (int i = 0; i < levelGameObjectsHolder.transform.childCount; i++)
        {
            objectsToDelete.Add(levelGameObjectsHolder.transform.GetChild(i).gameObject);
        }

        CleanList(objectsToDelete);

    }

    public void CleanBoard(int rows, int columns)
    {
        // Walks only the given rows and columns, destroying and clearing each filled cell.
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if (board[i, j] != null)
                {
                    Destroy(board[i, j].gameObject);
                    board[i, j] = null;
                }
            }
        }
    }

    public void CleanList(List<GameObject> list)
    {
        foreach (GameObject go in list)
        {
            Destroy(go);
        }
        // Clearing matters for callers that pass a kept list, such as the preview list, so it does
        // not hold on to destroyed entries.
        list.Clear();
    }

    public void RemovePreviews()
    {
        CleanList(previewGameObjects);
    }

    public string levelName(int contador)
    {
        return lvlPackLoader.levelNames[contador];
    }

    public void NextLevel()
    {
        // Stops at the last level: with 30 levels, a counter of 29 stays put and nothing loads.
        if (((contador + 1) < lvlPackLoader.CountLevels()))
        {
            contador++;
            uiButtons.LoadLevel();
        }

    }

    public void BackLevel()
    {
        // Moves back only while the counter is at least 1.
        if (contador - 1 > -1)
        {
            contador--;
            uiButtons.LoadLevel();
        }

    }

    public void ResetValues()
    {
        // Red marks each editor toggle as off; this also resets the level-switch helper.
        level1SwitchBtn.color = Color.red;
        level2SwitchBtn.color = Color.red;
        LevelEditorBtn.color = Color.red;
        saveSolutionsBtn.color = Color.red;
        ReplaceLevel.color = Color.red;
        switchLevelPosition.ResetValues();
    }

    public void RestartLevel()
    {
        uiButtons.LoadLevel();
    }

    public void EnableOrDisableSaveSolution()
    {
        // Each call flips recording of solution steps, shown green when on and red when off.
        SaveSolutionSteps = !SaveSolutionSteps;
        if (SaveSolutionSteps)
        {
            saveSolutionsBtn.color = Color.green;
        }
        else
        {
            saveSolutionsBtn.color = Color.red;
        }
    }

    public void ActivateLevelEditor()
    {
        uiButtons.ActivateLevelEditor();
    }
    public void SaveLevelChanges()
    {
        uiButtons.SaveLevelChanges();
    }

    public void SaveLevel1Position()
    {
        uiButtons.SaveLevel1Position();
    }
    public void SaveLevel2Position()
    {
        uiButtons.SaveLevel2Position();
    }
    public void ReplaceLevelPosition()
    {
        uiButtons.ReplaceLevelPosition();
    }

    public void ShowHint()
    {
        uiButtons.ShowHint();
    }


    public void DoUndo()
    {
        uiButtons.DoUndo();
    }

    public void NewLevel()
    {
        // A field that holds no integer is ignored, as a size below seven is.
        int size;
        if (int.TryParse(inputField.text, out size))
        {
            uiButtons.NewLevel(size);
        }
    }

    public int numberOfLevels()
    {
        int c = 0;
        // Counts consecutive resources named level0, level1 and so on; with level0 to level4
        // present and level5 missing the result is 5, and any later files are not counted.
        while (Resources.Load<TextAsset>("level" + c) != null)
        {
            c++;
        }
        return c;
    }

}
