using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class waterPellet : MonoBehaviour
{
    public float speed = 10.0f;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody>().linearVelocity = transform.forward * speed;
        StartCoroutine(DestroyAfterTime(1.0f));
    }

    private IEnumerator DestroyAfterTime(float time)
    {
        yield return new WaitForSeconds(time); // Wait for the given time
        Destroy(gameObject); // Destroy the object
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
