/*
 * Accumulates real play time across pauses: Start marks a start point, repeated Starts keep the
 * first one, Pause adds the elapsed span, and SaveAndReset adds the total to the player's Time.
 * E.g. starting at 10 s, pausing at 25 s, starting at 30 s and reading at 40 s gives 25 s.
 */
using UnityEngine;

public class TimeTracker {

	private bool _hasStarted;
	private float _counter_secs;
	private float _last_start_secs;
	private GameManager _gameManager;

	public TimeTracker(GameManager gameManager) {
		_gameManager = gameManager;
	}
	
	public void Start() {
		if (!_hasStarted) {
			_hasStarted = true;
			_last_start_secs = Time.realtimeSinceStartup;
		}
	}

	public void Pause() {
		if (_hasStarted) {
			_counter_secs += (Time.realtimeSinceStartup - _last_start_secs);
			_hasStarted = false;
		}
	}

	public void SaveAndReset() {
		_gameManager.playerData.Time += GetTotalTimeTracked();
		_counter_secs = 0;
		_last_start_secs = -1;
		_hasStarted = false;
	}
	
	public float GetTotalTimeTracked()
	{
		float current = _counter_secs;
		if (_hasStarted) {
			current += (Time.realtimeSinceStartup - _last_start_secs);
		}
		return current;
	}
}
