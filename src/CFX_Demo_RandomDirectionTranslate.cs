/*
 * Moves the object at a constant speed along a random direction that is masked by axis and offset
 * by baseDir, optionally also drifting downward by gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {

	public bool gravity = false;
	
	public float speed = 30.0f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	
	private Vector3 dir;

	void Start()
	{
		dir = new Vector3(
			Random.Range(0f, 360f),
			Random.Range(0f, 360f),
			Random.Range(0f, 360f)
		).normalized;
		// Component-wise masking: with axis (0,0,1) only the z part of the normalized random
		// vector survives.
		dir.Scale(axis);
		
		dir += baseDir;
	}
	
	// Update is called once per frame
	void Update () {
		// Translate defaults to local space, so dir is interpreted relative to the object's
		// rotation.
		transform.Translate(dir * speed * Time.deltaTime);
		
		// Gravity is applied as a constant-speed shift each frame, not an accelerating fall.
		if (gravity)
			transform.Translate(Physics.gravity * Time.deltaTime);
	}
}
