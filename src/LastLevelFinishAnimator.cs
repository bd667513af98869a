/*
 * Plays the ending after the final level as a chain of coroutines that each start the next one.
 * AnimEndLevel removes the background pieces a few at a time and retags the touchable blocks as
 * "Blocks". RemoveExpandedBlocksAndShowEndState then makes them fly away and, after a pause,
 * RemoveLevelBlocks destroys them, fades and hides the level objects. FinalAnimationWithCredits
 * plays the winning animator to its end and brings back the menu. On mouse presses, ProcessInput
 * moves from _isShowingEnd to _isShowingCredits and from there to GoToHome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LastLevelFinishAnimator : MonoBehaviour, ILevelFinishAnimator
{
    // Parameters
    static Vector2 THE_END_OFFSET = new Vector2(1.5f, 5.5f);
    /// <summary>
    /// The removal time is spread over all background pieces; with 100 pieces each slot is 0.30 /
    /// 100 = 0.003 s.
    /// </summary>
    private const float BACKGROUND_DISAPPEAR_TIME_SECS = 0.30f;
    private const float BLOCKS_DISAPPEAR_TIME_SECS = 0.66f;
    private const float WAIT_TIME_AFTER_FINISH_LEVEL_SECS = 0.00f;
    private const float PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS = 1.00f;

    // Variables
    private bool _isShowingEnd;
    private bool _isShowingCredits;
    private IEnumerator _animationCoroutine;

    // References
    private GameManager _gameManager;
    private BackgroundElementManager _backgroundElementManager;
    public GameManager GameManager
    {
        set
        {

            _gameManager = value;

        }
        get
        {
            return _gameManager;
        }
    }
    public BackgroundElementManager BackgroundElementManager
    {
        set
        {

            _backgroundElementManager = value;

        }
        get
        {
            return _backgroundElementManager;
        }
    }

    // Constants.
    static List<Vector2> THE_END_BLOCK_POSITIONS = new List<Vector2>();



    /// <summary>
    /// Create does not start the ending; Animate and ProcessInput are explicit interface
    /// implementations, so they can only be called through an ILevelFinishAnimator reference.
    /// </summary>
    public static LastLevelFinishAnimator Create(GameManager gameManager, BackgroundElementManager backgroundElementManager)
    {

        GameObject obj = new GameObject();
        LastLevelFinishAnimator finishAnimator = obj.AddComponent<LastLevelFinishAnimator>();
        finishAnimator.GameManager = gameManager;
        finishAnimator.BackgroundElementManager = backgroundElementManager;
        
        return finishAnimator;

    }
    
    /// <summary>
    /// GetMouseButtonDown is true only on the frame of the press, so one press makes one step.
    /// </summary>
    void ILevelFinishAnimator.ProcessInput()
    {

        if (Input.GetMouseButtonDown(0))
        {

            // The branches are exclusive, so one press either moves from the end screen to the
            // credits or, once credits are showing, starts GoToHome; with neither flag set a press
            // does nothing.
            if (_isShowingEnd)
            {


                StartCoroutine(StartShowingCredits());

                Debug.Log("Show Credits!");

            }
            else if (_isShowingCredits)
            {

                StartCoroutine(GoToHome());

                Debug.Log("Go back to home!");

            }

        }

    }

    void ILevelFinishAnimator.Animate()
    {

        // StopAllCoroutines cancels any ending already running on this component, including the
        // chained steps it started, so a second Animate call restarts the sequence instead of
        // running two copies at once.
        StopAllCoroutines();
        _animationCoroutine = AnimEndLevel();
        StartCoroutine(_animationCoroutine);

    }

    public IEnumerator AnimEndLevel()
    {

        // Start hidding the control buttons
        StartCoroutine(FadeOutControls());

        // Calculate the time wait.
        float bgElementCount = _backgroundElementManager.backgroundElements.Count;
        // With an empty background list the float division gives infinity instead of throwing, and
        // the loop below simply has no iterations.
        float timePerElement = BACKGROUND_DISAPPEAR_TIME_SECS / bgElementCount;
        float lastTimeCheckPoint = Time.realtimeSinceStartup;
        float timeCounter = timePerElement;
        WaitForSeconds waitForTimePerElementSeconds = new WaitForSeconds(timePerElement);
        // Remove the background elements and disable text
        foreach (GameObject backgroundElement in _backgroundElementManager.backgroundElementGameObjects)
        {
            // timeCounter collects real elapsed time and starts at one slot, so the first piece
            // goes at once; a wait happens only when less than one slot has built up. Example:
            // with 0.003 s slots, a 0.016 s frame leaves enough credit to remove about five pieces
            // before the next wait.
            timeCounter += Time.realtimeSinceStartup - lastTimeCheckPoint;
            lastTimeCheckPoint = Time.realtimeSinceStartup;

            if(timeCounter < timePerElement)
            {

                yield return waitForTimePerElementSeconds;

            }

            _backgroundElementManager.RemoveBackgroundElement(backgroundElement.GetComponent<BackgroundElement>());
            _backgroundElementManager.RemoveFromBackgroundGameObjectsList(backgroundElement);
            timeCounter -= timePerElement;
        }
        
        // Set all "touchable" element tags to "Blocks".
        GameObject[] touchableElements = GameObject.FindGameObjectsWithTag("touchable");
        // Retagging takes the blocks out of "touchable", so InputHandler's closest-transform
        // search no longer returns them, and the later steps find them by the "Blocks" tag.
        for (int i = 0; i < touchableElements.Length; i++)
        {
            
            touchableElements[i].tag = "Blocks";

        }

        // Wait before the blocks disappear
        yield return new WaitForSeconds(WAIT_TIME_AFTER_FINISH_LEVEL_SECS);

        // Make a coroutine the blocks exit animation.
        StartCoroutine(RemoveExpandedBlocksAndShowEndState());
    }

    private IEnumerator StartShowingCredits()
    {

        _isShowingEnd = false;
        _isShowingCredits = true;
        
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator GoToHome()
    {

        yield return new WaitForEndOfFrame();


    }

    private IEnumerator RemoveExpandedBlocksAndShowEndState()
    {

        // Find the blocks wich are with a bigger size. They will exit last the blocks with size 1.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Blocks");
        foreach (GameObject block in blocks)
        {

            AnimateFlyAwayExit(block);
            Box box = block.GetComponent<Box>();
            if(box != null)
            {
                
                box.DisableText(false);

            }

        }

        // Wait for exit animation(Point at wich the animation rotation is zero again)
        yield return new WaitForSeconds(PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS);

        StartCoroutine(RemoveLevelBlocks());
    }

    private IEnumerator ShowEndBlocks()
    {

        foreach (Vector2 position in THE_END_BLOCK_POSITIONS)
        {

            // Instantiate and fly in.
            GameObject newBlock = GameObject.Instantiate<GameObject>(_gameManager.extensionBlock_prefab, new Vector3(position.x, position.y, 0), Quaternion.identity);

            newBlock.tag = "End";
            AnimateFlyInEntrance(newBlock);

        }

        // Wait the animation end.
        yield return new WaitForSeconds(1.0f);
        _isShowingEnd = true;

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator RemoveLevelBlocks()
    {

        // Destroy them.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Blocks");
        // Destroy takes effect at the end of the frame, so the WaitForEndOfFrame below lets the
        // blocks be gone before the fade begins.
        foreach (GameObject block in blocks)
        {

            GameObject.Destroy(block);

          }

        yield return new WaitForEndOfFrame();

        // The fade lasts timeOfFade (0.5 s), but the level objects are hidden after
        // timeBetweenFade (0.25 s), halfway through the fade.
        _gameManager.fadeBetweenModes.PlayFade(_gameManager.colorManager.SecundaryColor(), timeOfFade);
        yield return new WaitForSeconds(timeBetweenFade);
        foreach (GameObject levelObject in _gameManager.objectsFromLevel)
        {
            levelObject.SetActive(false);

        }

        StartCoroutine(FinalAnimationWithCredits());

    }

    private void AnimateFlyAwayExit(GameObject gameObject)
    {

        FlyAwayExitAnimation flyAway = gameObject.AddComponent<FlyAwayExitAnimation>();
        flyAway.StartAnimating();

    }

    private void AnimateFlyInEntrance(GameObject gameObject)
    {

        FlyInEntranceAnimation flyIn = gameObject.AddComponent<FlyInEntranceAnimation>();
        flyIn.StartAnimating();

    }

    private IEnumerator FadeOutControls()
    {

        yield return new WaitForEndOfFrame();
    }


    private float timeBetweenFade = 0.25f;
    private float timeOfFade = 0.5f;
    private IEnumerator FinalAnimationWithCredits()
    {

        _gameManager.colorManager.UpdateColors();


            GameObject winning = _gameManager.winning;
            Animator animator = winning.GetComponent<Animator>();
            winning.SetActive(true);

            AnimatorStateInfo currentAnimState;
            // Polls once per frame until layer 0 reaches a normalizedTime of 1, meaning its
            // current state has played through once; the yield comes first, so the animator runs
            // for a frame after SetActive(true) before it is checked.
            do
            {
                yield return null;
                currentAnimState = animator.GetCurrentAnimatorStateInfo(0);
            } while (currentAnimState.normalizedTime < 1f);


        // The same timing as in RemoveLevelBlocks applies: the menu appears and the winning object
        // is hidden 0.25 s into a 0.5 s fade.
        _gameManager.fadeBetweenModes.PlayFade(_gameManager.colorManager.SecundaryColor(), timeOfFade);
        yield return new WaitForSeconds(timeBetweenFade);
        _gameManager.objectFromMenu.SetActive(true);
        winning.SetActive(false);
    }
}
