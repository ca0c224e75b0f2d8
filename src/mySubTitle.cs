/*
 * Enables its collider only within 10 units of the main camera, and loads loadLevelStr when gazed
 * at.
 */
using UnityEngine;

public class mySubTitle : MonoBehaviour
{
	public string loadLevelStr = "shootTarget";
	
	
	// Update is called once per frame
	void Update ()
	{
		float dist = (Camera.main.transform.position - transform.position).magnitude;
		collider.enabled = dist < 10.0f;
	}
	
	void SM_pullUp()
	{
		TmLevelLoader.LoadLevel(loadLevelStr);
	}
}
