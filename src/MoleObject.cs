/*
 * Makes one mole rise from its hole and sink back at random times, and scores it for the parent
 * MoleMinigame when it is hit while up. Update counts down a random timer of 1 to 10 seconds and
 * then starts the pop coroutine. A hit stops that coroutine, drops the mole and adds a point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#nullable enable

public class MoleObject : MonoBehaviour
{
    GameObject? mole;
    float ypos;
    float change;
    bool isPopping;
    float popInterval = 10f;
    float popTimer;
    Coroutine? coroutine;
    MoleMinigame? minigame;
    ParticleSystem? particles;
    public AudioSource? audio;
    void Start()
    {
        mole = transform.GetChild(0).gameObject;
        ypos = -0.65f;
        mole.transform.Translate(new Vector3(0, ypos, 0));

        change = 0.01f;
        isPopping = false;
        // The float overload of Random.Range picks a delay from 1 to 10 seconds, so the moles do
        // not all rise together.
        popTimer = Random.Range(1f, popInterval);

        minigame = GetComponentInParent<MoleMinigame>();

        audio = GetComponent<AudioSource>();
        particles = transform.GetChild(2).GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (!isPopping)
        {
            popTimer -= Time.deltaTime;

            if (popTimer <= 0)
            {
                isPopping = true;
                coroutine = StartCoroutine(HandlePopUp());
                popTimer = Random.Range(1f, popInterval);
            }
        }


    }

    private IEnumerator HandlePopUp()
    {
        // Moving 0.01 per step from -0.65 takes about 65 steps of at least 0.01 s each, so the
        // rise and the sink each last at least about 0.65 s, with a one-second hold between them.
        while (ypos < 0f)
        {
            ypos += change;
            mole.transform.localPosition = new Vector3(0, ypos, 0);

            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1f);


        while(ypos > -0.65f)
        {
            ypos -= change;
            mole.transform.localPosition = new Vector3(0, ypos, 0);

            yield return new WaitForSeconds(0.01f);
        }

        isPopping = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        // A hit only scores if the other object is tagged MinigameObj, the mole is up and the
        // minigame's particles are hidden, meaning a round is running.
        if(other.gameObject.tag == "MinigameObj" && isPopping && !minigame.particles.gameObject.activeSelf)
        {
            // Stopping the coroutine and clearing isPopping lets Update resume counting down the
            // timer it already set for the next pop.
            StopCoroutine(coroutine);
            ypos = -0.65f;
            mole.transform.localPosition = new Vector3(0, ypos, 0);
            isPopping = false;
            particles.Play();
            audio.Play();
            minigame.score += 1;
        }
    }
}
