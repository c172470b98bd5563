/*
 * Runs a five-second button-mashing strength test for whichever of two players is active at this
 * station. Start caches both movement scripts, the mallet, the hit effect and the audio sources by
 * child index. While a player is active here, Update copies the score to the UI text chosen in
 * BeginMinigame. The timer coroutine counts each fire press, then plays a result sound and effect,
 * waits two seconds and hands the score to that player's EndMinigame.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

#nullable enable

public class HammerMinigame : MonoBehaviour
{
    Collider entry;
    int score;
    int highscore;
    PlayerMovement? playermovement;
    Player2Movement? player2move;
    EntranceColliderHandler? entranceColliderHandler;
    bool isMinigameActive = false;
    GameObject? particles;
    GameObject? mallet;
    GameObject? hit;
    ParticleSystem? hitParticles;
    public GameObject? UI;
    TextMeshProUGUI? playerUIscore;
    AudioSource[] audios;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        playermovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        player2move = GameObject.FindGameObjectWithTag("Player2").GetComponent<Player2Movement>();
        particles = transform.GetChild(4).gameObject;
        mallet = transform.GetChild(0).gameObject;
        // The hit effect is child 3 of child 1. Its ParticleSystem is cached so the timer can grow
        // it and play it.
        hit = transform.GetChild(1).transform.GetChild(3).gameObject;
        hitParticles = hit.gameObject.GetComponent<ParticleSystem>();
        entranceColliderHandler = transform.GetChild(2).GetComponent<EntranceColliderHandler>();
        // The timer plays index 0 for lower scores and index 1 for higher ones, so this object
        // needs at least two AudioSources.
        audios = this.GetComponents<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore.text = score.ToString();
        }
        if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore.text = score.ToString();
        }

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
        score = 0; particles.SetActive(false);
        StartCoroutine(MinigameTimer(player));
    }

    private IEnumerator MinigameTimer(GameObject player)
    {
        float duration = 5f;
        float startTime = Time.time;

        Debug.Log("Start!");

        while (Time.time < startTime + duration)
        {

            if ((Input.GetButtonDown("Fire") && playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame) || 
                 Input.GetButtonDown("Fire2") && player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
            {
                // Each press tilts the mallet 1 degree about z and grows the hit effect by 0.02
                // per axis, so 40 presses add 0.8 to each scale axis.
                mallet.transform.Rotate(0f, 0f, -1f);
                hitParticles.transform.localScale += new Vector3(0.02f, 0.02f, 0.02f);

                score++;
            }
            yield return null; // Wait for the next frame
        }

        // Rotating back by the score undoes the per-press tilt and returns the mallet to its
        // starting angle.
        mallet.transform.Rotate(0f, 0f, score);
        // Forty presses in five seconds, eight per second, earns the second sound, which starts
        // half a second into its clip.
        if (score < 40)
        {
            audios[0].Play();
        } else
        {
            audios[1].time = 0.5f;
            audios[1].Play();
        }
        Debug.Log($"Spacebar presses during minigame: {score}");
        if (hitParticles != null)
        {
            hitParticles.Play();
        }
        // The pause lets the sound and particles play before the effect's scale resets to 0.1 and
        // the particles show again.
        yield return new WaitForSeconds(2f);
        hitParticles.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        particles.SetActive(true);

        if (player.tag == "Player")
        {
            // The score goes to the movement script whose tag matches the player passed to
            // BeginMinigame.
            playermovement.EndMinigame(score, "Hammer");
        }
        if (player.tag == "Player2")
        {
            player2move.EndMinigame(score, "Hammer");
        }
    }
}
