/*
 * Scatters 100 rock bases along the line toward destinationObj and parents them here. Each rock
 * base is handed the camera base object so it can pull it.
 */
using UnityEngine;

public class rockCtrl : MonoBehaviour {
	public GameObject rockBasePrefab;
	public GameObject camBaseObj;
	public GameObject destinationObj;

	
	// Use this for initialization
	void Start()
	{
		Vector3 dir = destinationObj.transform.position - transform.position;
		
		for( int i=0; i<100; i++ ){
			GameObject rockBase = Instantiate(rockBasePrefab) as GameObject;
			// Each rock sits 5% to 70% of the way toward the destination, plus a random offset
			// within 2 units.
			rockBase.transform.position = transform.position + dir*Random.Range(0.05f, 0.7f) + Random.insideUnitSphere*2.0f;
			rockBase.transform.parent = transform;
			rockBase.SendMessage("SM_setCamBaseObj", camBaseObj);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
