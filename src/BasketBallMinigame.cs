/*
 * Runs a timed basketball shooting game for whichever of two players is active at this station.
 * Start caches both players' movement scripts and fixed child objects by index, and saves the aim
 * arrow's starting pose in a new object. Update only acts while a player's minigame flag is on and
 * their entrance carries this station's minigame name. It then copies the score to that player's
 * UI text and lets their axes tilt and stretch the arrow, which sets the launch force.
 * BeginMinigame hides the particles and starts a 15-second coroutine that spawns a ball on each
 * fire press, and HoopScore adds points during that time.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using static System.Net.Mime.MediaTypeNames;

#nullable enable

public class BasketBallMinigame : MonoBehaviour
{
    Collider entry;
    public int score;
    int highscore;
    public GameObject basketBall;
    PlayerMovement? playermovement;
    Player2Movement? player2move;
    EntranceColliderHandler? entranceColliderHandler;
    bool isMinigameActive = false;
    public GameObject? particles;
    Transform? basketball;
    Vector3 shootTransform;
    public float tiltSpeed = 50f;
    GameObject? arrow;
    int powerSpeed;
    float force;
    public GameObject? UI;
    TextMeshProUGUI? playerUIscore;
    Transform? starterArrow;

    void Start()
    {
        playermovement = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>();
        player2move = GameObject.FindGameObjectWithTag("Player2").GetComponent<Player2Movement>();
        entranceColliderHandler = transform.GetChild(2).GetComponent<EntranceColliderHandler>();

        basketball = this.transform.GetChild(0);
        arrow = transform.GetChild(4).gameObject;
        // The launch point is 1 unit above the ball child and 0.2 units along its local right
        // axis. It is computed once here, so moving the ball child later does not move where shots
        // spawn.
        shootTransform = new Vector3(this.basketball.position.x, this.basketball.position.y + 1.0f, this.basketball.position.z) + this.basketball.right * 0.2f;
        arrow.transform.position = shootTransform;

        // This new object has no parent and stores the arrow's initial position, rotation and
        // scale. The timer uses it to restore the arrow after a round, and HandleArrowAim uses its
        // z scale as the minimum length.
        starterArrow = new GameObject("StarterArrow").transform;
        starterArrow.transform.SetPositionAndRotation(arrow.transform.position, arrow.transform.rotation);
        starterArrow.transform.localScale = arrow.transform.localScale;

        powerSpeed = 2;
        particles = transform.GetChild(5).gameObject;
    }

    void Update()
    {
        // Both checks can pass in the same frame. Each one needs the player's active flag and an
        // entrance whose Minigame string matches this station's entrance (child 2), so a player at
        // another station does not drive this arrow.
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore.text = score.ToString();
            HandleArrowAim(playermovement.gameObject);
        }

        if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore.text = score.ToString();
            HandleArrowAim(player2move.gameObject);
        }


    }

    private void HandleArrowAim(GameObject player)
    {
        //Get player's inputs
        float Power, Vertical;
        if(player.tag == "Player")
        {
            Power = Input.GetAxis("Power");
            Vertical = Input.GetAxis("Vertical");

            
        } else
        {
            Power = Input.GetAxis("Power2");
            Vertical = Input.GetAxis("Vertical2");
        }

        //Movement Vars
        float tilt = -Vertical * tiltSpeed * Time.deltaTime;
        float powerMove = Power * powerSpeed * Time.deltaTime;

        arrow.transform.Rotate(tilt, 0, 0, Space.Self);
        // Power lengthens or shortens the arrow along z at powerSpeed units per second. The length
        // is clamped at the starting z scale, so it never shrinks below its initial length, and x
        // and y scale are unchanged.
        arrow.transform.localScale = new Vector3(arrow.transform.localScale.x, arrow.transform.localScale.y, Mathf.Max(arrow.transform.localScale.z + powerMove, starterArrow.localScale.z));


        // Launch speed is three times the arrow's z scale, so a z scale of 2 gives a ball velocity
        // of 6 along the arrow's forward direction.
        force = arrow.transform.localScale.z * 3;
    }

    public void print()
    {
        Debug.Log("Yo!");
    }

    public void BeginMinigame(GameObject player)
    {
        if (playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            // UI child 0 is used for the first player and child 1 for the second, and in each the
            // score label is child 1; Update writes into whichever label is set here.
            playerUIscore = UI.transform.GetChild(0).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        if (player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
        {
            playerUIscore = UI.transform.GetChild(1).transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        }
        // Hiding the particles also opens scoring, because HoopScore only counts a trigger while
        // this object is inactive.
        score = 0; arrow.SetActive(true); particles.SetActive(false);
        StartCoroutine(MinigameTimer(player));
    }

    private IEnumerator MinigameTimer(GameObject player)
    {
        float duration = 15f;
        float startTime = Time.time;

        Debug.Log("Start!");

        // Time.time is read once, so the loop lasts 15 seconds of scaled game time and checks
        // input once per frame.
        while (Time.time < startTime + duration)
        {
            if ((Input.GetButtonDown("Fire") && playermovement.isMinigameActive && playermovement.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame) || 
                Input.GetButtonDown("Fire2") && player2move.isMinigameActive && player2move.entranceColliderHandler.Minigame == entranceColliderHandler.Minigame)
            {
                Debug.Log("Space!");

                // Each press spawns a new ball prefab at the fixed launch point with the ball
                // child's rotation, and the spawned balls are left in the scene.
                GameObject BasketBallObj = Instantiate(basketBall, shootTransform, basketball.transform.rotation);

                Basketball newBasketBall = BasketBallObj.GetComponent<Basketball>();
                newBasketBall.rb = BasketBallObj.GetComponent<Rigidbody>();
                // Velocity is set directly, so the arrow's current aim and length fully decide the
                // shot.
                newBasketBall.rb.linearVelocity = arrow.transform.forward * force;
            }
            yield return null; // Wait for the next frame
        }

        arrow.transform.SetPositionAndRotation(starterArrow.position, starterArrow.rotation);
        arrow.transform.localScale = starterArrow.localScale;

        // Showing the particles again stops HoopScore from counting balls that are still in
        // flight.
        particles.SetActive(true);

        Debug.Log($"Spacebar presses during minigame: {score}");

        // The score goes to the movement script whose tag matches the player passed to
        // BeginMinigame.
        if(player.tag == "Player")
        {
            playermovement.EndMinigame(score, "Basket");
        }
        if(player.tag == "Player2")
        {
            player2move.EndMinigame(score, "Basket");
        }
    }
}
