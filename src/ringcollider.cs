/*
 * Sits on a child of a thrown ring and scores it for the RingTossMinigame above. Entering a
 * MinigameObj-tagged trigger adds 1 and leaving subtracts 1, but only while the booth's particles
 * are off. Every 2 s, starting 2 s after spawn, a ring not resting on a bottle is destroyed.
 */
using UnityEngine;

public class ringcollider : MonoBehaviour
{
    private RingTossMinigame minigame;
    private bool OnBottle;
    // Start is called before the first frame update
    void Start()
    {
        minigame = transform.parent.GetComponentInParent<RingTossMinigame>();
        OnBottle = false;
        InvokeRepeating("CheckOnBottle", 2f, 2f);
    }

    void CheckOnBottle()
    {
        if (!OnBottle){
            Destroy(gameObject.transform.parent.gameObject);
            CancelInvoke("CheckOnBottle");
        }
    }    
 
    void OnTriggerEnter(Collider other){
        if (other.gameObject.tag == "MinigameObj"){
            if (!minigame.particles.gameObject.activeSelf){
                minigame.score += 1;
                OnBottle = true;
            }
        }
    }

    void OnTriggerExit(Collider other){
        if (other.gameObject.tag == "MinigameObj"){
            if (!minigame.particles.gameObject.activeSelf){
                minigame.score -= 1;
                OnBottle = false;
            }
        }
    }
}
