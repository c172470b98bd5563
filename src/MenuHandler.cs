using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Handles main-menu buttons by their GameObject name. Play loads the scene at build index 1, HowTo
/// and Rebind open their panels, and Back closes both. Buttons pass themselves in as the argument.
/// </summary>
public class MenuHandler : MonoBehaviour
{
    // Reference to the GameObject that needs to be toggled

    public GameObject Howto;
    public GameObject Controls;

    public void OnButtonClick(Button button)
    {
        // Toggle the GameObject's active state

        if(button.name == "Play")
        {
            SceneManager.LoadScene(1);
        }

        if (button.name == "HowTo")
        {
            Howto.SetActive(true);
        }

        if (button.name == "Rebind")
        {
            Controls.SetActive(true);
        }

        if (button.name == "Back")
        {
            Howto.SetActive(false);
            Controls.SetActive(false);
        }
    }
}
