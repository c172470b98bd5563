/*
 * A thrown basketball that removes itself after ten seconds and plays its sound whenever it hits
 * an object tagged "Terrain".
 */
using UnityEngine;

public class Basketball : MonoBehaviour
{
    public Rigidbody rb;
    public AudioSource audio;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // Overwrites any Inspector assignment with the components on this same object, so both
        // must exist here.
        rb = GetComponent <Rigidbody> ();
        audio = GetComponent <AudioSource> ();
        Destroy(gameObject, 10f); // Deletes after 10 seconds

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the Terrain tag triggers the sound; hits on anything else are silent.
        if(collision.gameObject.tag == "Terrain")
        {
            audio.Play();
        }
    }


}
