using UnityEngine;
using UnityEngine.UI;

public class FadeBetweenModes : MonoBehaviour
{
    public Image fadeImage;
    public Animator animation;

    /// <summary>
    /// Restarts the animation from its beginning on layer 0. The image is hidden after time
    /// seconds, whatever the animation's length; a fade still pending is replaced.
    /// </summary>
    public void PlayFade(Color color, float time)
    {
        fadeImage.color = color;
        fadeImage.gameObject.SetActive(true);
        animation.Play("FadeAnimation", 0, 0);
        // The method is called by name, so renaming Desativate silently stops the image from being
        // hidden.
        CancelInvoke("Desativate");
        Invoke("Desativate", time);
    }

    public void Desativate()
    {
        fadeImage.gameObject.SetActive(false);
    }
}
