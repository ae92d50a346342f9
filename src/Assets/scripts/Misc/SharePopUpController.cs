/*
 * Switches the share popup's status texts between sharing, failure and success, then closes the
 * popup after a result. Each result coroutine shows its text, waits two seconds, then sends
 * TweenOut to the popup and FadeOut to the background. ShareSuccessful and ShareFail first tween
 * the sharing text out and wait 0.7 seconds. OnDisable hides the popup and every text, so the next
 * opening starts blank.
 */
using UnityEngine;
using System.Collections;

public class SharePopUpController : MonoBehaviour {
    public GameObject background;
    public GameObject sharePopup;

    public GameObject textSharing;
    public GameObject textWhoops;
    public GameObject textSuccess;

    private void OnDisable() {
        sharePopup.SetActive(false);
        textSharing.SetActive(false);
        textWhoops.SetActive(false);
        textSuccess.SetActive(false);
    }

    public void SharingActive() {
        Debug.Log("SharingActive");
        textWhoops.SetActive(false);
        textSuccess.SetActive(false);
        textSharing.SetActive(true);
    }

    public void FailActive() {
        // FailActive shows the failure text at once, without tweening the sharing text out first.
        StartCoroutine(FailActiveProcess());
    }

    IEnumerator FailActiveProcess() {
        textWhoops.SetActive(true);
        yield return new WaitForSeconds (2);

        sharePopup.SendMessage("TweenOut");
        background.SendMessage("FadeOut");
    }

    public void ShareSuccessful() {
        StartCoroutine(ShareSuccessfulProcess());
    }

    IEnumerator ShareSuccessfulProcess() {
        textSharing.SendMessage("TweenOut");
        yield return new WaitForSeconds(0.7f);

        textSuccess.SetActive(true);
        yield return new WaitForSeconds(2);

        sharePopup.SendMessage("TweenOut");
        background.SendMessage("FadeOut");
    }

    public void ShareFail() {
        StartCoroutine(ShareFailProcess());
    }

    IEnumerator ShareFailProcess() {
        textSharing.SendMessage("TweenOut");
        yield return new WaitForSeconds(0.7f);

        textWhoops.SetActive(true);
        yield return new WaitForSeconds(2);

        sharePopup.SendMessage("TweenOut");
        background.SendMessage("FadeOut");
    }
}
