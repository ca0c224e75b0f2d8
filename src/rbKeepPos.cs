using UnityEngine;

/// <summary>
/// Pulls a rigidbody toward its start position with a force that grows with distance.
/// </summary>
public class rbKeepPos : MonoBehaviour
{
	public float keepPow = 1.0f;
	Vector3 mDefPos;


	// Use this for initialization
	void Start ()
	{
		mDefPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Rigidbody rb = gameObject.GetComponent<Rigidbody>();
		// Falls back to the first child's rigidbody when this object has none.
		if( rb == null && transform.childCount > 0 ){
			rb = transform.GetChild(0).GetComponent<Rigidbody>();
		}
		
		if( rb != null ){
			rb.AddForce( (mDefPos - rb.transform.position) * Time.deltaTime * keepPow );
		}
	}
}
