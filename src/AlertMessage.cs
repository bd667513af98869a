/*
 * Coroutines that open the alert object with a message, keep it visible for two seconds, play its
 * closing animation, wait one more second and then hide it. AlertMessage is not a MonoBehaviour,
 * so the caller must run these with StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class AlertMessage
{
    private GameObject hintAlert;

    public AlertMessage(GameObject hintAlert)
    {
        this.hintAlert = hintAlert;
    }

    public IEnumerator ShowAlertHints(int nHints)
    {
        hintAlert.SetActive(true);
        // Passing normalized time 0 restarts the animation from its first frame, even if the alert
        // is already animating.
        hintAlert.GetComponent<Animator>().Play("HintAlert", 0, 0);
        hintAlert.GetComponentInChildren<Text>().text = "YOU RECEIVED " + nHints + " HINTS!";

        yield return new WaitForSeconds(2f);

        hintAlert.GetComponent<Animator>().Play("HintAlertClose", 0, 0);

        yield return new WaitForSeconds(1f);

        hintAlert.SetActive(false);
    }

    public IEnumerator NoInternet()
    {
        hintAlert.SetActive(true);
        hintAlert.GetComponent<Animator>().Play("HintAlert", 0, 0);
        hintAlert.GetComponentInChildren<Text>().text = "NO CONNECTION";

        yield return new WaitForSeconds(2f);

        hintAlert.GetComponent<Animator>().Play("HintAlertClose", 0, 0);

        yield return new WaitForSeconds(1f);

        hintAlert.SetActive(false);
    }
}
