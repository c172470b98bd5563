/*
 * Runs the ring-toss booth for whichever player starts it. Start finds both players by tag and
 * takes booth parts by child index: 0 is the ring template, 2 the entrance, 4 the aim arrow, 5 the
 * particles. BeginMinigame picks the player's score text, resets the score and starts a 15 s
 * coroutine. During it, Update steers the arrow for the playing player and each Fire press
 * launches a ring. At the end the coroutine removes thrown rings, resets the arrow and turns the
 * particles back on, which also stops ringcollider from scoring. It then reports the score through
 * the player's EndMinigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class RingTossMinigame : MonoBehaviour
{

    Collider entry;

    public int score;

    private int highscore;

    /// <summary>
    /// Prefab cloned for each throw; the throw reads its Ring and Rigidbody components straight
    /// away.
    /// </summary>
    public GameObject ringObj; // Prefab for the ring that the player will throw.

    private PlayerMovement playermovement;
    private Player2Movement player2move;
    private bool isMinigameActive = false;

    public float tiltSpeed = 50f;

    private Transform ring;

    private Vector3 shootTransform;

    private EntranceColliderHandler entranceColliderHandler;
    private GameObject arrow;

    public GameObject particles;

    private int powerSpeed;
    /// <summary>
    /// Arrow z scale × 2, recomputed every aim frame and read by each throw.
    /// </summary>
    private float force;

    public GameObject UI;

    private TextMeshProUGUI playerUIscore;
    private Transform starterArrow;

    public AudioSource audio;

    void Start()
    {
        playermovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        player2move = GameObject.FindGameObjectWithTag("Player2").GetComponent<Player2Movement>();
        entranceColliderHandler = transform.GetChild(2).GetComponent<EntranceColliderHandler>();
        ring = transform.GetChild(0);
        arrow = transform.GetChild(4).gameObject;
        // Empty object holding the arrow's starting pose and scale; it is the floor for power and
        // the pose the arrow is reset to.
        starterArrow = new GameObject("StarterArrow").transform;
        starterArrow.transform.SetPositionAndRotation(arrow.transform.position, arrow.transform.rotation);
        starterArrow.transform.localScale = arrow.transform.localScale;
        particles = transform.GetChild(5).gameObject;
        audio = GetComponent<AudioSource>();
        // Spawn point fixed at the arrow's starting position.
        shootTransform = arrow.transform.position;
        powerSpeed = 1;
        
    }

    void Update()
    {
        // Each check drives aim only for a player whose active booth name matches this booth.
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore.text = score.ToString();
            HandleArrowAim(playermovement.gameObject);
        }
         if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore.text = score.ToString();
            HandleArrowAim(player2move.gameObject);
            }
    }
   
    void HandleArrowAim(GameObject player)
    {
        float powerInput;
        float mouseX;
        if (player.tag == "Player"){   
            powerInput = Input.GetAxis("Power");
            mouseX = Input.GetAxis("Horizontal");
        }
        else{
            powerInput = Input.GetAxis("Power2");
            mouseX = Input.GetAxis("Horizontal2");
        }
        float tiltDeltaX = mouseX * tiltSpeed * Time.deltaTime;
        float powerDelta = powerInput * powerSpeed * Time.deltaTime;

        arrow.transform.Rotate(0, tiltDeltaX, 0, Space.World);

        // Z scale grows with the power axis at powerSpeed per second and never drops below the
        // starting z. For example, starting at 1 and holding full power for 0.5 s gives 1.5, so
        // force becomes 3.
        arrow.transform.localScale = new Vector3(arrow.transform.localScale.x, arrow.transform.localScale.y, Mathf.Max(arrow.transform.localScale.z + powerDelta, starterArrow.localScale.z));
        force = (arrow.transform.localScale.z * 2);
    }

    public void print(){
        Debug.Log("Yo!");
    }

    public void BeginMinigame(GameObject player)
    {
        // Uses the score text under UI's first child for the first player and the second child for
        // the second; the caller must already have set its isMinigameActive.
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore = UI.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore = UI.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        score = 0;
        arrow.SetActive(true);
        // Particles being off marks the round as running; ringcollider counts bottle contacts only
        // then.
        particles.SetActive(false);
        StartCoroutine(MinigameTimer(player));
    }

    IEnumerator MinigameTimer(GameObject player)
    {
        float duration = 15f; // Minigame duration in seconds.
        float startTime = Time.time;

        Debug.Log("Start!");

        // Polled every frame for 15 s. The first player throws with Fire and the second with
        // Fire2, each only while playing this booth.
        while (Time.time < startTime + duration)
        {
            if ((Input.GetButtonDown("Fire") && playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)|| (Input.GetButtonDown("Fire2") && player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)){            
                GameObject thrownRing = Instantiate(ringObj, shootTransform, ring.transform.rotation);
                // Parenting and the ThrownRing tag let the end-of-round sweep find the ring.
                thrownRing.transform.parent = transform;
                thrownRing.tag = "ThrownRing";
                Ring ringScript = thrownRing.GetComponent<Ring>();
                ringScript.rb = thrownRing.GetComponent<Rigidbody>();
                ringScript.rb.useGravity = true;
                audio.Play();
                // Launch velocity is the arrow's forward times force, plus 5 upward; force 3 gives
                // forward × 3 + up × 5.
                ringScript.rb.linearVelocity = (arrow.transform.forward * force) + (arrow.transform.up * 5);
            }

            yield return null;
        }

        // Destroy takes effect after the frame, so the child count and indices stay stable during
        // this loop.
        for (var i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;

            if (child.tag == "ThrownRing")
            {
                Destroy(child);
            }
        }

        Debug.Log($"Spacebar presses during minigame: {score}");
        arrow.transform.SetPositionAndRotation(starterArrow.position, starterArrow.rotation);
        arrow.transform.localScale = starterArrow.localScale;
        // Turning the particles on stops scoring before the result is sent.
        particles.SetActive(true);
        // The player's tag decides who receives the result, under the name "Ring" that their
        // EndMinigame matches.
        if (player.tag == "Player"){
        Debug.Log($"Score: {score}");
		playermovement.EndMinigame(score, "Ring");
        }
        else{
        Debug.Log($"Score: {score}");
		player2move.EndMinigame(score, "Ring");
        }

    }
}
