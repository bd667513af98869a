/*
 * Fades a sprite out while easing it up and to the right once StartAnimating is called; each
 * physics step FixedUpdate moves its position and colour a fixed fraction closer to the targets.
 */
using UnityEngine;

class FlyAwayExitAnimation : MonoBehaviour {

	private static Vector3 FLY_AWAY_TRANSLATION = new Vector3(1.5f, 1f, 0f);

	Vector3 _targetPosition;
	Color _targetColor;
	Vector3 _targetScale;
	bool _hasStartedAnimation = false;
	SpriteRenderer _spriteRenderer;

	public void Start() {
		_spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void FixedUpdate() {
		if(_hasStartedAnimation) {
			transform.localPosition = Vector3.Lerp(transform.localPosition, _targetPosition, Time.fixedDeltaTime * 2);

			_spriteRenderer.color = Color.Lerp(_spriteRenderer.color, _targetColor, Time.fixedDeltaTime * 5);
		}
	}

	public void StartAnimating() {
		// The offset is scaled by a factor from 0.9 to 1.1, so (1.5, 1) becomes anywhere from
		// (1.35, 0.9) to (1.65, 1.1).
		_targetPosition = this.transform.localPosition + FLY_AWAY_TRANSLATION * Random.Range(0.9f,1.1f);
		_targetColor  = this.gameObject.GetComponent<SpriteRenderer>().color;
		_targetColor.a = 0;
		_targetScale = new Vector3(0,0,0);
		_hasStartedAnimation = true;

		Destroy(this.gameObject.GetComponent<Animator>());
	}
}
