/*
 * Runs a 15-second whack-a-mole round in which the active player steers a hammer over the holes
 * and swings it. Start caches both movement scripts, the entrance, the hammer and the particles by
 * child index, and saves the hammer's starting pose in a new object. While a player is active at
 * this station, Update writes the score to their UI text and moves the hammer with their axes. A
 * fire press starts a swing unless one is already running. MoleObject children add to the score,
 * and the timer coroutine only waits, then restores the hammer and reports the score.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

#nullable enable

public class MoleMinigame : MonoBehaviour
{
    Collider entry;
    public int score;
    int highscore;
    PlayerMovement? playermovement;
    Player2Movement? player2move;
    EntranceColliderHandler? entranceColliderHandler;
    bool isMinigameActive = false;
    GameObject? hammer;
    float hammerSpeed = 2f;
    public GameObject? particles;
    public GameObject? UI;
    TextMeshProUGUI? playerUIscore;
    Transform? starterHammer;
    bool isSwinging;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        isSwinging = false;
        playermovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        player2move = GameObject.FindGameObjectWithTag("Player2").GetComponent<Player2Movement>();
        entranceColliderHandler = transform.GetChild(2).GetComponent<EntranceColliderHandler>();
        this.hammer = transform.GetChild(3).gameObject;
        particles = transform.GetChild(4).gameObject;

        // This new object has no parent and holds the hammer's initial position, rotation and
        // scale, which are used to put the hammer back after a round.
        starterHammer = new GameObject("StarterArrow").transform;
        starterHammer.transform.SetPositionAndRotation(hammer.transform.position, hammer.transform.rotation);
        starterHammer.transform.localScale = hammer.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore.text = score.ToString();
            HandleHammerMovement(playermovement.gameObject);
        }
        if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore.text = score.ToString();
            HandleHammerMovement(player2move.gameObject);
        }

    }

    private void HandleHammerMovement(GameObject player)
    {
        //Get player's inputs
        float Horizontal, Vertical;
        if (player.tag == "Player")
        {
            Horizontal = Input.GetAxis("Horizontal");
            Vertical = Input.GetAxis("Vertical");
        }
        else
        {
            Horizontal = Input.GetAxis("Horizontal2");
            Vertical = Input.GetAxis("Vertical2");
        }
        //Movement Vars
        Vector3 MoveWHammer = new Vector3(Horizontal, 0, Vertical) * hammerSpeed * Time.deltaTime;
        hammer.transform.Translate(MoveWHammer, Space.World);

        // Check for swing input
        if ((Input.GetButtonDown("Fire") && playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame) ||
                Input.GetButtonDown("Fire2") && player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            // isSwinging blocks overlapping swings, so presses during a swing are ignored and not
            // queued.
            if (!isSwinging)
            {
                StartCoroutine(HammerSwing(player));
            }
        }
    }

     /// <summary>
     /// Swings the hammer 90 degrees in 0.1 s, holds for 0.1 s, swings back in 0.1 s, then snaps to
     /// the exact start rotation, so a full swing takes about 0.3 s.
     /// </summary>
     IEnumerator HammerSwing(GameObject player)
     {
        isSwinging = true;
        float swingDuration = 0.1f;
        Quaternion startRotation = hammer.transform.rotation;
        // Multiplying on the right applies the turn in the hammer's local frame.
        Quaternion targetRotation = startRotation * Quaternion.Euler(0, 0, 90f); // Rotate 90 degrees around Z-axis

        float elapsedTime = 0f;

        // Swing
        while (elapsedTime < swingDuration)
        { 
            // elapsedTime / swingDuration runs from 0 toward 1, which takes about six frames per
            // half-swing at 60 fps.
            hammer.transform.rotation = Quaternion.Slerp(startRotation, targetRotation, elapsedTime / swingDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        hammer.transform.rotation = targetRotation; // Ensure final angle is reached
        Debug.Log("Swung!");
        
        // Delay before swinging back
        yield return new WaitForSeconds(0.1f);

        elapsedTime = 0f;

        // Swing back
        while (elapsedTime < swingDuration)
        {
            hammer.transform.rotation = Quaternion.Slerp(targetRotation, startRotation, elapsedTime / swingDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Reset hammer rotation
        hammer.transform.rotation = startRotation;

        isSwinging = false;
    }

    public void print()
    {
        Debug.Log("Yo!");
    }

    public void BeginMinigame(GameObject player)
    {
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore = UI.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore = UI.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        // Hiding the particles is what lets MoleObject count hits, and those hits are the only
        // source of score.
        score = 0; particles.SetActive(false);
        StartCoroutine(MinigameTimer(player));
    }

    private IEnumerator MinigameTimer(GameObject player)
    {
        float duration = 15f;
        float startTime = Time.time;

        Debug.Log("Start!");

        // This loop only waits; Update, HammerSwing and MoleObject handle movement, swings and
        // hits meanwhile.
        while (Time.time < startTime + duration)
        {
            yield return null; // Wait for the next frame
        }

        Debug.Log($"Spacebar presses during minigame: {score}");

        // Snaps the hammer back to where it started, undoing any steering during the round.
        hammer.transform.SetPositionAndRotation(starterHammer.position, starterHammer.rotation);
        hammer.transform.localScale = starterHammer.localScale;

        particles.SetActive(true);

        // The score goes to the movement script whose tag matches the player passed to
        // BeginMinigame.
        if (player.tag == "Player")
        {
            playermovement.EndMinigame(score, "Mole");
        }
        if (player.tag == "Player2")
        {
            player2move.EndMinigame(score, "Mole");
        }
    }
}
