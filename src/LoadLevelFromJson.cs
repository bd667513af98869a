/*
 * Coroutine that builds a playable level from a JSON text asset. It clears the previous level and
 * sizes a new board from the puzzle. It rebuilds the background only when the level differs from
 * the last one loaded. It then places range elements, goals and warp elements one at a time with a
 * short delay. Input is disabled for the whole build and re-enabled at the end, when the level
 * name is recorded and the time tracker starts.
 */
using UnityEngine;
using System.Collections;
public class LoadLevelFromJson
{
    private GameManager _gameManager;
    public string loadedLevelName = string.Empty;
    /// <summary>
    /// Holds the sprite colour of the last goal placed; each goal overwrites it.
    /// </summary>
    public Color finishColor;
    public LoadLevelFromJson(GameManager gameManager)
    {
        _gameManager = gameManager;
    }
    /// <summary>
    /// The caller's MonoBehaviour is needed because this plain class cannot run the nested
    /// background coroutine itself.
    /// </summary>
    public IEnumerator LoadFromJson(string levelName , MonoBehaviour mono)
    {
        _gameManager.solutionRecorder.levelName = levelName ;
        _gameManager.colorManager.UpdateColors();

        int widthBoard = _gameManager.widthBoard;
        int heightBoard = _gameManager.heightBoard;
        
        _gameManager. inputHandler.SetInputEnabled(false);
        _gameManager.CleanLevel();

        // levelName is a Resources path; if the asset is missing, Load returns null and the
        // ToString call throws.
        string levelJson = Resources.Load<TextAsset>(levelName).ToString();
        Puzzle puzzleFromJson = JsonUtility.FromJson<Puzzle>(levelJson);
        // rows becomes the first board dimension and columns the second, so board[x, y] needs x
        // below rows.
        widthBoard = puzzleFromJson.rows;
        heightBoard = puzzleFromJson.columns;

        // A fresh board and undo history are created on every load, which discards the previous
        // level's moves.
        _gameManager.board = new GameObject[widthBoard, heightBoard];
        _gameManager.undo = new UndoLoader(_gameManager);

		if (puzzleFromJson != null)
        {
            if (!_gameManager.currentLevelText.activeSelf && _gameManager.playerData.UnlockedLevel > 1)
                _gameManager.currentLevelText.SetActive (true);

            _gameManager.CleanBoard(widthBoard, heightBoard);
            _gameManager.CleanList(_gameManager.previewGameObjects);

            _gameManager.isSelectingDirection = false;
            _gameManager.selectedTransform = null;

            // Replaying the same level keeps the existing background and camera. Only a different
            // level rebuilds them, and the build waits for the background coroutine to finish.
            if (loadedLevelName != levelName)
            {
                _gameManager.backgroundElementManager.CleanBackgroundPieces();
				_gameManager.cameraCalculation.CameraOrtAndPosition(widthBoard);
                yield return mono.StartCoroutine(_gameManager.backgroundElementManager.CreateBackground(widthBoard));
            }

           foreach (RangeElement rangeElement in puzzleFromJson.rangeElements)
            {
                // Positions are cast to int, which truncates, so 2.9 becomes 2. They must fall
                // inside the board or the board write throws.
                int x = (int)rangeElement.position.x;
                int y = (int)rangeElement.position.y;
                int range = rangeElement.range;

                var GO = Object.Instantiate(_gameManager.rangeElementBlock_prefab, new Vector3(x, y, 0), Quaternion.identity);
                _gameManager.colorManager.SetColorForObjectsOFLevel(GO.GetComponent<SpriteRenderer>());
                GO.GetComponent<Box>().Init(range);
                GO.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                _gameManager.board[x, y] = GO;

                // Each piece waits 0.05 s, so a level with 12 pieces takes at least 0.6 s to
                // appear.
                yield return new WaitForSeconds(0.05f);
            }
            foreach (var goal in puzzleFromJson.goals)
            {
                int x = (int)goal.position.x;
                int y = (int)goal.position.y;

                var finish = Object.Instantiate(_gameManager.finish_prefab, new Vector3(x, y, 0), Quaternion.identity);
                finishColor = finish.GetComponent<SpriteRenderer>().color;
                finish.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                _gameManager.board[x, y] = finish;

                yield return new WaitForSeconds(0.05f);
            }
			foreach (var warpElement in puzzleFromJson.warpElements)
			{
                int x = (int)warpElement.position.x;
                int y = (int)warpElement.position.y;
                int range = warpElement.range;

                var GO = Object.Instantiate(_gameManager.warpElementPrefab, new Vector3(x, y,0), Quaternion.identity);
                _gameManager.colorManager.SetColorForObjectsOFLevel(GO.GetComponent<SpriteRenderer>());
                GO.GetComponent<Box>().Init(range);
                GO.transform.parent = _gameManager.levelGameObjectsHolder.transform;
                _gameManager.board[x, y] = GO;

                yield return new WaitForSeconds(0.05f);
			}
		}

        _gameManager.inputHandler.SetInputEnabled(true);
		// The name is recorded only after a full build. If a load is stopped midway, the old name
		// stays and the next load rebuilds the background.
		loadedLevelName = levelName;
		BackgroundElement.INITIAL_ALPHA = 0.15f;
		_gameManager._timeTracker.Start ();
	}

}
