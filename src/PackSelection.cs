using System.Collections;
using UnityEngine;

/// <summary>
/// The level selection screen: a list of packs and, once a pack is opened, the list of its
/// levels. packsScript is the one UIButtons.PackBack steps back through.
/// </summary>
public class PackSelection : MonoBehaviour
{
    public static PackSelection packsScript;

    public GameObject btn_pack_prefab, btn_level_prefab;
    /// <summary>
    /// The pack list; its PackButtons are made by Init.
    /// </summary>
    public GameObject packs;
    /// <summary>
    /// The level list; it holds only the LevelButtons of the open pack.
    /// </summary>
    public Transform contentNiveis;
    /// <summary>
    /// True while the level list of a pack is open.
    /// </summary>
    public bool niveis;

    private float timeBetweenFade = 0.25f;

    /// <summary>
    /// Shows the pack list afresh: one PackButton per pack of the level pack loader, locked when the
    /// pack's first level is above the unlocked level.
    /// </summary>
    public void Init()
    {
        packsScript = this;
        GameManager gameManager = GameManager.instance;
        LevelPackLoader levelPackLoader = gameManager.levelPackLoader;

        // Buttons from an earlier visit are removed, so the list never holds a pack twice.
        foreach (Transform child in packs.transform)
        {
            if (child.GetComponent<PackButton>() != null)
            {
                Destroy(child.gameObject);
            }
        }
        DeleteLevelSelectionButtons();
        packs.SetActive(true);
        contentNiveis.gameObject.SetActive(false);
        niveis = false;

        // Levels are numbered across all packs, so each pack starts where the ones before it end.
        int firstLevel = 0;
        for (int pack = 0; pack < levelPackLoader.GetPacksCount(); pack++)
        {
            int levelCount = levelPackLoader.LoadLevelPackConfig(pack).levels.Count;

            GameObject button = Instantiate(btn_pack_prefab);
            button.name = "Pack" + (pack + 1);
            button.transform.parent = packs.transform;
            button.GetComponent<PackButton>().Init(pack, firstLevel, levelCount, gameManager.playerData.UnlockedLevel);

            firstLevel += levelCount;
        }
    }

    /// <summary>
    /// Opens the level list of a pack behind a fade, as the other screen changes do.
    /// </summary>
    public void OpenPack(int firstLevel, int levelCount)
    {
        StartCoroutine(ShowLevels(firstLevel, levelCount));
    }

    private IEnumerator ShowLevels(int firstLevel, int levelCount)
    {
        GameManager gameManager = GameManager.instance;

        gameManager.uiButtons.FadeAnimation();
        // The lists swap while the fade covers the screen.
        yield return new WaitForSeconds(timeBetweenFade);

        packs.SetActive(false);
        contentNiveis.gameObject.SetActive(true);
        DeleteLevelSelectionButtons();

        for (int level = firstLevel; level < firstLevel + levelCount; level++)
        {
            GameObject button = Instantiate(btn_level_prefab);
            // Named after the number it shows, which is one more than the level index.
            button.name = "Level" + (level + 1);
            button.transform.parent = contentNiveis;
            button.GetComponent<LevelButton>().Init(level, gameManager.playerData.UnlockedLevel);
        }

        niveis = true;
        gameManager.screens = GameManager.Screens.levelSelection;
        // Locked buttons keep the grey LevelButton.Init gave them; the rest take the colours.
        gameManager.colorManager.SetColorForAllObjects(gameManager.colorManager.PrimaryColor(), gameManager.colorManager.SecundaryColor());
    }

    /// <summary>
    /// Destroys the open pack's level buttons; Destroy takes effect at the end of the frame.
    /// </summary>
    public void DeleteLevelSelectionButtons()
    {
        foreach (Transform child in contentNiveis)
        {
            Destroy(child.gameObject);
        }
    }
}
