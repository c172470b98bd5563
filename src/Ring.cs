using UnityEngine;

public class Ring : MonoBehaviour
{
    public Rigidbody rb;

    public AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        audio = transform.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "MinigameObj")
        {
            audio.Play();
        }
    }
}
