/*
 * Runs the end-of-level sequence. Animate resets the background elements, retags goals, touchable
 * and warp objects as "Blocks", and then waits briefly; during that wait ProcessInput lets a tap
 * skip ahead. Either path then starts one removal coroutine. That coroutine plays the "Saida"
 * animation on every block over a fixed total time, removes the background elements and moves the
 * player to the next level. All coroutines run on this component, so StopAllCoroutines here also
 * halts any level load started from it.
 */
using System.Collections;
using UnityEngine;

public class LevelFinishAnimator : MonoBehaviour, ILevelFinishAnimator
{
	private const float BACKGROUND_DISAPPEAR_TIME_SECS = 0.3f;
	private const float BLOCKS_DISAPPEAR_TIME_SECS = 0.66f;
	private const float WAIT_TIME_AFTER_FINISH_LEVEL_SECS = 0.25f;
	private const float PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS = 0.5f;

	/// <summary>
	/// True only during the wait inside AnimEndLevel. It is what lets a tap start the removal early
	/// instead of after the wait.
	/// </summary>
	private bool _waitingForTap = false;

	/// <summary>
	/// Kept so that ProcessInput can stop exactly the end-level coroutine and leave any others
	/// running.
	/// </summary>
	private IEnumerator _animationCoroutine;

	private GameManager _gameManager;
	public GameManager GameManager
	{
		get { return _gameManager; }
		set { _gameManager = value; }
	}

	private BackgroundElementManager _backgroundElementManager;
	public BackgroundElementManager BackgroundElementManager
	{
		get { return _backgroundElementManager; }
		set { _backgroundElementManager = value; }
	}

	/// <summary>
	/// Builds a new GameObject that carries this component. Both managers must be set before
	/// Animate is called, because the coroutines use them directly.
	/// </summary>
	public static LevelFinishAnimator Create(GameManager gameManager, BackgroundElementManager backgroundElementManager)
	{
		var instance = new GameObject();

		var animator = instance.AddComponent<LevelFinishAnimator>();
		animator.GameManager = gameManager;
		animator.BackgroundElementManager = backgroundElementManager;

		return animator;
	}

	void ILevelFinishAnimator.ProcessInput()
	{
		if (Input.GetMouseButton(0) && _waitingForTap)
		{
			_waitingForTap = false;

			// Stopping the pending AnimEndLevel keeps it from starting a second removal pass when
			// its wait ends.
			StopCoroutine(_animationCoroutine);

			StartCoroutine(RemoveExpandedBlocksAndStartNextLevel());
		}
	}

	void ILevelFinishAnimator.Animate()
	{
		// Clears any earlier end-level or removal coroutine, so a repeated call restarts the
		// sequence from the top.
		StopAllCoroutines();
		_waitingForTap = false;

		_animationCoroutine = AnimEndLevel();
		StartCoroutine(_animationCoroutine);
	}

	public IEnumerator AnimEndLevel()
	{
		foreach (var backgroundElementGO in _backgroundElementManager.backgroundElementGameObjects)
		{
			var backgroundElement = backgroundElementGO.GetComponent<BackgroundElement>();
			backgroundElement.ResetToInitialAlphaAndStopAnimating();
		}

		// Retagging lets the removal pass find goals, touchable pieces and warp pieces with a
		// single "Blocks" query.
		GameObject [] finishes = GameObject.FindGameObjectsWithTag("Finish");
		foreach (GameObject finish in finishes)
			finish.tag = "Blocks";
		GameObject [] gameObjects = GameObject.FindGameObjectsWithTag("touchable");
		for (int i = 0; i < gameObjects.Length; i++)
			gameObjects[i].tag = "Blocks";
		GameObject [] warps = GameObject.FindGameObjectsWithTag("warp");
		for (int i = 0; i < warps.Length; i++)
            warps[i].tag = "Blocks";
        
        _waitingForTap = true;

		yield return new WaitForSeconds(WAIT_TIME_AFTER_FINISH_LEVEL_SECS);
		_waitingForTap = false;

		StartCoroutine(RemoveExpandedBlocksAndStartNextLevel());
	}

	private IEnumerator RemoveExpandedBlocksAndStartNextLevel()
	{
		GameObject[] blocks = GameObject.FindGameObjectsWithTag("Blocks");
		// Spreads the fade across BLOCKS_DISAPPEAR_TIME_SECS; with 11 blocks, each block gets 0.06
		// s.
		float timePerElement = BLOCKS_DISAPPEAR_TIME_SECS / (blocks.Length);

		float lastTimeCheckPoint = Time.realtimeSinceStartup;
		// The counter starts at one full slot, so the first block plays with no wait. Real elapsed
		// time is added on each step, and a wait happens only when less than one slot has built
		// up. So if a wait overshoots, for example by lasting two slots, the next block plays at
		// once to catch up.
		float timeCounter = timePerElement;

		var waitForTimePerElementSeconds = new WaitForSeconds(timePerElement);

		// Fade out expanded blocks.
		foreach (var blockGO in GameObject.FindGameObjectsWithTag("Blocks"))
		{
			timeCounter += Time.realtimeSinceStartup - lastTimeCheckPoint;
			lastTimeCheckPoint = Time.realtimeSinceStartup;

            if (timeCounter < timePerElement)
				yield return waitForTimePerElementSeconds;

			blockGO.GetComponent<Animator>().Play("Saida", 0, 0f);

			if (blockGO.GetComponent<Box> () != null)
				blockGO.GetComponent<Box> ().DisableText (false);

			timeCounter -= timePerElement;
		}
		// This pause lets the last "Saida" animations play before the background is cleared and
		// the next level loads.
		yield return new WaitForSeconds(PAUSE_TIME_BEFORE_NEXT_LEVEL_LOAD_SECS);

		// Remove background.
		foreach (var backgroundElementGO in _backgroundElementManager.backgroundElementGameObjects)
		{
			_backgroundElementManager.RemoveBackgroundElement(backgroundElementGO.GetComponent<BackgroundElement>());
			_backgroundElementManager.RemoveFromBackgroundGameObjectsList(backgroundElementGO);
		}

		LoadNextLevel();
	}

	private void LoadNextLevel()
	{
		// Input stays off here; the level load started below turns it back on once placement
		// finishes.
		_gameManager.inputHandler.SetInputEnabled(false);

        // On the last level nothing loads and input stays disabled. Otherwise both values advance:
        // with current 4 and unlocked 4, both become 5. Replaying an earlier level moves only the
        // current level.
        if (_gameManager.playerData.CurrentLevel + 1 <= _gameManager.playerData.MaxLevel)
        {
            _gameManager.playerData.CurrentLevel++;
            if (_gameManager.playerData.CurrentLevel > _gameManager.playerData.UnlockedLevel)
            {
                _gameManager.playerData.UnlockedLevel++;
            }
            // This is called from inside the removal coroutine, so it stops that coroutine and any
            // others on the component. The level load started next is then the only coroutine left
            // running here.
            StopAllCoroutines();
            // CurrentLevel indexes the flat list of level names built across all packs.
            string levelToLoad = _gameManager.levelPackLoader.levelNames[_gameManager.playerData.CurrentLevel];
            _gameManager.solutionLoader.ReadSolution(levelToLoad);
            StartCoroutine(_gameManager.loadLevelFromJson.LoadFromJson(levelToLoad, this));
        }
		if (_gameManager.playerData.UnlockedLevel>1)
			_gameManager.VerifyArrows ();
        // State is saved on every call, including the final-level case.
        _gameManager.SaveState();
	}
}
