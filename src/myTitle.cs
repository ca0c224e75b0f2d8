/*
 * Places a title object in front of the point midway between the main camera and cameraRObj,
 * facing away from that point. Each frame it drifts the object's distance toward toZ and eases its
 * position and rotation to follow the cameras. A gaze message loads the shootTarget scene.
 */
using UnityEngine;

public class myTitle : MonoBehaviour {
	public float toZ;
	public AudioClip bgm;
	public GameObject cameraRObj;
	public Vector3 centerOfs;
	float mTimer;
	float mDist;
	
	
	// Use this for initialization
	void Start ()
	{
		mTimer = 0.0f;
		mDist = (Camera.main.transform.position - transform.position).magnitude;
		
		Vector3 centerPos = (Camera.main.transform.position + cameraRObj.transform.position) * 0.5f;
		// The start distance is the current camera distance, placed along the main camera's
		// forward and lowered by 1 unit.
		Vector3 toPos = centerPos + Camera.main.transform.forward * mDist - Vector3.up * 1.0f;
		transform.position = toPos;
		Quaternion toRotate = Quaternion.LookRotation( transform.position - centerPos );
		transform.rotation = toRotate;
		
		// With no parent, the object's world placement comes only from this script's easing.
		transform.parent = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		mTimer += Time.deltaTime;
		Vector3 centerPos = (Camera.main.transform.position + cameraRObj.transform.position) * 0.5f;
		// Fixed per-frame fractions apply here: 0.3% of the distance gap and 0.5% of the position
		// and rotation gaps. The motion therefore slows as it converges.
		mDist = Mathf.Lerp(mDist, toZ, 0.003f );
		Vector3 toPos = centerPos + Camera.main.transform.forward * mDist + centerOfs;
		transform.position = Vector3.Lerp( transform.position, toPos, 0.005f );
		
		Quaternion toRotate = Quaternion.LookRotation( transform.position - centerPos );
		transform.rotation = Quaternion.Lerp( transform.rotation, toRotate, 0.005f );
		
		if( Input.GetMouseButtonDown(0) ){
		}
	}
	
	void SM_pullUp()
	{
		TmLevelLoader.LoadLevel("shootTarget");
	}
}
