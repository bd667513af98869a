using System.Collections;
using UnityEngine;

public class credits : MonoBehaviour
{
    [SerializeField] private GameManager gameManager;

    [SerializeField] private GameObject logo;

    /// <summary>
    /// The wait is half the fade, so the screens swap while the fade covers them.
    /// </summary>
    private float timeFade = 0.5f;
    private float timeBetweenFade = 0.25f;


    // Start is called before the first frame update
    void Start()
    {

    }

    // This function fades into the credits, waits until the animation ends or the screen is clicked, then fades back to the main menu
    private IEnumerator WaitForAnimation(Animator animator)
    {         
        gameManager.fadeBetweenModes.PlayFade(gameManager.colorManager.SecundaryColor(), timeFade);
        gameManager.colorManager.UpdateColors();
        yield return new WaitForSeconds(timeBetweenFade);    
        logo.SetActive(true);
        gameManager.objectFromMenu.SetActive(false);
        GetComponent<UnityEngine.UI.Text>().enabled = true;

        GetComponent<UnityEngine.UI.Text>().color = gameManager.colorManager.PrimaryColor();

        // Waits at least one frame before checking, so the click that opened the credits cannot
        // close them.
        do
        {
            yield return null;
            if (Input.GetMouseButtonDown(0))
            {
                break;
            }
        } while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1);

        gameManager.fadeBetweenModes.PlayFade(gameManager.colorManager.SecundaryColor(), timeFade);
        yield return new WaitForSeconds(timeBetweenFade);
        GetComponent<UnityEngine.UI.Text>().enabled = false;
        gameManager.objectFromMenu.SetActive(true);
        // Deactivating this object stops this coroutine, so the steps after it do not run here.
        gameObject.SetActive(false);
        logo.SetActive(false);
        gameManager.colorManager.UpdateColors();
    }

    // This function is to start animation, should only be called once unless the animation is finished
    public void StartAnimation()
    {
        gameObject.SetActive(true);
        Animator animator = GetComponent<Animator>();
        animator.Play("CreditsAnim", 0, 0);
        StartCoroutine(WaitForAnimation(animator));
    }
}
