/*
 * Drives the on-screen tutorial by showing, fading and hiding UI objects under
 * Canvas/fundo_cima/Tutorial. Create builds the component on a new GameObject and looks those
 * objects up by path, so they must exist in the scene. The IEnumerator methods are coroutines and
 * must be started with StartCoroutine. They switch modes between tap, piece and wrong, while
 * FinishTutorial returns to tap and DisableAllObjects hides everything and sets idle.
 * mustPlayFromBeginnig stays true from a level tutorial or a wrong move until FinishTutorial or
 * DisableAllObjects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class TutorialManager : MonoBehaviour {

    public GameManager gameManager;

    public  PlayerData playerData;

    public GameObject backgroundTutorial;

    public GameObject firstTutorialText;

    public GameObject squareFirstTutorial;

    public GameObject textSquareTutorial;

    public GameObject pieceTutorial;

    public GameObject wrongWayTutorial;

    public bool mustPlayFromBeginnig;

    public Modes modes;

    /// <summary>
    /// Set to tap by the level tutorials and FinishTutorial, to piece when the piece hint shows, to
    /// wrong when the wrong-way hint shows, and to idle when every object is hidden.
    /// </summary>
    public enum Modes { tap, piece, wrong, idle }

    public static TutorialManager Create(GameManager gameManager, PlayerData playerData) {
        GameObject gameObject = new GameObject();
        TutorialManager tutorialManager = gameObject.AddComponent<TutorialManager>();
        tutorialManager.gameManager = gameManager;
        tutorialManager.playerData = playerData;
        tutorialManager.backgroundTutorial = GameObject.Find("Canvas/fundo_cima/Tutorial");
        tutorialManager.firstTutorialText = GameObject.Find("Canvas/fundo_cima/Tutorial/Tutorial1");
        tutorialManager.squareFirstTutorial = GameObject.Find("Canvas/fundo_cima/Tutorial/Tutorial1/Square1");
        tutorialManager.textSquareTutorial = GameObject.Find("Canvas/fundo_cima/Tutorial/Tutorial1/Square1/Text");
        tutorialManager.pieceTutorial = GameObject.Find("Canvas/fundo_cima/Tutorial/Tutorial2");
        tutorialManager.wrongWayTutorial = GameObject.Find("Canvas/fundo_cima/Tutorial/Tutorial3");
        return tutorialManager;
    }

    public IEnumerator firstLevelTutorial()
    {
        modes = Modes.tap;
        mustPlayFromBeginnig = true;
        pieceTutorial.SetActive(false);
        // The two level tutorials differ only in this digit shown in the square.
        textSquareTutorial.GetComponent<Text>().text = "1";

        // If the wrong-way hint is still showing, its fade-out gets 0.2 s to play before it is
        // deactivated.
        if (wrongWayTutorial.activeSelf) 
        {
            wrongWayTutorial.GetComponent<Animator>().Play("AnimAlphaTextOut", 0, 0f);
            yield return new WaitForSeconds(0.2f);
            wrongWayTutorial.SetActive(false);
        }
        firstTutorialText.SetActive(true);
        squareFirstTutorial.SetActive(true);
        textSquareTutorial.SetActive(true);
        // Waits half a second after activation before starting the blink animations.
        yield return new WaitForSeconds(0.5f);
        firstTutorialText.GetComponent<Animator>().Play("blinkText", 0, 0f);
        squareFirstTutorial.GetComponent<Animator>().Play("blinkSquare", 0, 0f);
        textSquareTutorial.GetComponent<Animator>().Play("blinkText", 0, 0f);
    }

    public IEnumerator secondLevelTutorial(){
        modes = Modes.tap;
        mustPlayFromBeginnig = true;
        pieceTutorial.SetActive(false);
        textSquareTutorial.GetComponent<Text>().text = "2";
        if (wrongWayTutorial.activeSelf) 
        {
            wrongWayTutorial.GetComponent<Animator>().Play("AnimAlphaTextOut", 0, 0f);
            yield return new WaitForSeconds(0.2f);
            wrongWayTutorial.SetActive(false);
        }
        firstTutorialText.SetActive(true);
        squareFirstTutorial.SetActive(true);
        textSquareTutorial.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        firstTutorialText.GetComponent<Animator>().Play("blinkText", 0, 0f);
        squareFirstTutorial.GetComponent<Animator>().Play("blinkSquare", 0, 0f);
        textSquareTutorial.GetComponent<Animator>().Play("blinkText", 0, 0f);
    }

    public IEnumerator pressPieceTutorial()
    {
        modes = Modes.piece;
        firstTutorialText.GetComponent<Animator>().Play("AnimAlphaTextOut", 0, 0f);
        squareFirstTutorial.GetComponent<Animator>().Play("AnimAlphaSquareOut", 0, 0f);
        textSquareTutorial.GetComponent<Animator>().Play("AnimAlphaTextOut", 0, 0f);
        // The 0.2 s wait lets the fade-out animations run before the objects are deactivated
        // below.
        yield return new WaitForSeconds(0.2f);
        gameManager.colorManager.UpdateColors();

        pieceTutorial.SetActive(true);
        firstTutorialText.SetActive(false);
        squareFirstTutorial.SetActive(false);
        textSquareTutorial.SetActive(false);
    }

    public IEnumerator wrongWay() {
        modes = Modes.wrong;

        // The wait and the color update happen even when the piece hint was not active.
        if (pieceTutorial.activeSelf)
        {
            pieceTutorial.GetComponent<Animator>().Play("AnimAlphaTextOut", 0, 0f);
        }

        yield return new WaitForSeconds(0.2f);

        gameManager.colorManager.UpdateColors();

        wrongWayTutorial.SetActive(true);
        pieceTutorial.SetActive(false);
        mustPlayFromBeginnig = true;
    }

    public void FinishTutorial() {
        // Unlike the coroutines, this deactivates the piece hint in the same frame that its
        // fade-out starts.
        pieceTutorial.GetComponent<Animator>().Play("AnimAlphaTextOut", 0, 0f);
        pieceTutorial.SetActive(false);
        mustPlayFromBeginnig = false;
        modes = Modes.tap;
    }

    /// <summary>
    /// Unlike FinishTutorial, this hides every tutorial object at once, with no fade.
    /// </summary>
    public void DisableAllObjects() {
        firstTutorialText.SetActive(false);
        squareFirstTutorial.SetActive(false);
        textSquareTutorial.SetActive(false);
        wrongWayTutorial.SetActive(false);
        pieceTutorial.SetActive(false);
        mustPlayFromBeginnig = false;
        modes = Modes.idle;
    }
}
