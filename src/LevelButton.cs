/*
 * Represents one button in the level selection list. Init stores the zero-based level, displays it
 * one-based and greys the button out when the level is above the unlocked level. A click switches
 * the game to the level screen. For an unlocked level it also fades the menu, saves the chosen
 * level, removes the selection UI and starts the menu-to-level transition.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelButton : MonoBehaviour
{

    public Text txt_Level;
    public Image img;

    public int level;
    public bool locked;

    [HideInInspector]
    public GameManager gameManager;
    [HideInInspector]
    public PackSelection packs;

    MonoBehaviour mono;
    
    private float timeForFade = 0.25f;

    // Use this for initialization
    void Start()
    {

        gameManager = GameManager.instance;
        packs = FindObjectOfType<PackSelection>();
        mono = gameManager.GetComponent<MonoBehaviour>();

    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Init(int level, int unlockedLevel)
    {

        this.level = level;
        txt_Level.text = ( level + 1).ToString();

        // Example: with unlockedLevel 3, levels 0 to 3 stay open and level 4, shown as "5", is
        // locked; Init only ever sets locked to true and never clears it.
        if (unlockedLevel < level)
        {
            this.locked = true;
        }


        if (locked)
        {

            this.txt_Level.color = new Color32(150, 150, 150, 255);
            this.img.color = new Color32(120, 120, 120, 255);

        }
    }

    public void Click()
    {

        gameManager.screens = GameManager.Screens.level;
        StartCoroutine(SelectLevel());

        gameManager.soundManager.PlayUITouch();
    }

    private IEnumerator SelectLevel()
    {

        //outro do layer níveis
        if(!locked)
        {
            
            gameManager.uiButtons.FadeAnimation();

            yield return new WaitForSeconds(timeForFade);

            gameManager.playerData.CurrentLevel = level;
            PlayerPrefs.Save();

            packs.DeleteLevelSelectionButtons();
            packs.contentNiveis.gameObject.SetActive(false);
            packs.niveis = false;
            gameManager.objectFromMenu.SetActive(false);
            gameManager.packs.gameObject.SetActive(false);
            gameManager.StartCoroutine(gameManager.menuToLevelTransition.BeginTransition(mono, gameManager.playerData.CurrentLevel));
        }
        
        // This runs for locked and unlocked buttons alike, so every click flips the visibility of
        // the Konami objects.
        gameManager.konamiManager.OnOffKonamiObjects();

        //empurrar para mundo do nivel já
        gameManager.screens = GameManager.Screens.level;

    }
}
