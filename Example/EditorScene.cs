/*
 * Builds the level editor scene in code and wraps it for the host. Build creates the camera and
 * registers the chess piece under a Resources path. It makes the block, preview circle and finish
 * prefabs and passes them, with the two piece prefabs and the canvas children, to a new
 * LevelEditorManager through its public fields. Piece builds each piece prefab around a
 * BoxLevelEditor subclass, and Child hangs the UI objects under the canvas. The returned scene
 * keeps only the manager, and its three overrides read from it on each call, so they report
 * whatever state it holds at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level editor scene built in code: the camera, the holders, "LevelEditorManager" with its
/// inspector fields, its UI and the prefabs of the editor's pieces.
/// </summary>
public class EditorScene : ExampleScene
{
    /// <summary>
    /// The manager Build created; every override below reads its values through this field.
    /// </summary>
    LevelEditorManager _manager;

    public static EditorScene Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // A z of -10 puts the camera in front of the plane z 0, the plane onto which Host maps
        // board cells.
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject chessPiece = Simulation.CreatePrefab("ChessPiece");
        chessPiece.AddComponent<SpriteRenderer>();
        chessPiece.AddComponent<BackgroundElement>();
        // The chess piece goes into no manager field; it is only registered under this Resources
        // path.
        Resources.Register("Prefabs/Level/ChessPiece", chessPiece);

        GameObject block = Simulation.CreatePrefab("Block");
        // The Blocks tag is what Host's CellMark prints as #, for this prefab and for its copies.
        block.tag = "Blocks";
        block.AddComponent<SpriteRenderer>();
        GameObject circle = Simulation.CreatePrefab("PreviewCircle");
        circle.AddComponent<SpriteRenderer>();
        GameObject goal = Simulation.CreatePrefab("Finish");
        goal.tag = "Finish";
        goal.AddComponent<SpriteRenderer>();
        goal.AddComponent<Animator>();

        var manager = new GameObject("LevelEditorManager").AddComponent<LevelEditorManager>();
        // Both pieces share the one block and preview circle prefabs: normal pieces get the tag
        // touchable and warp pieces the tag warp.
        manager.normalElementPrefab = Piece<NormalElementLevelEditor>("NormalElement", "touchable", block, circle);
        manager.warpElementPrefab = Piece<WarpElementLevelEditor>("WarpElement", "warp", block, circle);
        manager.finish_prefab = goal;
        manager.extensionBlock_prefab = block;
        manager.levelGameObjectsHolder = new GameObject("LevelGameObjectsHolder");
        manager.backgroundGameObjectsHolder = new GameObject("BackgroundGameObjectsHolder");
        manager.previewGameObjects = new List<GameObject>();

        // No Canvas component is added; the children only carry the Text, Image and InputField
        // components the manager's fields take, and InputField is the name the host's type command
        // looks up.
        GameObject canvas = new GameObject("Canvas");
        manager.levelIndex = Child(canvas, "levelIndex").AddComponent<Text>();
        manager.saveSolutionsBtn = Child(canvas, "SaveSolutionButton").AddComponent<Image>();
        manager.LevelEditorBtn = Child(canvas, "LevelEditorButton").AddComponent<Image>();
        manager.level1SwitchBtn = Child(canvas, "Level1SwitchButton").AddComponent<Image>();
        manager.level2SwitchBtn = Child(canvas, "Level2SwitchButton").AddComponent<Image>();
        manager.ReplaceLevel = Child(canvas, "ReplaceLevelButton").AddComponent<Image>();
        // saveLevelBtn holds the GameObject itself, unlike the other buttons, which are held as
        // their Image, so its Image is added on a separate line.
        manager.saveLevelBtn = Child(canvas, "SaveLevelButton");
        manager.saveLevelBtn.AddComponent<Image>();
        manager.inputField = Child(canvas, "InputField").AddComponent<InputField>();

        return new EditorScene { _manager = manager };
    }

    /// <summary>
    /// A piece prefab: sprite, collider, its number as a TextMesh child, and the script's tag field
    /// set as in the inspector, since OnEnable puts that tag back on each copy.
    /// </summary>
    static GameObject Piece<T>(string name, string tag, GameObject block, GameObject circle) where T : BoxLevelEditor
    {
        GameObject piece = Simulation.CreatePrefab(name);
        piece.tag = tag;
        piece.AddComponent<SpriteRenderer>();
        piece.AddComponent<BoxCollider2D>();
        // The Text child holds the TextMesh that shows the piece's number.
        GameObject number = new GameObject("Text");
        number.transform.parent = piece.transform;
        T box = piece.AddComponent<T>();
        box.text = number.AddComponent<TextMesh>();
        // This sets the script's own tag field, which is separate from the GameObject tag set
        // above; the two take the same value.
        box.tag = tag;
        box.prefabBox = block.transform;
        box.previewCircle = circle;
        return piece;
    }

    /// <summary>
    /// A new object sits at the origin, and setting transform.parent keeps that world position.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// The manager's own array, so the host prints whatever grid it holds, or no board when it is
    /// null.
    /// </summary>
    public override GameObject[,] Board { get { return _manager.board; } }

    public override string ScreenName
    {
        get
        {
            // With input enabled and recording on, this gives "editor play recording"; with both
            // off, it gives "editor edit".
            return "editor " + (_manager.inputHandler.inputEnabled ? "play" : "edit") +
                (_manager.SaveSolutionSteps ? " recording" : "");
        }
    }

    public override string Colours
    {
        get
        {
            // Hex drops alpha, so a primary colour of (1, 0, 1) reads as #FF00FF.
            return "primary " + Hex(_manager.colorManager.currentPrimaryColor) +
                ", secondary " + Hex(_manager.colorManager.currentSecundaryColor);
        }
    }
}
