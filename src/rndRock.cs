/*
 * Spawns one random rock prefab as a tiny child and gives it a random spin without gravity. When
 * the rock is gazed at, it pulls the camera base toward itself.
 */
using UnityEngine;

public class rndRock : MonoBehaviour {
	public GameObject[] rockPrefabs;
	Vector3    mRotSpd;
	Rigidbody  mRbody;
	GameObject mCamBaseObj;


	// Use this for initialization
	void Start ()
	{
		GameObject obj = Instantiate(rockPrefabs[ Random.Range(0,rockPrefabs.Length) ]) as GameObject;
		obj.transform.position = transform.position;
		obj.transform.localScale = Vector3.one * 0.01f;
		obj.transform.parent = transform;
		
		// The child gets the same tag and layer as this object, so the gaze raycast filter treats
		// the child's collider the same way.
		obj.tag   = gameObject.tag;
		obj.layer = gameObject.layer;
		
		mRbody = obj.GetComponent<Rigidbody>();
		mRbody.useGravity = false;
		// Each component lies roughly between -1.5 and 0.5, so the spin is biased toward negative
		// axes.
		mRotSpd = Random.insideUnitSphere - Vector3.one * 0.5f;
		mRbody.AddTorque( mRotSpd, ForceMode.Impulse );
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	// ---------------------------------------------------------
	// メッセージ
	// ---------------------------------------------------------
	void SM_setCamBaseObj(GameObject _obj)
	{
		mCamBaseObj = _obj;
	}
	
	void SM_pullUp()
	{
		// The force grows with the distance from the camera base to this rock. SM_setCamBaseObj
		// must have been received first.
		mCamBaseObj.rigidbody.AddForce( (transform.position - mCamBaseObj.transform.position)*Time.deltaTime*10.0f );
	}
}
