/*
 * Loads a level's recorded solution from Resources and replays it as hints. ReadSolution fills the
 * step list and the loaded flag. LoadSolution then plays steps from index up to the hint count
 * stored for the current level, and index remembers where the next replay resumes. Both do nothing
 * while the game is recording solution steps.
 */
using System.Collections;
using UnityEngine;

public class SolutionLoader
{
	private bool loaded = false;
	public int index = 0;
	private GameManager _gameManager;
	public Solution solution = new Solution();
	private HintManager _hintManager;

	public GameManager GameManager
	{
		get
		{
			return _gameManager;
		}

		set
		{
			_gameManager = value;
		}
	}

	public HintManager HintManager
	{
		get
		{
			return _hintManager;
		}

		set
		{
			_hintManager = value;
		}
	}

	public SolutionLoader(GameManager gameManager)
	{
		GameManager = gameManager;
		HintManager = new HintManager();
	}

	public void ReadSolution(string levelName)
	{
		if(!_gameManager.SaveSolutionSteps)
		{
            CleanSolutionLoader();
            // Resources.Load takes the path without extension, so this finds the Solution.json
            // file that SolutionRecorder writes for the level.
            if(Resources.Load<TextAsset>(levelName + "Solution") != null)
			{
				loaded = true;
				string jsonSolution = Resources.Load<TextAsset>(levelName + "Solution").ToString();
				Debug.Log(jsonSolution);
				solution = JsonUtility.FromJson<Solution>(jsonSolution);
				DebugSolution();
			}
            else
            {
				loaded = false;
            }
		}
	}
	
	public void DebugSolution()
	{
		foreach (SolutionStep step in solution.solution)
		{
			Debug.Log(step.direction);
			Debug.Log(step.rangeElements.position);
			Debug.Log(step.rangeElements.range);
		}
	}

	public void CleanSolutionLoader()
	{
		solution.solution.Clear();
		index = 0;
	}

	public IEnumerator LoadSolution()
	{
		if(_gameManager.inputHandler.inputEnabled && loaded)
		{
			int nHints =  _hintManager.GetHintPersistance(_gameManager.playerData.CurrentLevel);
			Debug.Log(nHints);

			// From index 0 with two hints stored, steps 0 and 1 run, each waiting for its box to
			// finish extending; index then becomes 2, one hint is spent and one counted as used.
			for (int i = index; i < nHints; i++){
				Transform piece = CheckTouch(solution.solution[i].rangeElements.position);
				yield return _gameManager.StartCoroutine(piece.GetComponent<Box>().ExtendBox(solution.solution[i].direction	));
			}
			index = nHints;
			_gameManager.playerData.Hints-=1;
			_gameManager.playerData.UsedHints+=1;
			
		}
	}

	/// <summary>
	/// Returns the transform of the collider at the point unless it is tagged Finish or Blocks, and
	/// null while recording.
	/// </summary>
	public Transform CheckTouch(Vector3 touchPosition){
		if(!_gameManager.SaveSolutionSteps)
		{
			Collider2D hit = Physics2D.OverlapPoint(touchPosition);
			if ((hit != null) && (hit.tag != "Finish") && (hit.tag != "Blocks")) {
				return hit.transform;
			} else {
				return null;
			}
		}
		return null;
	}
}
