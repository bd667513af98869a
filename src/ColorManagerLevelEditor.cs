/*
 * Applies the current level's pack colors to the scene. The primary and secondary lists from the
 * pack loader are indexed by the manager's level counter, then every UI image, text and touchable
 * sprite is recolored according to its tag. The manager's pack loader must already exist when this
 * is constructed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorManagerLevelEditor
{
    private LevelPackConfigLevelEditor _lvlPackLoader;
    private LevelEditorManager _lvlEditorManager;
    public Color currentPrimaryColor;
    public Color currentSecundaryColor;

    public ColorManagerLevelEditor(LevelEditorManager lvlEditorManager)
    {
        currentPrimaryColor = new Color();
        currentSecundaryColor = new Color();
        LvlEditorManager = lvlEditorManager;
        LvlPackLoader = _lvlEditorManager.lvlPackLoader;
    }

    public LevelPackConfigLevelEditor LvlPackLoader { get => _lvlPackLoader; set => _lvlPackLoader = value; }
    public LevelEditorManager LvlEditorManager { get => _lvlEditorManager; set => _lvlEditorManager = value; }

    /// <summary>
    /// Indexes the pack list by the global level counter, so the counter has to stay below the
    /// list's count.
    /// </summary>
    public Color PrimaryColor()
    {
        return _lvlPackLoader.colorPrimaryPack[_lvlEditorManager.contador];
    }

    public Color SecundaryColor()
    {
        return _lvlPackLoader.colorSecundaryPack[_lvlEditorManager.contador];
    }

    public void UpdateColors()
    {
        LerpColors();
    }

    public void SetColorForAllObjects(Color primaryColor, Color secundaryColor)
    {
        // The camera background takes the secondary color; tags decide which images take which
        // color, and images tagged "NotChange" keep theirs.
        Camera.main.backgroundColor = secundaryColor;
        var images = Object.FindObjectsOfType<Image>();
        foreach (Image image in images)
        {
            if (image.gameObject.tag == "Image")
            {

                image.color = secundaryColor;
            }
            else if (image.gameObject.tag == "ProgressBar")
            {

                image.color = primaryColor;
            }
            else if (image.gameObject.tag == "ProgressBarFill")
            {
                image.color = secundaryColor;
            }
            else if (image.gameObject.tag == "Logo")
            {

                image.color = secundaryColor;
            }
            else if (image.gameObject.name == "Panel_Buy"){

                image.color = primaryColor;
            }
            else if (image.gameObject.tag == "Buttons")
            {
                // Locked pack or level buttons keep their color; a button with neither component,
                // or with an unlocked one, takes the primary color.
                if (image.gameObject.GetComponent<PackButton>() && (!image.gameObject.GetComponent<PackButton>().locked) || image.gameObject.GetComponent<LevelButton>() && (!image.gameObject.GetComponent<LevelButton>().locked) || !image.gameObject.GetComponent<PackButton>() && !image.gameObject.GetComponent<LevelButton>())
                {
                    image.color = primaryColor;
                }
            }
            else if (image.gameObject.tag != "NotChange")
            {

                image.color = primaryColor;
            }
        }

        var texts = Object.FindObjectsOfType<Text>();
        foreach (Text text in texts)
        {

            text.color = secundaryColor;
        }

        // Runs after the pass over all texts, so texts tagged "TextOut" end up primary rather than
        // secondary.
        var objectsOut = GameObject.FindGameObjectsWithTag("TextOut");
        Text[] textsOut = new Text[objectsOut.Length];
        for (int i = 0; i < objectsOut.Length; i++)
        {
            textsOut[i] = objectsOut[i].GetComponent<Text>();
        }

        foreach (Text text in textsOut)
        {

            text.color = primaryColor;
        }

        var renderers = Object.FindObjectsOfType<SpriteRenderer>();
        foreach (SpriteRenderer renderer in renderers)
        {
            if (renderer.gameObject.tag == "touchable")
            {
                renderer.color = primaryColor;
                // Each touchable piece's child TextMesh number takes the secondary color, the
                // reverse of its sprite.
                renderer.gameObject.GetComponentInChildren<TextMesh>().color = secundaryColor;
            }
        }
        // Records the colors just applied.
        currentPrimaryColor = primaryColor;
        currentSecundaryColor = secundaryColor;
    }

    public void SetColorForObjectsOFLevel(SpriteRenderer spriteRenderer)
    {
        // Only touchable pieces are colored here; goals and other sprites are left as they are.
        if (spriteRenderer.gameObject.tag == "touchable")
        {
            spriteRenderer.color = PrimaryColor();
            spriteRenderer.gameObject.GetComponentInChildren<TextMesh>().color = SecundaryColor();
        }
    }

    /// <summary>
    /// Applies the current level's colors in one step, with no blending between old and new.
    /// </summary>
    public void LerpColors()
    {
        Color primaryNext = PrimaryColor();
        Color secundaryNext = SecundaryColor();
        SetColorForAllObjects(primaryNext, secundaryNext);
    }
}
