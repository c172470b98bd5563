/*
 * Stops a looping particle effect after effectDuration seconds, and disables any
 * CFX_Demo_Translate on the same object so it stops moving too.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour {
	private float d;

	public float effectDuration = 2.5f;

	void OnEnable ()
	{
		// The timer restarts on every enable, so a pooled effect gets its full duration again.
		d = effectDuration;
	}

	void Update ()
	{
		// Once d reaches zero it stays non-positive, so the stop runs only once per enable.
		if (d > 0)
		{
			d -= Time.deltaTime;
			if (d <= 0)
			{
				// Passing true also stops child particle systems.
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate translateComponent = gameObject.GetComponent<CFX_Demo_Translate>();
				if (translateComponent != null) { translateComponent.enabled = false; }
			}
		}
	}
}
