/*
 * Adds a point to the parent basketball minigame and plays a swish whenever anything enters this
 * trigger while that minigame's particles are hidden, which is while a round is running.
 */
using TMPro;
using UnityEngine;

#nullable enable

public class HoopScore : MonoBehaviour
{
    BasketBallMinigame? Bminigame;
    TextMeshProUGUI? score;
    public AudioSource swish;
    void Start()
    {
        Bminigame = GetComponentInParent<BasketBallMinigame>();
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!Bminigame.particles.gameObject.activeSelf)
        {
            Bminigame.score += 1;
            swish.Play();
        }
    }
}
