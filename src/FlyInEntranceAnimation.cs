/*
 * Plays an entrance: StartAnimating records the sprite's current position and colour as targets,
 * then hides the sprite and shifts it down and to the left, and FixedUpdate eases both back each
 * physics step.
 */
using UnityEngine;

public class FlyInEntranceAnimation : MonoBehaviour
{

    private static Vector3 FLY_IN_TRANSLATION = new Vector3(-1.5f, -1f, 0f);
    Vector3 _targetPosition;
    Color _targetColor;
    bool _hasStartedAnimation = false;
    SpriteRenderer _spriteRenderer;

    public void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void FixedUpdate()
    {
        if (_hasStartedAnimation)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, _targetPosition, Time.fixedDeltaTime * 2);

            // The colour rate is a quarter of the position rate, so the fade-in lags behind the
            // movement; with a 0.02 s step it covers 1% of the remaining gap per step.
            _spriteRenderer.color = Color.Lerp(_spriteRenderer.color, _targetColor, Time.fixedDeltaTime * 0.5f);
        }
    }

    public void StartAnimating()
    {
        _targetPosition = transform.localPosition;
        _targetColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        Color color = this.gameObject.GetComponent<SpriteRenderer>().color;
        color.a = 0;
        this.gameObject.GetComponent<SpriteRenderer>().color = color;
        this.transform.localPosition = _targetPosition + FLY_IN_TRANSLATION * UnityEngine.Random.Range(0.9f, 1.1f);
        _hasStartedAnimation = true;

        Destroy(this.gameObject.GetComponent<Animator>());
    }
}
