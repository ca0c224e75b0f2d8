using UnityEngine;

public class repCamera : MonoBehaviour {
	public Shader repShader;
	public GameObject targetObj;


	// Use this for initialization
	void Start () {
		// Objects are drawn with repShader only where their RenderType tag has a match in it.
		camera.SetReplacementShader( repShader, "RenderType");
	}
	
	// Update is called once per frame
	void Update () {
		// Stays 5 units above the target each frame.
		transform.position = targetObj.transform.position + Vector3.up * 5.0f;
		TmUtils.SetAspect( new Vector2(1,1), camera );
	}
}
