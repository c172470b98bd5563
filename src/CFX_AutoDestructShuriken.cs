/*
 * Removes a finished particle effect, either by deactivating it or by destroying the object.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Started by name, so it can be stopped with StopCoroutine("CheckIfAlive"). It restarts on
        // each enable, which suits reuse when OnlyDeactivate is set.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = this.GetComponent<ParticleSystem>();
        while (ps != null)
        {
            // Checks are polled every half second instead of every frame, so cleanup lags by up to
            // 0.5 s.
            yield return new WaitForSeconds(0.5f);
            // IsAlive(true) also counts child particle systems, so the object stays until every
            // child is done.
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate) { this.gameObject.SetActive(false); }
                else { GameObject.Destroy(this.gameObject); }
                break;
            }
        }
    }
}
