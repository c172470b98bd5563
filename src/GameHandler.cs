/*
 * Runs the match. It counts down the match clock once CountdownManager sets isRunning, and colours
 * each of five minigame indicators by which player's personal best is higher. It moves a crown
 * onto the player who leads more indicators. When time runs out it shows the winner canvas, and
 * the winner is chosen by which crown is active. Start must run before UpdateScores, because it
 * resolves the crowns and indicator renderers through fixed child-index paths.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameHandler : MonoBehaviour
{
    public Material CatAdvantageColor;
    public Material DogAdvantageColor;
    public Material StarterColor;
    GameObject UIRenders;
    PlayerMovement playermovement;
    Player2Movement player2movement;
    GameObject P1Crown;
    GameObject P2Crown;
    Renderer Hammer;
    Renderer Water;
    Renderer Ring;
    Renderer Mole;
    Renderer Basket;
    int hammerHigh;
    int waterHigh;
    int ringHigh;
    int moleHigh;
    int basketHigh;
    int P1High;
    int P2High;
    public TextMeshProUGUI timer;
    int timerint;
    public bool isRunning = false;
    int rescore;
    public GameObject winnerCanvas;
    public GameObject P1WinImg;
    public GameObject P2WinImg;
    public TextMeshProUGUI winnerText;
    /// <summary>
    /// Match length in seconds; it is also used as a sentinel after the match ends.
    /// </summary>
    public float timeRemaining = 120;
    AudioSource audio;
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        hammerHigh = waterHigh = ringHigh = moleHigh = basketHigh = P1High = P2High = 0;
        UIRenders = GameObject.FindGameObjectWithTag("UIRenders");
        playermovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        player2movement = GameObject.FindGameObjectWithTag("Player2").GetComponent<Player2Movement>();
        // The crown is found by a fixed child path under each tagged player, so the player
        // prefabs' hierarchy must keep this exact order or GetChild throws.
        P1Crown = GameObject.FindGameObjectWithTag("Player").transform.GetChild(1).GetChild(0).GetChild(2).GetChild(0).gameObject;
        P2Crown = GameObject.FindGameObjectWithTag("Player2").transform.GetChild(1).GetChild(0).GetChild(2).GetChild(0).gameObject;
        // Indicator order under UIRenders is Hammer, Water, Ring, Mole, Basket (children 0 to 4),
        // and each starts in the neutral material.
        Hammer = UIRenders.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Renderer>();
        Hammer.material = StarterColor;
        Water = UIRenders.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<Renderer>();
        Water.material = StarterColor;
        Ring = UIRenders.transform.GetChild(2).GetChild(0).GetChild(1).GetComponent<Renderer>();
        Ring.material = StarterColor;
        Mole = UIRenders.transform.GetChild(3).GetChild(0).GetChild(1).GetComponent<Renderer>();
        Mole.material = StarterColor;
        Basket = UIRenders.transform.GetChild(4).GetChild(0).GetChild(1).GetComponent<Renderer>();
        Basket.material = StarterColor;
        // Keeps the clock stopped until CountdownManager turns it on.
        isRunning = false;

        audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        // The clock only ticks while running. The else branch handles expiry independently of
        // isRunning.
        if (isRunning && timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime; // Decrease time
            UpdateTimerDisplay();
        }

        else if (timeRemaining <= 0)
        {
            isRunning = false;
            timeRemaining = 0;
            UpdateTimerDisplay(); // Stop timer at 0
            // Parking the time at 1000 with isRunning false means neither branch fires on later
            // frames, so TimerFinished runs exactly once.
            timeRemaining = 1000;
            TimerFinished();
        }
    }

    void UpdateTimerDisplay()
    {
        // For example, 75.4 seconds gives minutes 1 and seconds 15, shown as "01:15".
        int minutes = Mathf.FloorToInt(timeRemaining / 60);
        int seconds = Mathf.FloorToInt(timeRemaining % 60);
        timer.text = string.Format("{0:00}:{1:00}", minutes, seconds);

        // Under 30 seconds left, the clock turns red; otherwise it is white.
        if(timeRemaining < 30)
        {
            timer.color = Color.red;
        }

        else
        {
            timer.color = Color.white;
        }

    }

    void TimerFinished()
    {
        Debug.Log("Timer Finished!");
        winnerCanvas.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        audio.Stop();

        // The winner is read from the crown state that UpdateCrown left behind. When neither crown
        // shows, the match is a draw.
        if(P1Crown.activeSelf)
        {
            P1WinImg.SetActive(true);
            P2WinImg.SetActive(false);
            winnerText.text = "Player 1 Wins!";
        }

        else if(P2Crown.activeSelf)
        {
            P2WinImg.SetActive(true);
            P1WinImg.SetActive(false);
            winnerText.text = "Player 2 Wins!";
        }

        else
        {
            P1WinImg.SetActive(false);
            P2WinImg.SetActive(false);
            winnerText.text = "It's a Draw!";
        }
    }

    /// <summary>
    /// Recolours only the indicator named by game: cat material if Player 1's best is higher, dog
    /// if Player 2's is, neutral on a tie. It then recomputes the crown from all five indicators.
    /// Unknown game names change no indicator but still refresh the crown.
    /// </summary>
    public void UpdateScores (int player, string game) //winner should be sent in as the player. (1 or 2)
    {
        if (game == "Hammer")
        {
            if(playermovement.PBHammer > player2movement.PBHammer)
            {
                Hammer.material = CatAdvantageColor;

            }

            else if (playermovement.PBHammer < player2movement.PBHammer)
            {
                Hammer.material = DogAdvantageColor;
            }

            else
            {
                Hammer.material = StarterColor;
            }


        }

        if (game == "Water")
        {
            if (playermovement.PBWater > player2movement.PBWater)
            {
                Water.material = CatAdvantageColor;

            }

            else if (playermovement.PBWater < player2movement.PBWater)
            {
                Water.material = DogAdvantageColor;
            }

            else
            {
                Water.material = StarterColor;
            }
        }

        if (game == "Ring")
        {
            if (playermovement.PBRing > player2movement.PBRing)
            {
                Ring.material = CatAdvantageColor;

            }

            else if (playermovement.PBRing < player2movement.PBRing)
            {
                Ring.material = DogAdvantageColor;
            }

            else
            {
                Ring.material = StarterColor;
            }

        }

        if (game == "Mole")
        {
            if (playermovement.PBMole > player2movement.PBMole)
            {
                moleHigh = 1;
                Mole.material = CatAdvantageColor;
                P1High += 1;

                if (P2High != 0)
                {
                    P2High -= 1;
                }

            }

            else if (playermovement.PBMole < player2movement.PBMole)
            {
                Mole.material = DogAdvantageColor;
            }

            else
            {
                Mole.material = StarterColor;
            }

        }

        if (game == "Basket")
        {
            if (playermovement.PBBasket > player2movement.PBBasket)
            {
                Basket.material = CatAdvantageColor;

            }

            else if (playermovement.PBBasket < player2movement.PBBasket)
            {
                Basket.material = DogAdvantageColor;
            }

            else
            {
                Basket.material = StarterColor;
            }

        }

        // The crown is always recomputed from scratch, so calling this for any single game keeps
        // the leader consistent across all five.
        UpdateCrown();
    }

    /// <summary>
    /// Tallies how many indicators currently show each player's advantage material, then gives the
    /// crown to the higher count. For example, three cat and one dog indicators crown Player 1,
    /// while a 2–2 split hides both crowns.
    /// </summary>
    void UpdateCrown()
    {
        // These locals shadow the fields of the same names, so the tally starts at zero on every
        // call.
        int P1High = 0;
        int P2High = 0;

        if (Hammer.sharedMaterial == CatAdvantageColor)
        {
            P1High += 1;
        }

        if (Hammer.sharedMaterial == DogAdvantageColor)
        {
            P2High += 1;
        }

        if (Water.sharedMaterial == CatAdvantageColor)
        {
            P1High += 1;
        }

        if (Water.sharedMaterial == DogAdvantageColor)
        {
            P2High += 1;
        }

        if (Ring.sharedMaterial == CatAdvantageColor)
        {
            P1High += 1;
        }

        if (Ring.sharedMaterial == DogAdvantageColor)
        {
            P2High += 1;
        }

        if (Mole.sharedMaterial == CatAdvantageColor)
        {
            P1High += 1;
        }

        if (Mole.sharedMaterial == DogAdvantageColor)
        {
            P2High += 1;
        }

        if (Basket.sharedMaterial == CatAdvantageColor)
        {
            P1High += 1;
        }

        if (Basket.sharedMaterial == DogAdvantageColor)
        {
            P2High += 1;
        }

        Debug.Log(P1High.ToString() + " " + P2High.ToString());
        
        // Exactly one crown is active only when one player strictly leads.
        if (P1High > P2High)
        {
            P1Crown.SetActive(true);
            P2Crown.SetActive(false);
        }

        else if(P1High < P2High)
        {
            P1Crown.SetActive(false);
            P2Crown.SetActive(true);
        }

        else
        {
            P1Crown.SetActive(false);
            P2Crown.SetActive(false);
        }
    }
}
