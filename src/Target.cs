/*
 * Moves a target diagonally across a board each frame, reflecting it off the board's edges, and
 * adds to the grandparent WaterMinigame's score when a MinigameObj hits it while that round runs.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public float speed = 1.0f;
    public GameObject board;
    Vector3 velocity;
    WaterMinigame waterMinigame;
    int waitx=0, waitz=0;

    // Start is called before the first frame update
    void Start()
    {
        // The normalized (-1,0,1) direction gives about 0.707 per axis, so speed 1 moves 0.707
        // units per second on x and z.
        velocity = new Vector3(-1.0f, 0.0f, 1.0f).normalized * speed;
        waterMinigame = transform.parent.parent.GetComponent<WaterMinigame>();
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(velocity * Time.deltaTime, Space.World);
        CheckBounds();
    }

    void CheckBounds()
    {
        Bounds boardBounds = board.GetComponent<Collider>().bounds;
        Bounds targetBounds = transform.GetComponent<Collider>().bounds;

        // Check horizontal boundaries
        if (targetBounds.min.x - 0.1f <= boardBounds.min.x || targetBounds.max.x >= boardBounds.max.x + 0.1f){
            if(waitz==0){
                velocity.z = -velocity.z;
                // Blocks another flip for the next ten frames spent outside, so the target does
                // not reverse repeatedly at the edge.
                waitz = 10;
            }

            waitz--;
        } else {
            waitz = 0;
        }
    
        // Check vertical boundaries
        if (targetBounds.min.y <= boardBounds.min.y || targetBounds.max.y >= boardBounds.max.y)
        {
            if(waitx==0){
                velocity.x = -velocity.x;
                waitx = 10;
            }

            waitx--;
        } else {
            waitx = 0;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "MinigameObj" && !waterMinigame.particles.gameObject.activeSelf)
        {
            waterMinigame.score++;
        }
    }

}
