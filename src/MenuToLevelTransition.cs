/*
 * Runs the menu-to-game transition in timed steps. After 0.4 s it shows the level number and plays
 * the button animations, but only once more than one level is unlocked. After two more 0.4 s
 * pauses it activates the bottom objects, then loads the chosen level and waits for the load to
 * finish. When the unlocked level is still 0, the first-level tutorial starts 0.5 s after loading.
 */
using UnityEngine;
using System.Collections;

public class MenuToLevelTransition
{
    private GameManager _gameManager;
    public GameManager GameManager
    {
        get { return _gameManager; }
        set { _gameManager = value; }
    }
    public MenuToLevelTransition(GameManager gameManager)
    {
        this.GameManager = gameManager;
    }
    public IEnumerator BeginTransition(MonoBehaviour mono, int level)
    {
        _gameManager.colorManager.UpdateColors();

        if (_gameManager.playerData.UnlockedLevel > 1) // Codigo para aparecer numero de fase
        {
            yield return new WaitForSeconds(0.4f);
            _gameManager.currentLevelText.SetActive(true);
            _gameManager.colorManager.UpdateColors();

            // The object named "txt_Level" plays the level-number animation and every other item
            // plays the button animation; each one must have an Animator.
            foreach (var item in _gameManager.objectsFromLevel)
            {
                if (item.name != "txt_Level")
                    item.GetComponent<Animator>().Play("ButtonAnim", 0, 0f);
                else
                    item.GetComponent<Animator>().Play("LevelNumberAnim", 0, 0f);
			}

            _gameManager.VerifyArrows();
        }

        yield return new WaitForSeconds(0.4f);
        foreach (var item in _gameManager.bottomObjects)
        {
            item.SetActive(true);
        }

        _gameManager.colorManager.UpdateColors();

        yield return new WaitForSeconds(0.4f);

        _gameManager.colorManager.UpdateColors();

        // level is an index into the flat list of level names, shared by all packs.
        string levelToLoad = _gameManager.levelPackLoader.levelNames[level];
        _gameManager.solutionLoader.ReadSolution(levelToLoad);

        yield return mono.StartCoroutine(_gameManager.loadLevelFromJson.LoadFromJson(levelToLoad, mono));
        yield return new WaitForSeconds(0.5f);
		if (_gameManager.playerData.UnlockedLevel == 0)
			mono.StartCoroutine (_gameManager.tutorialManager.firstLevelTutorial ());
    }
}
