using UnityEngine;

/// <summary>
/// Spins the object to a random start angle, then moves it forward along its own local axis at a
/// constant speed.
/// </summary>
public class CFX_Demo_Translate : MonoBehaviour {

	public bool gravity = false;
	
	public float speed = 30.0f;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	

	private Vector3 dir;

	void Start()
	{
		dir = new Vector3(
			Random.Range(0f,360f),
			Random.Range(0f,360f),
			Random.Range(0f,360f)
		);
		// Masks the random angles; with the default (0,0,1) only the roll around z is randomized,
		// between 0 and 360 degrees.
		dir.Scale(rotation);
		
		transform.localEulerAngles = dir;
	}

	void Update () {
        // Moves in local space, so the random start angle bends the path sideways.
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
    }
}
