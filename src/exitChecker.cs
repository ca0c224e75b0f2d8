/*
 * Counts how long the device stays in landscape-right or upside-down portrait and shows the
 * remaining whole seconds on its canvas. After exitTime seconds it loads toSceneStr once. Turning
 * back resets the count and hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;


public class exitChecker : MonoBehaviour
{
	public float     exitTime	  = 9.0f;
	public string    toSceneStr;
	public DeviceOrientation ori;
	public Text      numTxt;
	
	Canvas mCanvas;
	float  mTimer;
	bool   mIsOver;
	
	
	// Use this for initialization
	void Start ()
	{
		ori = Input.deviceOrientation;
		mCanvas = GetComponent<Canvas>();
		mCanvas.enabled = false;
		mTimer  = 0;
		mIsOver = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		ori = Input.deviceOrientation;
		
		if( ori == DeviceOrientation.LandscapeRight || ori == DeviceOrientation.PortraitUpsideDown ){
			// mIsOver stops the scene load from being requested again on later frames.
			if( mIsOver == false ){
				mTimer += Time.deltaTime;
				if( mTimer >= exitTime ){
					mIsOver = true;
					TmLevelLoader.LoadLevel(toSceneStr);
				}
			}
			mCanvas.enabled = true;
		}
		else {
			mTimer = 0;
			mCanvas.enabled = false;
		}
		// For example, exitTime 9 and 2.3 seconds held give Ceil(6.7), which shows 7.
		float restTime = Mathf.Ceil(exitTime - mTimer);
		numTxt.text = restTime.ToString();
	}
}
