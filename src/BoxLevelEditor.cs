/*
 * Base behaviour for a numbered board piece that can be extended once. It caches its manager and
 * starting tag and shows its range as text. It switches between a live, clickable piece and a
 * spent piece tagged "Blocks", while subclasses supply the extension and preview logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxLevelEditor : MonoBehaviour
{
    public int extendBox;
    public Transform prefabBox;
    public TextMesh text;
    public bool DidExtension;
    public bool finishedLevel;
    public GameObject previewCircle;
    Color32 color;

    public string tag;

    [HideInInspector]
    public LevelEditorManager lvlEditorManager;
    [HideInInspector]
    public Vector3 dirAux;
    public void Initialize()
    {
        color = GetComponent<SpriteRenderer>().color;
        lvlEditorManager = LevelEditorManager.GetInstance();
        // Keeps the starting tag so that re-enabling the piece can restore it after it was
        // retagged "Blocks".
        tag = this.gameObject.tag;
    }
    public void Init(int range)
    {
        extendBox = range;
        text.text = range.ToString();
    }

    public virtual void ExtendBox(Vector3 dir)
    {
    }

    public void OnEnable()
    {
        ReplaceThisToExtensionBlock(true);

    }

    public void ReplaceThisToExtensionBlock(bool enable)
    {
        DidExtension = !enable;
        GetComponent<BoxCollider2D>().enabled = enable;
        enabled = enable;
        if (enable)
        {
            this.gameObject.tag = tag;
        }
        else
        {
            this.gameObject.tag = "Blocks";
        }
    }

    public void DisableText(bool enable)
    {
        text.gameObject.SetActive(enable);
    }

    public virtual void Preview()
    {
    }

    public virtual void PreviewFunc(Vector3 dir)
    {
    }
}
