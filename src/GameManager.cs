/*
 * Central MonoBehaviour for the puzzle game. Start builds every helper service in dependency order
 * and shows the menu, and the public methods act as UI button handlers that delegate to UIButtons,
 * the purchaser, the ad helper and the Play Games helper while playing a touch sound. It keeps
 * level-wide state shared with those helpers, including the board grid, the selected piece,
 * whether a direction is being chosen and the current screen. It also clears level objects by tag,
 * refreshes the progress, level and hint texts from PlayerData and RemoteConfig, and starts the
 * finish sequence when a level is solved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start, so it stays null until this object's Start has run; objects
    /// reading it earlier find nothing.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Screens the UI can be on; the current one is kept in screens and a return target in aux.
    /// </summary>
    public enum Screens
    {
        menu,
        level,
        store,
        packSelection,
        levelSelection
    }

    public GameObject winning;
    public GameObject HintAlert;
    public GameObject[] objectsFromLevel;
    public GameObject objectFromMenu;
    public GameObject objectFromLevelSelection;
    public GameObject rangeElementBlock_prefab;
    public GameObject warpElementPrefab;
    public GameObject finish_prefab;
    public GameObject extensionBlock_prefab;
    public GameObject panelBuy;
    public GameObject backgroundPanelBuy;
    [HideInInspector]
    public GameObject[,] board;
    public GameObject chessBoard;
    public Text numberOfLevelMenu;
    public Text hintText;
    public Text numberOfHintsOnStore;
    public Text levelText;
    public Text pricePack1;
    public Text pricePack2;
    public Text pricePack3;
    public Text nHintsPack1;
    public Text nHintsPack2;
    public Text nHintsPack3;
    public Text nHintsAd;
    public Image progressBarFill;
    public UndoLoader undo;
    public GameObject backArrow, nextArrow,
                          levelGameObjectsHolder,
                          backgroundGameObjectsHolder,
                          info_btn,
                          board_Btn,
                          store_Btn;
    public PackSelection packs;
    public Animator restart;

    [HideInInspector]
    public Transform selectedTransform;
    [HideInInspector]
    public bool isSelectingDirection;
    bool _playerPlayedAPiece;

    [HideInInspector]
    public int widthBoard, heightBoard;
    public int nPacks = 3;
    
    [HideInInspector]
    public LevelPackLoader levelPackLoader;
    [HideInInspector]
    public PlayerData playerData;
    [HideInInspector]
    public CameraCalculation cameraCalculation;
    [HideInInspector]
    public BackgroundElementManager backgroundElementManager;
    [HideInInspector]
    public UpdateManager updateManager;
    [HideInInspector]
    public List<GameObject> previewGameObjects;
    public float delay = 0.04f;
    [HideInInspector]
    public InputHandler inputHandler;
    [HideInInspector]
    public LoadLevelFromJson loadLevelFromJson = null;
    [HideInInspector]
    public UIButtons uiButtons;
    [HideInInspector]
    public MenuToLevelTransition menuToLevelTransition;
    public FadeBetweenModes fadeBetweenModes;
    ILevelFinishAnimator _levelFinishAnimator;
    public GameObject currentLevelText;
    public GameObject[] bottomObjects;
    [HideInInspector]
    public ColorManager colorManager;
    [HideInInspector]
    public PlayServices playServices;
    [HideInInspector]
    public SoundManager soundManager;
    [HideInInspector]
    public Analytics analytics;
    [HideInInspector]
    public RemoteConfig _remoteConfig;
    [HideInInspector]
    public TimeTracker _timeTracker;
    [HideInInspector]
    public Purchaser purchaser;
    public Sprite soundOn, soundOff;
    public Image toggleSound;
    DateTimeManager dateTimeManager;
    [HideInInspector]
    public TutorialManager tutorialManager;
    [HideInInspector]
    public KonamiManager konamiManager;
    [HideInInspector]
    public SolutionRecorder solutionRecorder;
    [HideInInspector]
    public SolutionLoader solutionLoader;
    [HideInInspector]
    public StorePacks storePacks;
    AdManager _adManager;
    [HideInInspector]
    public AlertMessage alertMessage;
    [HideInInspector]
    public SwitchLevelPosition switchLevelPosition;
    [HideInInspector]
    public VerifyInternetConnection verifyInternetConnection;
    [HideInInspector]
    public MonoBehaviour mono;
    /// <summary>
    /// Current screen; LevelSelection sets it to packSelection and ClosePanelBuy restores it from
    /// aux.
    /// </summary>
    public Screens screens;
    [HideInInspector]
    public bool finishLevel = false;
    /// <summary>
    /// Screen to return to when the buy panel closes; starts at menu.
    /// </summary>
    [HideInInspector]
    public Screens aux = Screens.menu;
    public bool SaveSolutionSteps = false;
    public Image saveSolutionsBtn;
    public Image level1SwitchBtn;
    public Image level2SwitchBtn;
    public Image ReplaceLevel;
    public Image LevelEditorBtn;
    public GameObject saveLevelBtn;

    void Awake()
    {
        // Created in Awake so it exists before any Start method in the scene runs.
        dateTimeManager = new DateTimeManager();
    }

    // Use this for initialization
    void Start()
    {
        instance = this;
        screens = Screens.menu;

        verifyInternetConnection = VerifyInternetConnection.Create();
        alertMessage = new AlertMessage(HintAlert); 
        inputHandler = gameObject.AddComponent<InputHandler>();
        updateManager = gameObject.AddComponent<UpdateManager>();
        inputHandler.SetInputEnabled(true);
        previewGameObjects = new List<GameObject>();

        // Construction order matters: RemoteConfig takes analytics; StorePacks, LevelPackLoader
        // and PlayerData take the RemoteConfig; and ColorManager needs PlayerData and
        // LevelPackLoader. Each service must therefore be created after the ones passed to it.
        analytics = new Analytics();
        analytics.Init();
        _remoteConfig =  new RemoteConfig(analytics);
        _timeTracker = new TimeTracker(this);
        storePacks = new StorePacks(_remoteConfig);

        levelPackLoader = new LevelPackLoader(this, _remoteConfig);
        playerData = new PlayerData(levelPackLoader, _remoteConfig);
        cameraCalculation = new CameraCalculation();
        backgroundElementManager = new BackgroundElementManager(this);
        undo = new UndoLoader(this);
        loadLevelFromJson = new LoadLevelFromJson(this);
        menuToLevelTransition = new MenuToLevelTransition(this);
        colorManager = new ColorManager(playerData, this, levelPackLoader);
        purchaser = new Purchaser(this, analytics);
        soundManager = SoundManager.Create();
        playServices = new PlayServices(this);
        tutorialManager = TutorialManager.Create(this, playerData);
        konamiManager = KonamiManager.Create(playerData, this);
        solutionRecorder = new SolutionRecorder();
        solutionLoader = new SolutionLoader(this);
        uiButtons = new UIButtons(this, this);

        _adManager = AdManager.Get();
        _adManager.SetGameManager(this);

        // Level-only objects start hidden and the menu shown, matching screens = menu above.
        foreach (GameObject obj in objectsFromLevel) {
            obj.SetActive(false);
        }

        objectFromLevelSelection.SetActive(false);
        objectFromMenu.SetActive(true);
        // Keeps the screen from dimming during play and caps rendering at 60 frames per second.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Application.targetFrameRate = 60;

        // Colours and texts are refreshed last because they read PlayerData, RemoteConfig and the
        // purchaser created above.
        colorManager.SetColorForAllObjects(colorManager.PrimaryColor(), colorManager.SecundaryColor());
        UpdateFillAndText();
        UpdateHintText();

        analytics.SetAppVersionProperty(Application.version);
    }

    public static GameManager GetInstance()
    {
        // Looks the object up by the name GameManager on every call; if no object has that name,
        // obj is null and GetComponent throws.
        GameObject obj = GameObject.Find("GameManager");
        return obj.GetComponent<GameManager>();
    }

    public ILevelFinishAnimator CreateLevelFinishAnimator()
    {
        // The last level gets its own finish animator; either one is registered with UpdateManager
        // and stored in _levelFinishAnimator, replacing the previous one.
        _levelFinishAnimator = playerData.IsLastLevel() ?
                        LastLevelFinishAnimator.Create(this, backgroundElementManager) as ILevelFinishAnimator
                        : LevelFinishAnimator.Create(this, backgroundElementManager) as ILevelFinishAnimator;
        updateManager.registerLevelFinishAnimator(_levelFinishAnimator);
        return _levelFinishAnimator;
    }

    public void CleanLevel()
    {
        // Collects pieces, finish blocks and blocks by tag into one list so CleanList can destroy
        // and empty it, then resets the restart button animation to idle.
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("touchable"))
        {
            list.Add(obj);
        }

        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Finish"))
        {
            list.Add(obj);
        }

        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Blocks"))
        {
            list.Add(obj);
        }

        CleanList(list);

        restart.Play("idle", 0, 0);
    }

    public void CleanBoard(int rows, int columns)
    {
        // x runs over the first dimension up to rows and y over the second up to columns; both
        // must fit board's bounds or indexing throws. Cleared cells are set to null so later
        // checks see them as empty.
        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < columns; y++)
            {
                if (board[x, y] != null)
                {
                    Destroy(board[x, y].gameObject);
                    board[x, y] = null;
                }
            }
        }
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

    public void RemovePreviews()
    {
        // Destroys every preview object and empties previewGameObjects so it can be filled again.
        CleanList(previewGameObjects);
    }

    public void ButtonBackLevel()
    {
        uiButtons.BackLevel();
        soundManager.PlayUITouch();
    }

    public void ButtonNextLevel()
    {        
        uiButtons.NextLevel();
        soundManager.PlayUITouch();
    }

    public void ButtonRestartLevel()
    {
        // RestartLevel, GoToMenu and the other UIButtons methods passed to StartCoroutine return
        // enumerators, so they only run when started this way.
        StartCoroutine(uiButtons.RestartLevel());
        soundManager.PlayUITouch();
    }

    public void ButtonDoUndo()
    {
        uiButtons.ClickUndo();
        soundManager.PlayUITouch();
    }

    public void ButtonHome()
    {
        StartCoroutine(uiButtons.GoToMenu());
        soundManager.PlayUITouch();
    }

    public bool PlayerPlayedAPiece
    {
        get { return _playerPlayedAPiece; }
        set { _playerPlayedAPiece = value; }
    }

    public void LoadStepSolution()
    {
        StartCoroutine(uiButtons.ShowHint());
    }

    public void CleanList(List<GameObject> list)
    {
        // Destroy takes effect at the end of the frame, so the objects still exist until then;
        // clearing the list drops the references immediately.
        foreach (GameObject obj in list)
        {
            Destroy(obj);
        }

        list.Clear();
    }

    public void VerifyArrows()
    {
        // The back arrow shows on any level after the first; the next arrow shows only while
        // CurrentLevel is below UnlockedLevel. For example, current 4 and unlocked 4 hides next.
        if (playerData.CurrentLevel > 0)
        {
            backArrow.SetActive(true);
        }
        else
        {
            backArrow.SetActive(false);
        }

        if (playerData.CurrentLevel < playerData.UnlockedLevel)
        {
            nextArrow.SetActive(true);
        }
        else
        {
            nextArrow.SetActive(false);
        }

        UpdateLevelText();
    }

    public void NoPiecesPlayRestartAnimation()
    {
        // While pieces tagged touchable remain, the button idles; once none remain, it plays
        // Restart.
        if (GameObject.FindGameObjectsWithTag("touchable").Length > 0)
        {
            restart.Play("idle", 0, 0);
            
        }
        else
        {
            restart.Play("Restart", 0, 0);
        }
    }

    public void FinishLevel()
    {
        // Input is disabled before the finish animation starts, so no further moves reach the
        // board during it.
        finishLevel = true;
        inputHandler.SetInputEnabled(false);

        analytics.LogLevelFinish(playerData.CurrentLevel);

        // Picks the finish animator and starts it, then lets AdManager decide on a periodic ad.
        CreateLevelFinishAnimator().Animate();
        _adManager.ShowPeriodicAdIdNeeded();
    }

    public void SaveState()
    {
        playServices.SaveState(playerData);
        analytics.SetCoreUserProperties(playerData);
    }

    public void RestoreSavedGame(SavedGame savedGame)
    {
        // Only a save at least as far ahead as local progress is accepted: an equal UnlockedLevel
        // passes and a lower one is rejected. Colours and progress are refreshed only when
        // UpdateFromSavedGame reports a change.
        if (savedGame.UnlockedLevel < playerData.UnlockedLevel)
        {
            Debug.Log("Could not restore saved game because unlocked level was lower than current.");
            return;
        }

        if (playerData.UpdateFromSavedGame(savedGame))
        {
            UpdateFillAndText();
            colorManager.UpdateColors();
        }

        Debug.Log("Restored: " + SavedGame.ToJson(savedGame));
    }

    /// <summary>
    /// CurrentLevel is zero-based, so level 0 shows as 1.
    /// </summary>
    public void UpdateLevelText() { levelText.text = (playerData.CurrentLevel + 1).ToString(); }

    public void CancelFinishBlockAnimation()
    {
        GameObject[] finishList = GameObject.FindGameObjectsWithTag("Finish");
        foreach (GameObject finishBlock in finishList)
        {
            // Stops each finish block's Animator and sets the colour LoadLevelFromJson uses for
            // finish blocks, so no animated colour remains.
            finishBlock.GetComponent<SpriteRenderer>().color = loadLevelFromJson.finishColor;
            finishBlock.GetComponent<Animator>().enabled = false;
        }
    }

    public void UpdateFillAndText()
    {
        // Casting to float before dividing avoids integer division; with UnlockedLevel 9 and
        // MaxLevel 40 the bar fills 0.25 and the label reads 10.
        progressBarFill.fillAmount = (float) (playerData.UnlockedLevel + 1) / playerData.MaxLevel;
        numberOfLevelMenu.text = "" + (playerData.UnlockedLevel + 1);
    }

    public void LevelSelection()
    {
        screens = Screens.packSelection;
        soundManager.PlayUITouch();
        StartCoroutine(uiButtons.GoToPackSelection());        
    }

    public void PlayUnlockedLevelButton()
    {
        StartCoroutine(uiButtons.PlayUnlockedLevel());
        soundManager.PlayUITouch();
    }

    public void PackBack()
    {
        StartCoroutine(uiButtons.PackBack());
        soundManager.PlayUITouch();
    }
    
    public void OpenPanelBuy()
    {
        uiButtons.OpenPanelBuy();
        soundManager.PlayUITouch();
    }

    public void ClosePanelBuy()
    {
        // Returns to whichever screen was stored in aux before the closing transition runs.
        screens = aux;
        StartCoroutine(uiButtons.ClosePanelBuy());
        soundManager.PlayUITouch();
    }
    
    public void WatchAdHint()
    {
        // Requests a rewarded ad, passing the ad hint amount from RemoteConfig.
        _adManager.ShowRewardedAd(_remoteConfig.GetNumberOfHintsAd());
    }

    public void BuyPack1()
    {
        // Product IDs pack1 to pack3 line up with the price labels UpdateHintText fills.
        purchaser.BuyProductID("pack1");
    }

    public void BuyPack2()
    {
        purchaser.BuyProductID("pack2");
    }

    public void BuyPack3()
    {
        purchaser.BuyProductID("pack3");
    }
    
    public void ManageSound()
    {
        uiButtons.ManageSound();
    }
    
    public void LoginPlayServices()
    {
        playServices.Login();
    }

    public void EnableOrDisableSaveSolution()
    {
        // Each call flips the flag; the button turns green when recording is on and red when it is
        // off.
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

    public void SaveSolution()
    {
        solutionRecorder.SaveInJson();
    }

    public void UpdateHintText()
    {
        // Each group is guarded separately, so a missing service or label skips only its own
        // texts.
        if (playerData != null && hintText !=null && numberOfHintsOnStore != null)
        {
            hintText.text = "HINT(" + playerData.Hints + ")";
            numberOfHintsOnStore.text = "" + playerData.Hints + " HINTS.";
        }
        if (_remoteConfig != null && nHintsAd != null)
        {
            nHintsAd.text = "" + _remoteConfig.GetNumberOfHintsAd() + " HINTS";
            // Pack indices 0 to 2 map to nHintsPack1 to nHintsPack3.
            nHintsPack1.text = "" + _remoteConfig.GetHintAmountPack(0) + " HINTS";
            nHintsPack2.text = "" + _remoteConfig.GetHintAmountPack(1) + " HINTS";
            nHintsPack3.text = "" + _remoteConfig.GetHintAmountPack(2) + " HINTS";
        }
        if (purchaser != null && pricePack1 != null)
        {
            pricePack1.text = purchaser.GetPriceAndCurrency("pack1");
            pricePack2.text = purchaser.GetPriceAndCurrency("pack2");
            pricePack3.text = purchaser.GetPriceAndCurrency("pack3");
        }        
    }

    public void ShowHintMessage(int hintAmount)
    {
        colorManager.UpdateColors();
        StartCoroutine(alertMessage.ShowAlertHints(hintAmount));
    }

    public void SaveLevel1Position()
    {
        // Marks the button green and passes the current level to switchLevelPosition as level 1.
        level1SwitchBtn.color = Color.green;
        switchLevelPosition.GetLevel1Pos(playerData.CurrentLevel);
    }
    public void SaveLevel2Position()
    {
        level2SwitchBtn.color = Color.green;
        switchLevelPosition.GetLevel2Pos(playerData.CurrentLevel);
    }
    public void ReplaceLevelPosition()
    {
        ReplaceLevel.color = Color.green;
        switchLevelPosition.ReplaceLevel(playerData.CurrentLevel);
    }
}
