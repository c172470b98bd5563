/*
 * Fades a canvas in from transparent to opaque over one second when the scene starts, adding a
 * CanvasGroup if the object has none.
 */
using System.Collections;
using UnityEngine;

public class CanvasFade : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        canvasGroup.alpha = 0f; // Start fully transparent
        StartCoroutine(FadeIn(1f)); // Fade in over 1 second
    }

    IEnumerator FadeIn(float duration)
    {
        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;
            // Alpha follows elapsed time linearly, so with a duration of 1, at time 0.25 the alpha
            // is 0.25. The final assignment after the loop covers frames that overshoot.
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, time / duration); // Linearly increase alpha
            yield return null; // Wait until the next frame
        }
        canvasGroup.alpha = 1f; // Ensure it's fully visible at the end
    }
}
