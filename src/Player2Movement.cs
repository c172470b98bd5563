/*
 * Drives the second player: physics movement from the Horizontal2 and Vertical2 axes, turning from
 * the second mouse axis, and entry to and exit from booth minigames. The trigger callbacks record
 * which booth entrance the player stands in. Pressing Interact2 there freezes the Rigidbody, sets
 * isMinigameActive, places the player at a fixed spot for that booth, glides the main camera to
 * the booth's camera point, starts the shared countdown and hands the player to the booth's
 * BeginMinigame. The booth later calls EndMinigame, which keeps a personal best per booth, updates
 * the UI and GameHandler, frees the booth and glides the camera back; control returns only when
 * that glide finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Player2Movement : MonoBehaviour
{

    /// <summary>
    /// Units per second; FixedUpdate multiplies it by fixedDeltaTime, so at 5 with full input and a
    /// 0.02 s physics step the body moves 0.1 units per step.
    /// </summary>
    public float moveSpeed = 5f;
    /// <summary>
    /// Here it is multiplied by both the axis value and Time.deltaTime in Update, so turning scales
    /// with frame time.
    /// </summary>
    public float mouseSensitivity = 2f;

    public Transform cameraTransform;
    /// <summary>
    /// Camera pose saved just before gliding to a booth; EndMinigame glides back to it, so the
    /// Interact2 branch must have set it before EndMinigame runs.
    /// </summary>
    Vector3 initialCameraPosition;
    Quaternion initialCameraRotation;

    private Transform cameraParent;

    public MinigameTimer minigameTimer;

    private Animator animator;

    private Rigidbody rb;

    private float pitch = 0f;
    private float yaw = 0f;

    /// <summary>
    /// True from the Interact2 press until the return glide in SmoothTransition ends. While true,
    /// movement, turning and interaction are skipped, and booths such as RingTossMinigame read it
    /// to tell which player is playing.
    /// </summary>
    public bool isMinigameActive;
    /// <summary>
    /// Set by OnTriggerEnter on a booth entrance and cleared by OnTriggerExit; Interact2 only
    /// starts a booth while it is true.
    /// </summary>
    private bool inMinigameBounds;
    /// <summary>
    /// Entrance of the booth last entered. Its Minigame string selects the case in Update, its
    /// inUse flag keeps out a second player, and its cameraPos gives the camera target.
    /// </summary>
    public EntranceColliderHandler entranceColliderHandler;
    /// <summary>
    /// Booth camera point taken from the entrance; it is also the starting pose of the glide back
    /// in EndMinigame.
    /// </summary>
    private Transform minigameTransform;

    WaterMinigame Wminigame;
    HammerMinigame Hminigame;
    BasketBallMinigame Bminigame;
    MoleMinigame Mminigame;
    RingTossMinigame Rminigame;

    Collider collidedobj;

    public Camera maincam; 

    TextMeshProUGUI minigamescore;
    public GameObject CatUI;

    /// <summary>
    /// Personal bests per booth, reset to 0 in Start; EndMinigame replaces one only on a strictly
    /// higher score.
    /// </summary>
    public int PBHammer;
    public int PBWater;
    public int PBMole;
    public int PBRing;
    public int PBBasket;

    public GameHandler ghandler;

void Start()
{
    PBHammer = PBWater = PBMole = PBRing = PBBasket = 0;
    // Ensure the camera parent is set to the player object, making the camera a child
    cameraParent = cameraTransform != null ? cameraTransform.parent : null;

    // Get the Rigidbody component attached to the player
    rb = GetComponent<Rigidbody>();

    // Optional: Check if the Rigidbody exists
    if (rb == null)
    {
        Debug.LogError("Rigidbody not found! Please add a Rigidbody component to the object.");
    }

    // Ensure camera is assigned
    if (cameraTransform == null)
    {
        Debug.LogError("Camera transform not assigned! Please drag the camera object into the script.");
    }

    // Initial yaw is set to the player's current Y.
    yaw = transform.eulerAngles.y;
    // Expected on this object; FixedUpdate drives its Moving bool, and entering a booth clears it.
    animator = GetComponent<Animator>();
    //Lock mouse pointer and cursor to avoid using mouse with UI
    Cursor.lockState = CursorLockMode.Locked; 
    Cursor.visible = false;
    isMinigameActive = false;
}

    /// <summary>
    /// Runs once per physics step, so MovePosition stays in step with the Rigidbody. Both inputs
    /// are negated: moveZ = 1 with moveSpeed 5 and a 0.02 s step shifts the body 0.1 units along
    /// -transform.forward.
    /// </summary>
    void FixedUpdate()
        {
            // Only handle movement if no minigame is active.
             if (!isMinigameActive)
            {
 
                // WASD Movement using FixedUpdate for physics consistency
                float moveX = Input.GetAxis("Horizontal2"); // A/D
                float moveZ = Input.GetAxis("Vertical2"); // W/S
                Debug.Log(moveX.ToString() + " " + moveZ.ToString());
                // Calculate movement direction based on player's facing direction using Rigidbody
                // Match movement direction with the player's forward and right vectors using the Rigidbody
                    Vector3 movement = transform.right * -moveX + transform.forward * -moveZ;

                    // Moving is true exactly when the input gives a nonzero direction.
                    if (movement != Vector3.zero)
                    {
                    animator.SetBool("Moving", true);
                    }
                    else{
                    animator.SetBool("Moving", false);
                    }
                // Apply movement using Rigidbody
                rb.MovePosition(rb.position + movement * moveSpeed * Time.fixedDeltaTime);
            }
        }

    /// <summary>
    /// Turns the player with the mouse and checks for booth entry, but only while no minigame is
    /// active.
    /// </summary>
    void Update()
    {
        
        // Only allow camera control if no minigame is active.
            if (!isMinigameActive)
            {
            // Camera control (mouse) in Update (still fine here)
                float mouseX = Input.GetAxis("Mouse X2") * mouseSensitivity * Time.deltaTime;
                float mouseY = Input.GetAxis("Mouse Y2") * mouseSensitivity * Time.deltaTime;

                // Adjust yaw and pitch
                yaw += mouseX;
                pitch -= mouseY;
                pitch = Mathf.Clamp(pitch, 0f, 180f); // Limit vertical look

                // Apply rotation to the player object itself
                transform.rotation = Quaternion.Euler(0f, yaw, 0f);

                // Entry needs a fresh Interact2 press, a current entrance, and a booth not held by
                // the other player. inUse is claimed first, so the other player's check fails from
                // this frame on.
                if (Input.GetButtonDown("Interact2") && inMinigameBounds && !entranceColliderHandler.inUse){
                        entranceColliderHandler.inUse = true;
                        // Freezing position and rotation keeps physics from moving the seated
                        // player; EndMinigame lifts the position freeze.
                        rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                        // This is set before BeginMinigame because booths such as RingTossMinigame
                        // check this flag and the entrance's Minigame to pick this player's score
                        // text and input.
                        isMinigameActive = true;
                        animator.SetBool("Moving", false);
                        // Each case sets a fixed stand spot and heading for its booth, saves the
                        // camera pose, starts the glide, finds the booth script, starts the
                        // countdown and passes this player to the booth, in that order.
                        switch(entranceColliderHandler.Minigame){
                            case "Hammer":
                            transform.position = new Vector3(15.334f,3.265f,-1.788f);
                            transform.rotation = Quaternion.Euler(0, 346f, 0);
                            initialCameraPosition = maincam.transform.position;
                            initialCameraRotation = maincam.transform.rotation;
                            StartCoroutine(SmoothTransition(initialCameraPosition, initialCameraRotation, minigameTransform.position, minigameTransform.rotation, false));
                            // GetComponentInParent searches the entrance's own object and then its
                            // ancestors, so the entrance must sit under the booth object.
                            Hminigame = entranceColliderHandler.gameObject.GetComponentInParent<HammerMinigame>();
                            // Countdown lengths differ by booth: 5 s here, 10 s for Watergun, and
                            // 15 s for Basketball, Mole and RingToss.
                            minigameTimer.StartCountdown(5f);
                            Hminigame.BeginMinigame(this.gameObject);
                            break;
                            case "Watergun":
                            Debug.Log("Watergun");
                            transform.position = new Vector3(-0.6f,3.393f,1.004f);
                            transform.rotation = Quaternion.Euler(0, 56f, 0);
                            initialCameraPosition = maincam.gameObject.transform.position;
                            initialCameraRotation = maincam.gameObject.transform.rotation;
                            StartCoroutine(SmoothTransition(initialCameraPosition, initialCameraRotation, minigameTransform.position, minigameTransform.rotation, false));
                            Wminigame = entranceColliderHandler.gameObject.GetComponentInParent<WaterMinigame>();
                            minigameTimer.StartCountdown(10f);
                            Wminigame.BeginMinigame(this.gameObject);
                            break;
                            case "Basketball":
                            transform.position = new Vector3(24.2318f,3.41086f,19.8987f);
                                transform.rotation = Quaternion.Euler(0, 244.599f, 0);
                               initialCameraPosition = maincam.gameObject.transform.position;
                               initialCameraRotation = maincam.gameObject.transform.rotation;
                               StartCoroutine(SmoothTransition(initialCameraPosition, initialCameraRotation, minigameTransform.position, minigameTransform.rotation, false));
                                Bminigame = entranceColliderHandler.gameObject.GetComponentInParent<BasketBallMinigame>();
                                minigameTimer.StartCountdown(15f);
                                Bminigame.BeginMinigame(this.gameObject);
                                break;
                            case "Mole":
                                transform.position = new Vector3(14.062f,3.393f,28.527f);
                                transform.rotation = Quaternion.Euler(0, 188f, 0);
                                initialCameraPosition = maincam.gameObject.transform.position;
                                initialCameraRotation = maincam.gameObject.transform.rotation;
                                StartCoroutine(SmoothTransition(initialCameraPosition, initialCameraRotation, minigameTransform.position, minigameTransform.rotation, false));
                                Mminigame = entranceColliderHandler.gameObject.GetComponentInParent<MoleMinigame>();
                                minigameTimer.StartCountdown(15f);
                                Mminigame.BeginMinigame(this.gameObject);
                                break;
                            case "RingToss":
                                transform.position = new Vector3(2.367f,3.393f,27.404f);
                                transform.rotation = Quaternion.Euler(0, 150f, 0);
                                initialCameraPosition = maincam.gameObject.transform.position;
                                initialCameraRotation = maincam.gameObject.transform.rotation;
                                StartCoroutine(SmoothTransition(initialCameraPosition, initialCameraRotation, minigameTransform.position, minigameTransform.rotation, false));
                                Rminigame = entranceColliderHandler.gameObject.GetComponentInParent<RingTossMinigame>();
                                minigameTimer.StartCountdown(15f);
                                Rminigame.BeginMinigame(this.gameObject);
                                break;
                        }
                }
                
            }
    }
    
    /// <summary>
    /// Registers an entrance. The collider's parent must be tagged Minigame, and the collider
    /// itself must not be tagged MinigameObj and must carry an EntranceColliderHandler. The handler
    /// and its camera point are kept for the Interact2 branch.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.parent.tag == "Minigame"){
            if(other.gameObject.tag != "MinigameObj" && other.GetComponent<EntranceColliderHandler>() != null){
                inMinigameBounds = true;
                entranceColliderHandler = other.GetComponent<EntranceColliderHandler>();
                minigameTransform = entranceColliderHandler.cameraPos;
            }
        }
    }

    /// <summary>
    /// Leaving any collider whose parent is tagged Minigame clears the flag, including colliders
    /// that OnTriggerEnter ignored.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.transform.parent.tag == "Minigame")
        {
            inMinigameBounds = false;
        }
    }

    /// <summary>
    /// Glides the main camera between two poses over about half a second. t grows by deltaTime × 2
    /// each frame, which is about 0.033 at 60 fps, so it reaches 1 after roughly 15 frames. The
    /// clamp makes the last lerp land on exactly 1.
    /// </summary>
    private IEnumerator SmoothTransition(Vector3 startPos, Quaternion startRot, Vector3 targetPosition, Quaternion targetRotation, bool returning)
    {
        float transitionSpeed = 2f; 
        float t = 0f;

        while (t < 1f)
        {
            t += Time.deltaTime * transitionSpeed;
            t = Mathf.Clamp01(t);

            maincam.transform.position = Vector3.Lerp(startPos, targetPosition, t);
            maincam.transform.rotation = Quaternion.Lerp(startRot, targetRotation, t);

            yield return null;
        }
        // Snaps to the exact target once the loop ends.
        maincam.transform.position = targetPosition;
        maincam.transform.rotation = targetRotation;
        // Only the return glide re-enables control, so the player cannot move or turn until the
        // camera is back.
        if (returning){
             isMinigameActive = false;
        }
    }

    //Player minigame end
    public void EndMinigame(int score, string minigame)
    {
        // The keys are the names the booths pass (RingTossMinigame passes "Ring"), not the
        // entrance names used in Update. Each case reads the text under CatUI's first child by
        // index: Hammer 0, Water 1, Ring 2, Mole 3, Basket 4. That child order must be kept.
        switch (minigame)
        {
            case "Hammer":
                minigamescore = CatUI.transform.GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();
                // The score must be strictly higher. With PBHammer at 3, a score of 3 leaves the
                // best, the text and GameHandler untouched, while 4 updates all three.
                if (score > PBHammer){
                    PBHammer = score;
                    minigamescore.text = score.ToString();
                    // Passes 2, where PlayerMovement passes 1, together with the booth name.
                    ghandler.UpdateScores(2, minigame);
                }
            break;

            case "Water":
                minigamescore = CatUI.transform.GetChild(0).GetChild(1).GetComponent<TextMeshProUGUI>();
                if (score > PBWater){
                    PBWater = score;
                    minigamescore.text = score.ToString();
                    ghandler.UpdateScores(2, minigame);
                }
            break;

            case "Ring":
                minigamescore = CatUI.transform.GetChild(0).GetChild(2).GetComponent<TextMeshProUGUI>();
                if (score > PBRing){
                    PBRing = score;
                    minigamescore.text = score.ToString();
                    ghandler.UpdateScores(2, minigame);
                }
            break;

            case "Mole":
                minigamescore = CatUI.transform.GetChild(0).GetChild(3).GetComponent<TextMeshProUGUI>();
                if (score > PBMole){
                    PBMole = score;
                    minigamescore.text = score.ToString();
                    ghandler.UpdateScores(2, minigame);
                }
            break;

            case "Basket":
                minigamescore = CatUI.transform.GetChild(0).GetChild(4).GetComponent<TextMeshProUGUI>();
                if (score > PBBasket){
                    PBBasket = score;
                    minigamescore.text = score.ToString();
                    ghandler.UpdateScores(2, minigame);
                }
            break;
        }
        // Glides from the booth camera point back to the pose saved on entry; this runs whichever
        // case matched.
        StartCoroutine(SmoothTransition(minigameTransform.position, minigameTransform.rotation, initialCameraPosition, initialCameraRotation, true));
        // Frees the booth for either player at once, although this player's isMinigameActive stays
        // true until the glide ends.
        entranceColliderHandler.inUse = false;
        rb.constraints = RigidbodyConstraints.None;
        // The second assignment replaces the first, leaving only rotation frozen so the body can
        // move again.
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        // Resyncs yaw with the heading set on entry. Without it, the next Update would turn the
        // player back to the yaw held before the booth.
        yaw = transform.eulerAngles.y;
    }
}
