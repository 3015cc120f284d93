/*
 * Fades a black full-screen Image in or out by stepping its alpha once per frame in a coroutine,
 * then runs an optional callback. Start fades it away using the inspector timeout.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class ImageFade : MonoBehaviour {

    Image img;
    public int timeout;

	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();

        FadeScreen(true, timeout);
	}

    IEnumerator FadeImage(bool fadeAway, int timeout, Action callback = null)
    {
        if (fadeAway)
        {
            // Alpha falls from timeout to 0 by frame time, so a timeout of 2 takes about 2 s.
            for (float i = timeout; i >= 0; i -= Time.deltaTime)
            {
                img.color = new Color(0, 0, 0, i);
                yield return null;
            }
            // Deactivating the image after a fade-away is why FadeScreen reactivates it first.
            img.gameObject.SetActive(false);
        }
        else
        {
            // Alpha rises from -timeout to 1, so the fade takes about timeout + 1 seconds; a
            // timeout of 0 takes about 1 s.
            for (float i = timeout * -1; i <= 1; i += Time.deltaTime)
            {
                img.color = new Color(0, 0, 0, i);
                yield return null;
            }
        }

        if (callback != null)
            callback();
    }	

    /// <summary>
    /// Show Fade image.
    /// fadeAway = true -> Show screen content, fadeAway = false -> Hide screen content
    /// </summary>
    public void FadeScreen(bool fadeAway, int timeout,  Action callback = null)
    {
        // Coroutines cannot start on an inactive GameObject, so the image is activated before the
        // fade begins.
        img.gameObject.SetActive(true);
        StartCoroutine(FadeImage(fadeAway, timeout, callback));
    }
}
