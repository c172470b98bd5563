/*
 * Runs the pre-match countdown. It locks both players' movement, shows each number with a
 * grow-then-fade animation, and then shows "START!". It re-enables movement as START appears.
 * After that animation it reveals the match UI and sets gameHandler.isRunning, which lets
 * GameHandler's clock begin ticking.
 */
using UnityEngine;
using TMPro;
using System.Collections;

public class CountdownManager : MonoBehaviour
{
    public TextMeshProUGUI countdownText;
    public float countdownTime = 3f;
    public PlayerMovement player;
    public Player2Movement player2;
    public GameObject UI;
    public GameHandler gameHandler;

    void Start()
    {
        // Disable player movement before countdown starts
        if (player != null) player.enabled = false;
        if (player2 != null) player2.enabled = false;
        // Movement is disabled before the coroutine starts so neither player can act during the
        // numbers; null players are skipped.
        StartCoroutine(CountdownRoutine());

    }

    IEnumerator CountdownRoutine()
    {
        // The float is truncated, so a countdownTime of 3 (or 3.7) shows 3, 2, 1. Each number
        // takes about growTime plus fadeTime, which is one second here.
        for (int i = (int)countdownTime; i > 0; i--)
        {
            countdownText.text = i.ToString();
            yield return PopOutFadeShrink(countdownText, 1f, 1.5f, 0.5f, 0.5f, 0.3f);
        }

        countdownText.text = "START!";

        // Enable player movement
        if (player != null) player.enabled = true;
        if (player2 != null) player2.enabled = true;

        // Players are already free to move while START! animates; the clock only starts once this
        // animation finishes.
        yield return PopOutFadeShrink(countdownText, 1f, 1.5f, 0.5f, 0.5f, 0.3f);
        UI.SetActive(true);
        // Setting this is what starts GameHandler.Update decrementing timeRemaining.
        gameHandler.isRunning = true;
        countdownText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Scales the text from startScale up to popScale, then fades its alpha to zero, then resets
    /// scale and colour so the text can be reused for the next step.
    /// </summary>
    IEnumerator PopOutFadeShrink(TextMeshProUGUI text, float startScale, float popScale, float growTime, float fadeTime, float shrinkTime)
    {
        float time = 0f;
        Color originalColor = text.color;

        // Grow quickly
        while (time < growTime)
        {
            float scale = Mathf.Lerp(startScale, popScale, time / growTime);
            text.transform.localScale = Vector3.one * scale;
            time += Time.deltaTime;
            yield return null;
        }
        // Snaps to the exact target, since the loop exits on a frame whose time may fall short of
        // or pass growTime.
        text.transform.localScale = Vector3.one * popScale;

        // Fade out fully
        time = 0f;
        while (time < fadeTime)
        {
            float alpha = Mathf.Lerp(1f, 0f, time / fadeTime);
            text.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);
            time += Time.deltaTime;
            yield return null;
        }
        // The colour must be reset after the fade, or the next number would be drawn invisible.
        text.color = originalColor; // Make text visible again for the next step

        // Shrink to default size
        text.transform.localScale = Vector3.one * startScale; // Return to normal scale
    }
}
