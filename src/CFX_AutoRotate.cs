using UnityEngine;

/// <summary>
/// Spins the object continuously; rotation gives degrees per second for each axis in the chosen
/// space.
/// </summary>
public class CFX_AutoRotate : MonoBehaviour {

	public Space space = Space.Self;
	public Vector3 rotation;

	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(rotation * Time.deltaTime, space);
	}
}
