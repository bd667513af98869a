using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the menu, level and store button actions, using the managers it takes from the GameManager
/// once, at construction.
/// </summary>
public class UIButtons
{
	private GameManager _gameManager;
	private PlayerData _playerData;
	private InputHandler _inputHandler;
	private LevelPackLoader _levelPackLoader;
	private SolutionLoader _solutionLoader;
	private KonamiManager _konamiManager;
	private LoadLevelFromJson _loadLevelFromJson;
	private Analytics _analytics;
	private TutorialManager _tutorialManager;
	private SolutionRecorder _solutionRecorder;
	private UndoLoader _undoLoader;
	private ColorManager _colorManager;
	private FadeBetweenModes _fadeBetweenModes;
	private MenuToLevelTransition _menuToLevelTransition;
	private SoundManager _soundManager;
	private MonoBehaviour mono;
	/// <summary>
	/// Seconds to wait after starting a fade before swapping screens, and the length of the fade
	/// itself; the wait is half the fade, so the swap happens while the screen is covered.
	/// </summary>
	private float timeBetweenFade = 0.25f, timeOfFade = 0.5f;

	// Method takes a GameManager object and a MonoBehaviour object as parameters and initializes various private variables for use in other methods.
	public UIButtons(GameManager gameManager, MonoBehaviour mono)
    {
		_gameManager = gameManager;
		_analytics = _gameManager.analytics;
		PlayerData = _gameManager.playerData;
		InputHandler = _gameManager.inputHandler;
		LevelPackLoader = _gameManager.levelPackLoader;
		KonamiManager = _gameManager.konamiManager;
		LoadLevelFromJson = _gameManager.loadLevelFromJson;
		SolutionLoader = _gameManager.solutionLoader;
		TutorialManager = _gameManager.tutorialManager;
		SolutionRecorder = _gameManager.solutionRecorder;
		UndoLoader = _gameManager.undo;
		ColorManager = _gameManager.colorManager;
		FadeBetweenModes = _gameManager.fadeBetweenModes;
		MenuToLevelTransition = _gameManager.menuToLevelTransition;
		SoundManager = _gameManager.soundManager;
		this.mono = mono;
	}


	// Property PlayerData is a getter and setter for the private variable _playerData.
	public PlayerData PlayerData {
		get {
			return _playerData;
		}
		set {
			_playerData = value;
		}
	}
	// Property InputHandler is a getter and setter for the private variable _inputHandler.
	public InputHandler InputHandler {
		get {
			return _inputHandler;
		}
		set {
			_inputHandler = value;
		}
	}
	// Property LevelPackLoader is a getter and setter for the private variable _levelPackLoader.
	public LevelPackLoader LevelPackLoader {
		get {
			return _levelPackLoader;
		}
		set {
			_levelPackLoader = value;
		}
	}
	// Property SolutionLoader is a getter and setter for the private variable _solutionLoader.
	public SolutionLoader SolutionLoader {
		get {
			return _solutionLoader;
		}
		set {
			_solutionLoader = value;
		}
	}
	// Property KonamiManager is a getter and setter for the private variable _konamiManager.
	public KonamiManager KonamiManager {
		get {
			return _konamiManager;
		}
		set {
			_konamiManager = value;
		}
	}
	// Property LoadLevelFromJson is a getter and setter for the private variable _loadLevelFromJson.
	public LoadLevelFromJson LoadLevelFromJson {
		get {
			return _loadLevelFromJson;
		}
		set {
			_loadLevelFromJson = value;
		}
	}
	// Property TutorialManager is a getter and setter for the private variable _tutorialManager.
	public TutorialManager TutorialManager {
		get {
			return _tutorialManager;
		}
		set {
			_tutorialManager = value;
		}
	}
	// Property SolutionRecorder is a getter and setter for the private variable _solutionRecorder.
	public SolutionRecorder SolutionRecorder {
		get {
			return _solutionRecorder;
		}
		set {
			_solutionRecorder = value;
		}
	}
	// Property UndoLoader is a getter and setter for the private variable _undoLoader.
	public UndoLoader UndoLoader {
		get {
			return _undoLoader;
		}
		set {
			_undoLoader = value;
		}
	}
	// Property ColorManager is a getter and setter for the private variable _colorManager.
	public ColorManager ColorManager {
		get {
			return _colorManager;
		}
		set {
			_colorManager = value;
		}
	}
	// Property FadeBetweenModes is a getter and setter for the private variable _fadeBetweenModes.
	public FadeBetweenModes FadeBetweenModes {
		get {
			return _fadeBetweenModes;
		}
		set {
			_fadeBetweenModes = value;
		}
	}
	// Property MenuToLevelTransition is a getter and setter for the private variable _menuToLevelTransition.
	public MenuToLevelTransition MenuToLevelTransition {
		get {
			return _menuToLevelTransition;
		}
		set {
			_menuToLevelTransition = value;
		}
	}
	// Property SoundManager is a getter and setter for the private variable _soundManager.
	public SoundManager SoundManager {
		get {
			return _soundManager;
		}
		set {
			_soundManager = value;
		}
	}

	// Method NextLevel() increments the current level of the player and loads the next level in the level pack, and also updates the UI and enables/disables certain features.
	public void NextLevel() {
		// Input being disabled doubles as a guard against repeated taps while a level is loading;
		// the load is expected to turn input back on.
		if (_inputHandler.inputEnabled) {
			_analytics.LogNextLevelClick(_playerData.CurrentLevel);
			_inputHandler.SetInputEnabled(false);
			// Stepping past MaxLevel loads nothing, and input stays disabled in this method.
			if (_playerData.CurrentLevel + 1 <= _playerData.MaxLevel) {
				_playerData.CurrentLevel++;
				// Stops any load or hint coroutine still running on mono so two levels don't build
				// onto the board at once.
				mono.StopAllCoroutines();
				string levelToLoad = _levelPackLoader.levelNames[_playerData.CurrentLevel];
				_solutionLoader.ReadSolution(levelToLoad);
				mono.StartCoroutine(_loadLevelFromJson.LoadFromJson(levelToLoad, mono));

			}
			_gameManager.VerifyArrows();
			if (_gameManager.SaveSolutionSteps) {
				_solutionRecorder.CleanSolution();
			}
			_gameManager.PlayerPlayedAPiece = false;
		}
	}

	// Method BackLevel() is similar to NextLevel() but decrements the current level of the player and loads the previous level in the level pack instead.
	public void BackLevel() {
		if (_inputHandler.inputEnabled) {
			_analytics.LogPrevLevelClick(_playerData.CurrentLevel);
			_inputHandler.SetInputEnabled(false);
			// Level 0 is the lowest index; below it nothing loads, and input stays disabled in
			// this method.
			if (_playerData.CurrentLevel - 1 >= 0) {
				_playerData.CurrentLevel--;
				mono.StopAllCoroutines();
				string levelToLoad = _levelPackLoader.levelNames[_playerData.CurrentLevel];
				_solutionLoader.ReadSolution(levelToLoad);
				mono.StartCoroutine(_loadLevelFromJson.LoadFromJson(levelToLoad, mono));

			}
			_gameManager.VerifyArrows();
			if (_gameManager.SaveSolutionSteps) {
				_solutionRecorder.CleanSolution();
			}
			_gameManager.PlayerPlayedAPiece = false;
		}
	}


	//  Method RestartLevel loads the current level from the beginning and also checks if tutorial objects should be enabled and disables input during the process.
    public IEnumerator RestartLevel() {
		if (_inputHandler.inputEnabled) {
			_inputHandler.SetInputEnabled(false);
			// The restart counter and the analytics event are updated before the load, so a
			// restart that fails to load is still counted.
			_playerData.Restarts++;
			_analytics.LogLevelRestart(_playerData.CurrentLevel);
			string levelToLoad = _levelPackLoader.levelNames[_playerData.CurrentLevel];
			_solutionLoader.ReadSolution(levelToLoad);
			// Waits for the level to finish loading before starting a tutorial, so its objects are
			// placed on the rebuilt board.
			yield return mono.StartCoroutine(_loadLevelFromJson.LoadFromJson(levelToLoad, mono));
			// UnlockedLevel 0 and 1 mean the player is still in the first two tutorial levels.
			if (_playerData.UnlockedLevel == 0) {
				mono.StartCoroutine(_tutorialManager.firstLevelTutorial());
			}
			else if (_playerData.UnlockedLevel == 1) {
				mono.StartCoroutine(_tutorialManager.secondLevelTutorial());
			}
			if (_gameManager.SaveSolutionSteps) {
				_solutionRecorder.CleanSolution();
			}
			_gameManager.PlayerPlayedAPiece = false;
		}
	}

	// Method ClickUndo undoes the last move made by the player and also updates the UI and enables/disables certain features.
	public void ClickUndo() {
		// Re-read from the GameManager because the undo instance there can be swapped after this
		// object is built.
		_undoLoader = _gameManager.undo;
		if (_inputHandler.inputEnabled) {
			// undo_id is -1 when nothing has been placed, so the counter, the analytics event and
			// DoUndo run only when a move exists.
			if (_undoLoader.undo_id >= 0) {
				_playerData.Undos++;
				_analytics.LogLevelUndo(_playerData.CurrentLevel);
				_gameManager.CleanList(_gameManager.previewGameObjects);
				mono.StartCoroutine(_undoLoader.DoUndo());
			}
			if (_gameManager.SaveSolutionSteps) {
				_solutionRecorder.RemoveLastStep();
			}
			// Steps the hint playback back by one so the next hint matches the board after the
			// undo; it never goes below 0.
			if (_solutionLoader.index > 0) {
				_solutionLoader.index--;
			}
			// undo_id is checked right after DoUndo starts and before that coroutine lowers it, so
			// this tests the value from before the undo.
			if (_undoLoader.undo_id == 0) {
				_gameManager.PlayerPlayedAPiece = false;
			}
		}
	}

	// Method GoToMenu brings the player back to the main menu and also updates the UI and enables/disables certain features.
	public IEnumerator GoToMenu() {
		if (_inputHandler.inputEnabled) {
			_analytics.LogGoToMenuClick(_playerData.CurrentLevel);

			FadeAnimation();
			// The board is cleared only after the fade has covered the screen.
			yield return new WaitForSeconds(timeBetweenFade);
			_gameManager.CleanBoard(_gameManager.widthBoard, _gameManager.heightBoard);
			_gameManager.CleanList(_gameManager.previewGameObjects);
			_gameManager.CleanLevel();
			_gameManager.isSelectingDirection = false;
			_gameManager.selectedTransform = null;
			_gameManager.backgroundElementManager.CleanBackgroundPieces();
			_loadLevelFromJson.loadedLevelName = string.Empty;

			//set false all objetcs from levels
			foreach (GameObject obj in _gameManager.objectsFromLevel) {
				obj.SetActive(false);
			}
			_gameManager.objectFromMenu.SetActive(true);
			// Stops coroutines only after the clean-up, which ends any level load or hint still
			// running.
			mono.StopAllCoroutines();
			_colorManager.UpdateColors();
			_gameManager.UpdateFillAndText();
			_solutionLoader.CleanSolutionLoader();
			_tutorialManager.DisableAllObjects();
			_gameManager.screens = GameManager.Screens.menu;
			_konamiManager.OnOffKonamiObjects();
			_solutionRecorder.CleanSolution();
			_gameManager.PlayerPlayedAPiece = false;
			_gameManager._timeTracker.SaveAndReset();
		}
	}

	// Method ShowHint shows the solution steps to the current level and also updates the UI and enables/disables certain features.
	public IEnumerator ShowHint() {
		// Hints play from the start position, so a board that has moves on it is restarted first
		// and the hint waits for the reload.
		if (_gameManager.PlayerPlayedAPiece) {
			yield return mono.StartCoroutine(RestartLevel());
		}
		// With no hints left the store opens instead, and no hint is used up here.
		if (_playerData.Hints > 0) {
			_analytics.LogHintShown(_playerData.CurrentLevel);
			yield return mono.StartCoroutine(_solutionLoader.LoadSolution());
		} else {
			_analytics.LogHintBuyPanelOpen(_playerData.CurrentLevel);
			_gameManager.OpenPanelBuy();
		}
		_gameManager.UpdateHintText();
	}

	// Method PlayUnlockedLevel plays the last unlocked level.
	public IEnumerator PlayUnlockedLevel() {
		// Background pieces created for the new level start fully transparent.
		BackgroundElement.INITIAL_ALPHA = 0f;
		_playerData.CurrentLevel = _playerData.UnlockedLevel;
		_konamiManager.OnOffKonamiObjects();
		_gameManager.screens = GameManager.Screens.level;
		FadeAnimation();
		yield return new WaitForSeconds(timeBetweenFade);
		_gameManager.objectFromMenu.SetActive(false);
		_gameManager.packs.gameObject.SetActive(false);
		mono.StartCoroutine(_menuToLevelTransition.BeginTransition(mono, _playerData.UnlockedLevel));
	}

	// Method GoToPackSelection goes back to the screen to choose a pack/chapter.
	public IEnumerator GoToPackSelection() {
		FadeAnimation();
		yield return new WaitForSeconds(timeBetweenFade);
		_gameManager.objectFromMenu.SetActive(false);
		_gameManager.packs.gameObject.SetActive(true);
		_gameManager.packs.Init();
		_colorManager.SetColorForAllObjects(_colorManager.PrimaryColor(), _colorManager.SecundaryColor());
	}
	 
	// method PackBack goes back from the level selection to the pack selection, or from the pack selection to the menu
	public IEnumerator PackBack() {
		FadeAnimation();
		yield return new WaitForSeconds(timeBetweenFade);
		// niveis is true while the level list of a pack is open; its buttons are destroyed so the
		// next pack builds a fresh list.
		if (PackSelection.packsScript.niveis) {
			PackSelection.packsScript.packs.SetActive(true);
			foreach (Transform child in PackSelection.packsScript.contentNiveis) {
				Object.Destroy(child.gameObject);
			}
			PackSelection.packsScript.contentNiveis.gameObject.SetActive(false);
			PackSelection.packsScript.niveis = false;
		} else {
			_gameManager.objectFromMenu.SetActive(true);
			PackSelection.packsScript.gameObject.SetActive(false);
		}
		_colorManager.UpdateColors();
		_gameManager.UpdateFillAndText();
		// Screen state moves back one step, from level selection to pack selection, or from pack
		// selection to the menu; other screens are left as they are.
		if(_gameManager.screens == GameManager.Screens.levelSelection) {
			_gameManager.screens = GameManager.Screens.packSelection;
		}else if(_gameManager.screens == GameManager.Screens.packSelection) {
			_gameManager.screens = GameManager.Screens.menu;
		}
	}

	// method ManageSound manages the game sound 
	public void ManageSound() {
		// Sound 0 is read as muted, so this call switches it on; any other value switches it off.
		if (_playerData.Sound == 0) {
			_soundManager.audioSource.volume = 1f;
			_soundManager.sounds.volume = 1f;
			_gameManager.toggleSound.sprite = _gameManager.soundOn;
		} else {
			_soundManager.audioSource.volume = 0f;
			_soundManager.sounds.volume = 0f;
			_gameManager.toggleSound.sprite = _gameManager.soundOff;
		}
		// Stores the new state as 1 for on or 0 for off, taken from the volume just set.
		_playerData.Sound = (int)_soundManager.audioSource.volume;
	}

	// method OpenPanelBuy opens the store
	public void OpenPanelBuy() {
		// Stops every coroutine on mono, including any hint playback, before the store opens.
		mono.StopAllCoroutines();
		if (_gameManager.verifyInternetConnection.IsInternetConnected()) {
			_analytics.LogStoreClick();
			// Remembers the screen in use so the screen can be restored when the store closes.
			_gameManager.aux = _gameManager.screens;
			_gameManager.screens = GameManager.Screens.store;
			_gameManager.panelBuy.SetActive(true);
			_gameManager.backgroundPanelBuy.SetActive(true);
			_gameManager.panelBuy.GetComponent<Animator>().Play("panel_buy", 0, 0);

			_gameManager.UpdateHintText();
		} else {
			mono.StartCoroutine(_gameManager.alertMessage.NoInternet());
		}
		_colorManager.SetColorForAllObjects(_colorManager.PrimaryColor(), _colorManager.SecundaryColor());

	}

	// method ClosePanelBuy closes the store
	public IEnumerator ClosePanelBuy() {
		_gameManager.panelBuy.GetComponent<Animator>().Play("panel_buy_close", 0, 0);
		_gameManager.backgroundPanelBuy.SetActive(false);
		// Waits 0.4 seconds so the closing animation can play before the panel is deactivated.
		yield return new WaitForSeconds(0.4f);
		_gameManager.panelBuy.SetActive(false);
	}

	// method FadeAnimation activates fade
	public void FadeAnimation() {
		_fadeBetweenModes.PlayFade(_colorManager.SecundaryColor(), timeOfFade);
	}

}
