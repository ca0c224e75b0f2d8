/*
 * Spins its object a little around a fixed tilted axis every frame.
 */
using UnityEngine;

public class cutCube : MonoBehaviour {

	void Start ()
	{
		
	}
	
	void Update ()
	{
		transform.Rotate( new Vector3(1,2,3)*0.1f );
	}

}
