/*
 * Each time this object is enabled, hooks a UI button so that a click loads the scene at build
 * index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonEnable : MonoBehaviour
{
    public Button myButton; // Reference to the UI Button

    void OnEnable()
    {
        Debug.Log("Active!");
        // Clearing the runtime listeners first stops repeated enables from stacking handlers, so
        // one click triggers one load.
        myButton.onClick.RemoveAllListeners(); // Prevent multiple calls
        myButton.onClick.AddListener(OnButtonClick);
    }

    public void OnButtonClick()
    {
        Debug.Log("Button Clicked!");
        SceneManager.LoadScene(0);

    }
}
