/*
 * Runs a ten-second water gun round for a player whose isMinigameActive flag is set and whose
 * entrance handler names this minigame. BeginMinigame picks that player's score label, resets the
 * score, hides the particles and starts MinigameTimer. Meanwhile Update tilts the gun from that
 * player's axes and shows the score, and the timer fires pellets while Fire or Fire2 is held, then
 * restores the gun and sends the score to that player's EndMinigame.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WaterMinigame : MonoBehaviour
{
    Collider entry;
    public int score = 0; 
    int highscore;

    PlayerMovement playermovement;
    Player2Movement player2move;

    bool isMinigameActive;
    public float tiltSpeed = 50f; // how quickly the gun will tilt
    public float maxTiltAngle = -245f; // Maximum tilt angles

    public Transform waterSpawn; // Where water pellets will spawn
    public GameObject waterPellet; // Water pellets to shoot
    public GameObject waterGun;
    EntranceColliderHandler entranceColliderHandler;

    private Vector3 currentRotation;

    public GameObject particles;
    public GameObject UI;
    private TextMeshProUGUI playerUIscore;

    private Transform starterGun;
    private AudioSource audio;

    

    // Start is called before the first frame update
    void Start()
    {
        playermovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        player2move = GameObject.FindGameObjectWithTag("Player2").GetComponent<Player2Movement>();

        // Child order is fixed: child 0 is the gun, child 2 the entrance handler and child 4 the
        // particles object.
        waterGun = transform.GetChild(0).gameObject;

        currentRotation = waterGun.transform.localEulerAngles;

        // A separate object records the gun's initial world pose and scale so MinigameTimer can
        // restore them after each round.
        starterGun = new GameObject("StarterArrow").transform;

        starterGun.transform.SetPositionAndRotation(waterGun.transform.position, waterGun.transform.rotation);
        starterGun.transform.localScale = waterGun.transform.localScale;

        entranceColliderHandler = transform.GetChild(2).GetComponent<EntranceColliderHandler>();

        particles = transform.GetChild(4).gameObject;
        
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            // playerUIscore is assigned in BeginMinigame, so that must run before a player becomes
            // active here.
            playerUIscore.text = score.ToString();
            HandleWaterGunTilt(playermovement.gameObject);
        }

        if(player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore.text = score.ToString();
            HandleWaterGunTilt(player2move.gameObject);
        }
        
    }

    void HandleWaterGunTilt(GameObject player)
    {
        // Get input for tilting
        float horizontalInput;
        float verticalInput;
        // Player uses the Horizontal and Vertical axes, any other tag the Horizontal2 and
        // Vertical2 axes.
        if(player.tag == "Player"){ 
            horizontalInput = Input.GetAxis("Horizontal");
            verticalInput = Input.GetAxis("Vertical");
        } else {
            horizontalInput = Input.GetAxis("Horizontal2");
            verticalInput = Input.GetAxis("Vertical2");
        }
        
        // Calculate tilt amount based on input
        float rotateX = verticalInput * tiltSpeed * Time.deltaTime; // Up/Down tilt

        // With tiltSpeed 50, full input and a 0.02 second frame, the gun turns 1 degree that
        // frame.
        float rotateY = horizontalInput * tiltSpeed * Time.deltaTime; // Left/Right tilt

        // Rotate the water gun in world space
        waterGun.transform.Rotate(0, rotateY, rotateX, Space.World);
    }

    public void print() {
        Debug.Log("Yo!");
    }

    public void BeginMinigame(GameObject player)
    {
        // If both players match, player 2's label in UI child 1 replaces player 1's from child 0.
        if(playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore = UI.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }

        if(player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame){
            playerUIscore = UI.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }

        score = 0; 
        // Hiding the particles lets Target hits add to score during the round.
        particles.SetActive(false);

        StartCoroutine(MinigameTimer(player));
    }

    IEnumerator MinigameTimer(GameObject player)
    {
        float duration=10.0f;
        float startTime = Time.time;

        Debug.Log("Start!");
        int spawnNum = 0; 
        while (Time.time < startTime + duration)
        {
            
            if (Input.GetButton("Fire") && playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame || Input.GetButton("Fire2") && player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
            {
                Debug.Log("Space!");

                spawnNum++;
                
                // spawnNum counts held frames and is not reset on release, so a pellet appears on
                // every third held frame, such as frames 3, 6 and 9.
                if(spawnNum>2){
                    Instantiate(waterPellet, waterSpawn.position, waterSpawn.rotation);
                    spawnNum=0;
                }

                if(!audio.isPlaying){
                    audio.Play();
                }
            } else {
                // The sound loops only while a fire button is held.
                audio.Stop();
            }

            yield return null;
        }
        // Showing the particles again stops Target from counting further hits.
        particles.SetActive(true);
        audio.Stop();

        waterGun.transform.SetPositionAndRotation(starterGun.position, starterGun.rotation);
        waterGun.transform.localScale = starterGun.localScale;
        

        // The player's tag chooses which movement script receives the final score.
        if(player.tag == "Player"){
            Debug.Log("Score: " + score);
            playermovement.EndMinigame(score, "Water");
        } else {
        Debug.Log("Score: " + score);
            player2move.EndMinigame(score, "Water");
        }
    }

}
