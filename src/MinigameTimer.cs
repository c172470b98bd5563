/*
 * Shows a per-minigame countdown in whole seconds and turns it red for the last five.
 * StartCountdown activates the object and sets the time, and Update counts it down. The object
 * deactivates itself at zero, which also halts its own Update.
 */
using TMPro;
using UnityEngine;

public class MinigameTimer : MonoBehaviour
{
    public TextMeshProUGUI timerText; // Assign TMP text in Inspector
    private float timeRemaining;
    private bool isCountingDown = false;

    void Start()
    {
    }

    public void StartCountdown(float seconds)
    {
        // The object must be activated here, because it switches itself off when a previous
        // countdown ended.
        gameObject.SetActive(true);
        timeRemaining = seconds;
        isCountingDown = true;
        UpdateTimerDisplay();
    }

    void Update()
    {
        if (isCountingDown && timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;

            // Clamps to zero so the display never shows a negative value.
            if (timeRemaining <= 0)
            {
                timeRemaining = 0;
                isCountingDown = false;
                gameObject.SetActive(false);
            }

            UpdateTimerDisplay();
        }
    }

    void UpdateTimerDisplay()
    {
        // Show remaining whole seconds
        timerText.text = Mathf.Ceil(timeRemaining).ToString();

        // Red from 5 seconds down, white above.
        if (timeRemaining <= 5)
        {
            timerText.color = Color.red;
        }
        else
        {
            timerText.color = Color.white;
        }
    }
}
