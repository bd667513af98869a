using UnityEngine;

// General notes: This class is used to execute the procedural background effect of the App

public class BackgroundElement : MonoBehaviour
{
    // Cache SpriteRender to avoid GetComponent calls in the future
    public SpriteRenderer Sprite;

    static float MINIMUM_ALPHA = 0.01f;
    static float MAXIMUM_ALPHA = 0.3f;
    static float DURATION = 3f;
    public static float INITIAL_ALPHA = 0.15f;

    [SerializeField] float duration;
    public float Min = MINIMUM_ALPHA;
    public float Max = MAXIMUM_ALPHA;
    Color _targetColor;
    float _animationSpeed = 1f;
    bool _hasStoppedAnimating;

    /// <summary>
    /// Sets the starting alpha, then picks a new target alpha at once and again every duration
    /// seconds.
    /// </summary>
    public void Init()
    {
        duration = DURATION;
        Min = MINIMUM_ALPHA;
        Max = MAXIMUM_ALPHA;
        Sprite = GetComponent<SpriteRenderer>();
        Color currColor = Sprite.color;
        Sprite.color = new Color(currColor.r, currColor.g, currColor.b, INITIAL_ALPHA);
        InvokeRepeating("randomColor", 0, duration);
    }

    public void lerpColor()
    {
        // Eases toward the target rather than reaching it. With speed 1 and duration 3 at 60 fps,
        // the factor is about 0.0056 per frame. It only runs when the manager's UpdateMe calls it.
        Sprite.color = Color.Lerp(Sprite.color, _targetColor, _animationSpeed * Time.deltaTime / duration);
    }

    // chooses random color and sets using InvokeRepeating in the Init function
    void randomColor()
    {
        Color currColor = Sprite.color;
        // Only alpha is randomised; the current RGB is kept.
        currColor.a = Random.Range(Min, Max);
        _targetColor = currColor;
    }

    public void ResetToInitialAlphaAndStopAnimating()
    {
        Color currColor = Sprite.color;
        currColor.a = INITIAL_ALPHA;
        _targetColor = currColor;
        // Ten times the speed makes the fade back quick. The cancel below stops new targets, so
        // the colour settles on INITIAL_ALPHA as long as lerpColor keeps being called.
        _animationSpeed = 10f;
        CancelInvoke("randomColor");
    }
}
