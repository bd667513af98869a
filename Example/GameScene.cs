/*
 * Builds the game scene in code so the game's scripts find what they look up by name, path or tag
 * and what their fields expect. Build first makes the prefabs, then a canvas tree, then the
 * manager objects, whose fields are filled from that tree. The helpers each make one kind of
 * object: parented objects, animated UI buttons, TextOut texts, board prefabs, pieces and list
 * buttons. Set writes private fields by reflection. Order matters: aspectRatioObjects is enabled
 * only after its fields are set, and the panels are switched off only after being filled. The
 * overrides read GameManager.instance on each call and return null or empty text while there is
 * none.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene, built in code: the objects that the game's scripts find by name, path or tag,
/// those that their inspector fields hold, and the prefabs they instantiate.
/// </summary>
public class GameScene : ExampleScene
{
    public static GameScene Build()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera sits over (3, 3), facing cells laid out at integer positions; a z of -10
        // keeps it in front of the plane z 0 that Host maps cells onto.
        camera.transform.position = new Vector3(3, 3, -10);

        // Prefabs, outside the scene.
        GameObject block = Prefab("Block", "Blocks");
        // Untagged keeps the preview circle out of tag lookups; Host's CellMark recognises it by
        // its name instead.
        GameObject circle = Prefab("PreviewCircle", "Untagged");
        GameObject goal = Prefab("Goal", "Finish");
        // Only the goal gets an Animator here, since Prefab adds one only to objects tagged
        // Blocks.
        goal.AddComponent<Animator>();
        GameObject piece = Piece<NormalPiece>("Piece", block, circle);
        GameObject warpPiece = Piece<WarpPiece>("WarpPiece", block, circle);
        // The chess piece goes into no field; it is only registered under this Resources path, as
        // in the editor scene.
        GameObject chessPiece = Prefab("ChessPiece", "Untagged");
        chessPiece.AddComponent<BackgroundElement>();
        Resources.Register("Prefabs/Level/ChessPiece", chessPiece);
        // The out parameters hand back the button's Text and Image so the script's fields can
        // point at them.
        GameObject packButton = ListButton("PackButton", "PackNumber", out Text packText, out Image packImage);
        PackButton packScript = packButton.AddComponent<PackButton>();
        packScript.txt_Pack = packText;
        packScript.img = packImage;
        GameObject levelButton = ListButton("LevelButton", "LevelNumber", out Text levelText, out Image levelImage);
        LevelButton levelScript = levelButton.AddComponent<LevelButton>();
        levelScript.txt_Level = levelText;
        levelScript.img = levelImage;

        // The canvas: the top panel with the tutorial and the level number, the menu, the level
        // buttons, the store, the alerts and the level selection.
        Transform canvas = Make("Canvas").transform;
        // fundo_cima is part of the path TutorialStart looks up, and aspectRatioObjects sizes it
        // under the same field name.
        GameObject top = Make("fundo_cima", canvas);
        top.AddComponent<RectTransform>();
        GameObject tutorial = Make("Tutorial", top.transform);
        // Each name under Tutorial must match a path in TutorialStart, or its Find returns null
        // and Start throws.
        GameObject tutorial1 = AnimatedText("Tutorial1", tutorial.transform, "TAP THE SQUARE");
        GameObject square = Make("Square1", tutorial1.transform);
        square.AddComponent<Image>();
        square.AddComponent<Animator>();
        // Retagged Untagged so the digit on the square is not among the TextOut texts that get the
        // primary colour.
        AnimatedText("Text", square.transform, "1").tag = "Untagged";
        AnimatedText("Tutorial2", tutorial.transform, "NOW SWIPE TOWARD THE GOAL");
        AnimatedText("Tutorial3", tutorial.transform, "WRONG WAY! RESTART");
        GameObject levelNumber = AnimatedText("txt_Level", top.transform, "1");
        GameObject backArrow = Button("BackArrow", top.transform);
        GameObject nextArrow = Button("NextArrow", top.transform);
        GameObject levelBoard = Make("LevelBoard", canvas);
        levelBoard.AddComponent<RectTransform>();

        GameObject menu = Make("Menu", canvas);
        GameObject progressBar = Make("ProgressBar", menu.transform);
        // The bar and its fill are found by tag; the fill gets its Image only further down, where
        // GameManager's field is set.
        progressBar.tag = "ProgressBar";
        progressBar.AddComponent<Image>();
        GameObject progressFill = Make("ProgressBarFill", progressBar.transform);
        progressFill.tag = "ProgressBarFill";
        Text numberOfLevelMenu = AddText(Make("NumberOfLevelMenu", menu.transform), "1");
        numberOfLevelMenu.tag = "TextOut";
        GameObject storeButton = Button("StoreButton", menu.transform);
        GameObject levelSelectionButton = Button("LevelSelectionButton", menu.transform);
        GameObject creditsButton = Button("CreditsButton", menu.transform);
        Button("PlayButton", menu.transform);
        Button("SignInButton", menu.transform);
        GameObject soundButton = Button("SoundButton", menu.transform);
        // Three Konami colliders on y -1: for i from 1 to 3, 2 * i - 1 gives x positions 1, 3 and
        // 5.
        for (int i = 1; i <= 3; i++)
        {
            GameObject konami = Make("Konami" + i, menu.transform);
            konami.tag = "Konami";
            konami.AddComponent<BoxCollider2D>();
            konami.transform.position = new Vector3(2 * i - 1, -1, 0);
        }

        GameObject undo = Button("Undo", canvas);
        GameObject restart = Button("Restart", canvas);
        GameObject home = Button("Home", canvas);
        GameObject hint = Button("Hint", canvas);
        Text hintText = AddText(Make("HintText", hint.transform), "");

        GameObject panelBuy = Button("Panel_Buy", canvas);
        Text numberOfHintsOnStore = AddText(Make("NumberOfHintsOnStore", panelBuy.transform), "");
        // Index i holds pack i + 1: BuyPack1's price and hint count go to prices[0] and
        // packHints[0], which become pricePack1 and nHintsPack1.
        Text[] prices = new Text[3];
        Text[] packHints = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject buy = Button("BuyPack" + (i + 1), panelBuy.transform);
            prices[i] = AddText(Make("PricePack" + (i + 1), buy.transform), "");
            packHints[i] = AddText(Make("HintsPack" + (i + 1), buy.transform), "");
        }
        // WatchAd is made inline because only its HintsAd text is kept.
        Text nHintsAd = AddText(Make("HintsAd", Button("WatchAd", panelBuy.transform).transform), "");
        GameObject backgroundPanelBuy = Button("BackgroundPanelBuy", canvas);
        backgroundPanelBuy.tag = "Image";
        // The panel and its backdrop are switched off after being filled; Host's Find still
        // reaches them because the canvas they hang under stays active.
        panelBuy.SetActive(false);
        backgroundPanelBuy.SetActive(false);

        GameObject hintAlert = Make("HintAlert", canvas);
        hintAlert.AddComponent<Animator>();
        AddText(Make("HintAlertText", hintAlert.transform), "");
        hintAlert.SetActive(false);
        GameObject winning = AnimatedText("Winning", canvas, "YOU WON! THANKS FOR PLAYING");
        winning.SetActive(false);

        GameObject fade = Make("FadeBetweenModes", canvas);
        FadeBetweenModes fadeBetweenModes = fade.AddComponent<FadeBetweenModes>();
        GameObject fadeImage = Make("FadeImage", fade.transform);
        // The fade image is tagged NotChange and left inactive, while FadeBetweenModes holds both
        // its Image and its Animator.
        fadeImage.tag = "NotChange";
        fadeBetweenModes.fadeImage = fadeImage.AddComponent<Image>();
        fadeBetweenModes.animation = fadeImage.AddComponent<Animator>();
        fadeImage.SetActive(false);

        GameObject packSelectionObject = Make("PackSelection", canvas);
        PackSelection packSelection = packSelectionObject.AddComponent<PackSelection>();
        packSelection.btn_pack_prefab = packButton;
        packSelection.btn_level_prefab = levelButton;
        // packs holds a GameObject while contentNiveis holds a RectTransform, which is why the two
        // lists are assigned in different ways.
        packSelection.packs = Make("PackList", packSelectionObject.transform);
        packSelection.packs.AddComponent<RectTransform>();
        GameObject levelList = Make("LevelList", packSelectionObject.transform);
        packSelection.contentNiveis = levelList.AddComponent<RectTransform>();
        GameObject packBack = Button("PackBackButton", packSelectionObject.transform);
        packSelectionObject.SetActive(false);

        GameObject logo = Make("Logo", canvas);
        logo.tag = "Logo";
        logo.AddComponent<Image>();
        logo.SetActive(false);
        GameObject creditsObject = Make("Credits", canvas);
        creditsObject.AddComponent<Text>().text = "A PUZZLE GAME. THANKS FOR PLAYING!";
        // The credits text is set but its Text is disabled, so UiText, which lists only enabled
        // Texts, leaves it out.
        creditsObject.GetComponent<Text>().enabled = false;
        creditsObject.AddComponent<Animator>();
        credits creditsScript = creditsObject.AddComponent<credits>();

        // Objects outside the canvas.
        GameObject gameManagerObject = Make("GameManager");
        GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
        // Set looks the field up by its exact name, so a renamed field makes GetField return null
        // and the call throw.
        Set(creditsScript, "gameManager", gameManager);
        Set(creditsScript, "logo", logo);
        GameObject levelHolder = Make("LevelGameObjectsHolder");
        GameObject backgroundHolder = Make("BackgroundGameObjectsHolder");
        // An empty object outside the canvas that is used only as objectFromLevelSelection.
        GameObject levelSelection = Make("LevelSelection");

        GameObject adObject = Make("AdManager");
        AdManager adManager = adObject.AddComponent<AdManager>();
        // The ad panel and its dark background hang under the canvas, but AdManager, which sits
        // outside it, holds them.
        adManager.darkBackGround = Make("DarkBackground", canvas);
        adManager.newAdsPanel = Make("NewAdsPanel", canvas);
        adManager.newAdsPanelAnimator = adManager.newAdsPanel.AddComponent<Animator>();
        adManager.priceInformation = AddText(Make("PriceInformation", adManager.newAdsPanel.transform), "");
        adManager.darkBackGround.SetActive(false);
        adManager.newAdsPanel.SetActive(false);

        // The level designer's buttons, which the game scene keeps hidden.
        GameObject devTools = Make("DevTools", canvas);
        // DevTools is switched off only after these buttons exist, so GameManager still gets an
        // Image for each one.
        gameManager.saveSolutionsBtn = Button("SaveSolutions", devTools.transform).GetComponent<Image>();
        gameManager.level1SwitchBtn = Button("Level1Switch", devTools.transform).GetComponent<Image>();
        gameManager.level2SwitchBtn = Button("Level2Switch", devTools.transform).GetComponent<Image>();
        gameManager.ReplaceLevel = Button("ReplaceLevel", devTools.transform).GetComponent<Image>();
        gameManager.LevelEditorBtn = Button("LevelEditor", devTools.transform).GetComponent<Image>();
        // saveLevelBtn is held as the GameObject, while the others are held as their Image.
        gameManager.saveLevelBtn = Button("SaveLevel", devTools.transform);
        devTools.SetActive(false);

        gameManager.winning = winning;
        gameManager.HintAlert = hintAlert;
        // undo, restart, home and hint are in both arrays; objectsFromLevel also has the level
        // number and the two arrows.
        gameManager.objectsFromLevel = new[] { undo, restart, home, hint, levelNumber, backArrow, nextArrow };
        gameManager.bottomObjects = new[] { undo, restart, home, hint };
        gameManager.objectFromMenu = menu;
        gameManager.objectFromLevelSelection = levelSelection;
        gameManager.rangeElementBlock_prefab = piece;
        gameManager.warpElementPrefab = warpPiece;
        gameManager.finish_prefab = goal;
        gameManager.extensionBlock_prefab = block;
        gameManager.panelBuy = panelBuy;
        gameManager.backgroundPanelBuy = backgroundPanelBuy;
        // The background holder fills both chessBoard and backgroundGameObjectsHolder, so the two
        // fields refer to one object.
        gameManager.chessBoard = backgroundHolder;
        gameManager.numberOfLevelMenu = numberOfLevelMenu;
        gameManager.hintText = hintText;
        gameManager.numberOfHintsOnStore = numberOfHintsOnStore;
        // The level number is held twice: as its Text here and as the GameObject in
        // currentLevelText.
        gameManager.levelText = levelNumber.GetComponent<Text>();
        gameManager.pricePack1 = prices[0];
        gameManager.pricePack2 = prices[1];
        gameManager.pricePack3 = prices[2];
        gameManager.nHintsPack1 = packHints[0];
        gameManager.nHintsPack2 = packHints[1];
        gameManager.nHintsPack3 = packHints[2];
        gameManager.nHintsAd = nHintsAd;
        gameManager.progressBarFill = progressFill.AddComponent<Image>();
        gameManager.backArrow = backArrow;
        gameManager.nextArrow = nextArrow;
        gameManager.levelGameObjectsHolder = levelHolder;
        gameManager.backgroundGameObjectsHolder = backgroundHolder;
        gameManager.info_btn = creditsButton;
        gameManager.board_Btn = levelSelectionButton;
        gameManager.store_Btn = storeButton;
        gameManager.packs = packSelection;
        // restart was made by Button, so it has the Animator this field takes.
        gameManager.restart = restart.GetComponent<Animator>();
        gameManager.fadeBetweenModes = fadeBetweenModes;
        gameManager.currentLevelText = levelNumber;
        // Sprites are made in code and named so that UiText's sprite entry reads soundOn or
        // soundOff.
        gameManager.soundOn = new Sprite { name = "soundOn" };
        gameManager.soundOff = new Sprite { name = "soundOff" };
        gameManager.toggleSound = soundButton.GetComponent<Image>();

        // Its Awake sizes the objects at once, so it is switched on once its fields are set.
        GameObject aspectObject = Make("AspectRatioObjects");
        aspectObject.SetActive(false);
        aspectRatioObjects aspect = aspectObject.AddComponent<aspectRatioObjects>();
        aspect.btn_level_prefab = levelButton;
        aspect.btn_pack_prefab = packButton;
        // These casts rely on AddComponent<RectTransform> having replaced each object's Transform;
        // an object made without one would throw InvalidCastException here.
        aspect.undo = (RectTransform)undo.transform;
        aspect.restart = (RectTransform)restart.transform;
        aspect.home = (RectTransform)home.transform;
        aspect.hint = (RectTransform)hint.transform;
        aspect.levelBoard = (RectTransform)levelBoard.transform;
        // content and levelsContent are the pack list and level list that PackSelection also
        // holds.
        aspect.content = (RectTransform)packSelection.packs.transform;
        aspect.backBtn = (RectTransform)packBack.transform;
        aspect.levelsContent = packSelection.contentNiveis as RectTransform;
        aspect.fundo_cima = (RectTransform)top.transform;
        aspectObject.SetActive(true);

        // Added last, so its Start runs in the frames Program steps after Build, when the tutorial
        // texts already exist.
        Make("TutorialStart").AddComponent<TutorialStart>();
        // The scene keeps no state; its overrides go through GameManager.instance.
        return new GameScene();
    }

    public override GameObject[,] Board
    {
        // Null while no GameManager has set instance, and then BoardText prints no board.
        get { return GameManager.instance?.board; }
    }

    public override string ScreenName
    {
        // Empty text before a GameManager exists.
        get { return GameManager.instance == null ? "" : GameManager.instance.screens.ToString(); }
    }

    public override string Colours
    {
        get
        {
            ColorManager colours = GameManager.instance?.colorManager;
            if (colours == null)
            {
                return "";
            }
            // Unlike the editor scene, this adds the camera background; Camera.main depends on the
            // MainCamera tag set at the start of Build.
            return "primary " + Hex(colours.currentPrimaryColor) + ", secondary " + Hex(colours.currentSecundaryColor)
                + ", background " + Hex(Camera.main.backgroundColor);
        }
    }

    /// <summary>
    /// In Unity the tutorial texts wait unseen in their animations' first state; here they are
    /// hidden once TutorialManager.Create has found them, in the first frame.
    /// </summary>
    class TutorialStart : MonoBehaviour
    {
        void Start()
        {
            foreach (string name in new[] { "Tutorial1", "Tutorial2", "Tutorial3" })
            {
                // GameObject.Find skips inactive objects, so the texts must still be active when
                // Start runs; if one is missing, SetActive is called on null and throws.
                GameObject.Find("Canvas/fundo_cima/Tutorial/" + name).SetActive(false);
            }
        }
    }

    static GameObject Make(string name, Transform parent = null)
    {
        var obj = new GameObject(name);
        // A null parent leaves the object at the scene root.
        obj.transform.parent = parent;
        return obj;
    }

    // A UI button: an Image with an Animator, on a RectTransform.
    static GameObject Button(string name, Transform parent)
    {
        GameObject obj = Make(name, parent);
        obj.AddComponent<RectTransform>();
        obj.AddComponent<Image>();
        obj.AddComponent<Animator>();
        return obj;
    }

    static Text AddText(GameObject obj, string text)
    {
        Text label = obj.AddComponent<Text>();
        label.text = text;
        return label;
    }

    // A text drawn on the background, which ColorManager gives the primary colour.
    static GameObject AnimatedText(string name, Transform parent, string text)
    {
        GameObject obj = Make(name, parent);
        obj.tag = "TextOut";
        AddText(obj, text);
        obj.AddComponent<Animator>();
        return obj;
    }

    static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = Simulation.CreatePrefab(name);
        prefab.tag = tag;
        prefab.AddComponent<SpriteRenderer>();
        // Of the tags passed in this file, only Blocks gets an Animator here; Piece gives the
        // pieces their own.
        if (tag == "Blocks")
        {
            prefab.AddComponent<Animator>();
        }
        return prefab;
    }

    // A piece: the sprite, its collider and animator, and the child that shows its range.
    static GameObject Piece<T>(string name, GameObject block, GameObject circle) where T : Box
    {
        // Pieces are tagged touchable; Host's CellMark tells normal and warp pieces apart by their
        // script type, writing w for WarpPiece.
        GameObject prefab = Prefab(name, "touchable");
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<Animator>();
        var label = new GameObject("Text");
        label.transform.parent = prefab.transform;
        // Normal and warp pieces share the one block and preview circle prefabs through these
        // fields.
        T box = prefab.AddComponent<T>();
        box.text = label.AddComponent<TextMesh>();
        box.prefabBox = block.transform;
        box.previewCircle = circle;
        return prefab;
    }

    // A pack or level button of the level selection: an Image tagged Buttons and its number.
    static GameObject ListButton(string name, string textName, out Text text, out Image image)
    {
        GameObject prefab = Simulation.CreatePrefab(name);
        // Pack and level buttons share the Buttons tag; only the text child's name, PackNumber or
        // LevelNumber, tells them apart.
        prefab.tag = "Buttons";
        prefab.AddComponent<RectTransform>();
        image = prefab.AddComponent<Image>();
        var label = new GameObject(textName);
        label.transform.parent = prefab.transform;
        text = label.AddComponent<Text>();
        return prefab;
    }

    // credits keeps its references in private serialized fields, which the inspector sets in Unity.
    static void Set(object target, string field, object value)
    {
        // NonPublic | Instance finds private fields declared on the runtime type itself; a private
        // field declared only on a base class would not be found.
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }
}
