using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pack on the level selection screen; opening it lists the pack's levels.
/// </summary>
public class PackButton : MonoBehaviour
{
    public Text txt_Pack;
    public Image img;

    public int pack;
    public bool locked;

    private int firstLevel;
    private int levelCount;

    /// <summary>
    /// pack is zero-based, while the label shows pack + 1. firstLevel is the zero-based index of the
    /// pack's first level among all levels.
    /// </summary>
    public void Init(int pack, int firstLevel, int levelCount, int unlockedLevel)
    {
        this.pack = pack;
        this.firstLevel = firstLevel;
        this.levelCount = levelCount;
        txt_Pack.text = (pack + 1).ToString();

        // A pack is open once its first level is playable.
        locked = firstLevel > unlockedLevel;

        // The same greys as a locked LevelButton; ColorManager leaves locked buttons as they are.
        if (locked)
        {
            txt_Pack.color = new Color32(150, 150, 150, 255);
            img.color = new Color32(120, 120, 120, 255);
        }
    }

    /// <summary>
    /// The touch sound plays for a locked pack too, as it does for a locked level.
    /// </summary>
    public void Click()
    {
        if (!locked)
        {
            PackSelection.packsScript.OpenPack(firstLevel, levelCount);
        }

        GameManager.instance.soundManager.PlayUITouch();
    }
}
