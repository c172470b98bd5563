using UnityEngine;

/// <summary>
/// Freezes a particle effect on a fixed frame: it simulates freezeTime seconds from a restart,
/// children included, then pauses so that state stays on screen.
/// </summary>
public class particleconfig : MonoBehaviour
{
    public ParticleSystem particleSystem;
    public float freezeTime = 0.5f;

    void Start()
    {
        particleSystem.Simulate(freezeTime, true, true);
        particleSystem.Pause();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}
