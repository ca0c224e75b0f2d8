/*
 * Casts a gaze ray from the midpoint between the left and right UI cameras along their averaged
 * forward direction. It keeps this marker on the ray at the hit distance, or 50 units out when
 * nothing is hit. Holding the ray on one object tagged tagCube in layer layerObj for decideTime
 * seconds makes moveCtrl send sendMsgStr up that object's hierarchy. While it waits, the child
 * marker fades in and shrinks.
 */
using UnityEngine;

public class targetMark : MonoBehaviour
{
	const  float DECIDE_TIME   = 3.0f;
	const  float TARGET_DIST_MAX = 50.0f;

	public Camera UICamL;
	public Camera UICamR;
	public float  decideTime = DECIDE_TIME;
	public string sendMsgStr = "SM_pullUp";
	
	float mTargetDist;
	GameObject mSubObj;
	GameObject mHitObjOld;
	int    mRno;
	float  mHitTimer;
	Color  mDefColor;
	Vector3 mDefScale;

	public Vector3 CamCenterPos{
		get { return( (UICamL.transform.position + UICamR.transform.position) * 0.5f ); }
	}


	// Use this for initialization
	void Start ()
	{
		// With a single camera, both ends use it, so the ray starts at that camera.
		if( UICamL == null ) UICamL = Camera.main;
		if( UICamR == null ) UICamR = UICamL;
		mSubObj   = gameObject.transform.GetChild(0).gameObject;
		mSubObj.transform.localScale = Vector3.one * 5.0f;
		mHitObjOld = null;
		mDefColor = mSubObj.transform.renderer.material.color;
		// This is read after the scale is set to 5, so the countdown shrinks the marker from 5
		// down to 1.
		mDefScale = mSubObj.transform.localScale;
		
		mTargetDist = TARGET_DIST_MAX;
		mRno = 0;
		
		// A positive decideTime keeps the mHitTimer / decideTime ratio in moveCtrl defined.
		if( decideTime <= 0.0f ) decideTime = 0.1f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 ptC = (UICamL.transform.position + UICamR.transform.position)*0.5f;
		Vector3 vc  = (UICamL.transform.forward  + UICamR.transform.forward).normalized;
		Ray hitRay = new Ray(ptC, vc);
		Debug.DrawRay(hitRay.origin, hitRay.direction*30.0f, Color.white);
		
		RaycastHit raycasthit;
		bool isHit = Physics.Raycast(hitRay, out raycasthit, 30.0f, 1 << LayerMask.NameToLayer("layerObj"));
		if( isHit && raycasthit.collider.gameObject.tag == "tagCube" ){
			moveCtrl( raycasthit.collider.gameObject );
			
			mTargetDist = (raycasthit.point - ptC).magnitude;
			transform.Rotate( Vector3.forward * Time.deltaTime * 100.0f );
			mSubObj.transform.Rotate( -Vector3.forward * Time.deltaTime * 120.0f );
		}
		else {
			mTargetDist = TARGET_DIST_MAX;
			mRno = 0;
			mSubObj.transform.renderer.material.color = Color.clear;
			mHitObjOld = null;
		}
		// The marker moves halfway toward its goal each frame.
		transform.position = Vector3.Lerp( transform.position, ptC + vc * mTargetDist, 0.5f );
	}
	
	/// <summary>
	/// Two-step dwell state: state 0 starts the countdown, and state 1 runs it. mHitObjOld holds
	/// the object hit on the previous frame, so a change of object drops back to state 0 and
	/// restarts the countdown next frame.
	/// </summary>
	bool moveCtrl( GameObject _hitObj )
	{
		switch( mRno ){
		case 0: mRno++; mHitTimer = decideTime; break;
		case 1:
			if( _hitObj != mHitObjOld ){
				mRno = 0;
			}
			else {
				mHitTimer -= Time.deltaTime;
				if( mHitTimer <= 0.0f ){
					// The timer stays at zero, so the message is sent again every frame the gaze
					// stays on the object.
					mHitTimer = 0.0f;
					_hitObj.SendMessageUpwards( sendMsgStr );
				}
				else {
					Color toCol = new Color( mDefColor.r, mDefColor.g, mDefColor.b, 0 );
					// With decideTime 3 and 1.5 seconds left, t is 0.5. The marker is at half the
					// default alpha and scale 3, reaching full colour and scale 1 as t falls to 0.
					Color fromCol = Color.Lerp( mDefColor, toCol, (mHitTimer / decideTime) );
					Vector3 fromScl = Vector3.Lerp( Vector3.one, mDefScale, (mHitTimer / decideTime) );
					mSubObj.transform.renderer.material.color = fromCol;
					mSubObj.transform.localScale = fromScl;
				}
			}
			break;
		}
		mHitObjOld = _hitObj;
		
		return( true );
	}
	
	void lerpLookRotation( float _dist )	// _dist:目標との距離
	{
		// Half the eye separation; with toAngle from Atan2, turned to degrees like the euler angle,
		// it converges the cameras toward the given distance.
		float camDist = (UICamR.transform.position - UICamL.transform.position).magnitude * 0.5f;	// 左右カメラの位置の中間からのカメラの向き
		float toAngle = Mathf.Atan2( camDist, _dist ) * Mathf.Rad2Deg;
		Debug.Log("atan2=" + toAngle);
		
		float angle = UICamL.transform.localRotation.eulerAngles.y;
		angle = Mathf.Lerp(angle, toAngle, 0.1f);
		
		UICamL.transform.localRotation = Quaternion.Euler(0,  angle, 0);
		UICamR.transform.localRotation = Quaternion.Euler(0, -angle, 0);
	}
}
