/*
 * Runs a gaze-driven physics cube through a small per-frame state machine whose numbered states
 * are grouped by mode. Start leaves an empty holder object at the cube's starting spot under its
 * column, then detaches the cube and pushes it 4 units forward. Each frame Update runs the current
 * state and eases both the cube and the column colours toward their targets. SM_pullUp marks a hit
 * that the active state uses and then clears. States reached after a hold send SM_AddClearCount to
 * the controller given through SM_setController, so that message must arrive before then.
 */
using UnityEngine;

public class diceCube : MonoBehaviour
{
	/// <summary>
	/// The mode only picks the starting state in Start: 0, 10, 20 or 30.
	/// </summary>
	public enum MODE
	{
		EPISODE_I,
		EPISODE_II,
		EPISODE_III,
		EPISODE_IV
	};
	
	public AudioClip hitSnd;
	public AudioClip holdSnd;
	public MODE mode;

	/// <summary>
	/// Current state. Update moves it between states when a state method returns true, and
	/// mv11_hold sets it directly.
	/// </summary>
	int mRno;
	float mTimer;
	GameObject mHolderObj;
	GameObject mColumnBase;
	GameObject mControlObj;
	Color mDefCubeColor;
	Color mToCubeColor;
	Color mNowCubeColor;
	Color mDefColumnColor;
	Color mToColumnColor;
	Color mNowColumnColor;
	Vector3 mTargetPos;
	/// <summary>
	/// Set by SM_pullUp. Most states clear it once they act on it, so each pull-up message drives
	/// the state for one frame.
	/// </summary>
	bool mHit;
	float mHitTimer;
	
	
	// Use this for initialization
	void Start ()
	{
		switch( mode ){
		default:
		case MODE.EPISODE_I:   mRno = 0;  break;
		case MODE.EPISODE_II:  mRno = 10; break;
		case MODE.EPISODE_III: mRno = 20; break;
		case MODE.EPISODE_IV:  mRno = 30; break;
		}
		
		mTimer = 0.0f;
		// The cube needs a parent; that parent is the column whose child renderers get tinted.
		mColumnBase = gameObject.transform.parent.gameObject;
		
		// The holder keeps the cube's original position and moves with the column. It becomes the
		// height goal and the spring anchor once the cube itself has no parent.
		mHolderObj = new GameObject("cubeHolder");
		mHolderObj.transform.position = gameObject.transform.position;
		mHolderObj.transform.parent   = mColumnBase.transform;
		gameObject.transform.parent = null;
		gameObject.transform.position += gameObject.transform.forward * 4.0f;
		
		// The starting colours are kept as defaults. The brightened hold colours are multiples of
		// them, and each throw restores them.
		mDefCubeColor = mToCubeColor = mNowCubeColor = renderer.material.color;
		mDefColumnColor = mToColumnColor = mNowColumnColor = getColumnColor();
		
		mHit  = false;
		mHitTimer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// States 0–2, 10–11 and 20–21 are the three loops. A method returning true advances its
		// loop or sends it back to its throw state.
		switch( mRno ){
		case 0:  // 投擲
			if( mv00_throw() ){
				mRno++;
			}
			break;
		case 1:  // 高さ制限
			if( mv01_heightCheck() ){
				mRno++;
			}
			break;
		case 2:  // ホールド
			if( mv02_hold() ){
				mRno = 0;
			}
			break;
		//--------------------------------------
		case 10:  // 投擲
			if( mv10_throw() ){
				mRno = 11;
			}
			break;
		case 11:  // ホールド
			if( mv11_hold() ){
				mRno = 10;
			}
			break;
		//--------------------------------------
		case 20:  // 投擲
			if( mv20_throw() ){
				mRno = 21;
			}
			break;
		case 21:  // ホールド
			if( mv21_hold() ){
				mRno = 20;
			}
			break;
		}
		
		// This is a fixed fraction per frame, not per second. The cube closes 2% of the gap to its
		// target colour each frame and the column 1%, so the speed depends on frame rate.
		mNowCubeColor   = Color.Lerp( mNowCubeColor, mToCubeColor, 0.02f);
		mNowColumnColor = Color.Lerp( mNowColumnColor, mToColumnColor, 0.01f);
		setColumnColor( mNowColumnColor );
		gameObject.renderer.material.color = mNowCubeColor;
	}
	
	void OnCollisionEnter(Collision _coll)
	{
		// A sound plays only for impacts faster than 1 unit per second.
		if( gameObject.rigidbody.velocity.magnitude > 1.0f ){
			gameObject.audio.PlayOneShot( hitSnd );
		}
	}
	
	// ---------------------------------------------------------
	// エピソード０
	// ---------------------------------------------------------
	// 投擲
	bool mv00_throw()
	{
		bool flg = true;
		// The cube drops 1 unit under gravity. It then has to be pulled back up to the holder's
		// height in state 1.
		gameObject.transform.position -= Vector3.up * 1.0f;
		gameObject.rigidbody.isKinematic = false;
		gameObject.rigidbody.useGravity  = true;
		mToCubeColor   = new Color( mDefCubeColor.r,   mDefCubeColor.g,   mDefCubeColor.b,   mDefCubeColor.a );
		mToColumnColor = new Color( mDefColumnColor.r, mDefColumnColor.g, mDefColumnColor.b, mDefColumnColor.a );
		
		// This always returns true, so the throw lasts exactly one frame.
		return flg;
	}
	// 高さ制限
	bool mv01_heightCheck()
	{
		bool flg = false;
		// Each pull-up gives a small upward push and a bit of spin, scaled by frame time.
		if( mHit ){
			rigidbody.AddForce( Vector3.up * 500.0f * Time.deltaTime );
			rigidbody.AddTorque( Vector3.one * 1.0f * Time.deltaTime );
			mHit = false;
		}
		// Reaching the holder's height ends the climb. Gravity switches off, the cube brightens to
		// 2x and the column to 1.4x, and the controller is credited once as the state advances.
		if( gameObject.transform.position.y >= mHolderObj.transform.position.y ){
			gameObject.rigidbody.useGravity  = false;
			mToCubeColor   = new Color( mDefCubeColor.r*2, mDefCubeColor.g*2, mDefCubeColor.b*2, mDefCubeColor.a );
			mToColumnColor = new Color( mDefColumnColor.r*1.4f, mDefColumnColor.g*1.4f, mDefColumnColor.b*1.4f, mDefColumnColor.a );
			gameObject.audio.PlayOneShot( holdSnd );
			mControlObj.SendMessage("SM_AddClearCount", gameObject);
			flg = true;
		}
		return flg;
	}
	// ホールド
	bool mv02_hold()
	{
		bool flg = false;
		
		if( mHit ){
			rigidbody.AddTorque( Vector3.one * 150.0f * Time.deltaTime );
			mHit = false;
		}
		
		// This is a spring toward the holder whose force grows with distance. No return is true,
		// so the cube stays in this state.
		Vector3 dir = mHolderObj.transform.position - gameObject.transform.position;
		rigidbody.AddForce( dir * 200.0f * Time.deltaTime );
		rigidbody.AddTorque( Vector3.one * 1.0f * Time.deltaTime );
		return flg;
	}
	
	// ---------------------------------------------------------
	// エピソード１
	// ---------------------------------------------------------
	// 投擲
	bool mv10_throw()
	{
		bool flg = true;
		gameObject.rigidbody.isKinematic = false;
		// Unlike episode I, there is no gravity. The cube floats toward a random target.
		gameObject.rigidbody.useGravity  = false;
		mToCubeColor   = new Color( mDefCubeColor.r,   mDefCubeColor.g,   mDefCubeColor.b,   mDefCubeColor.a );
		mToColumnColor = new Color( mDefColumnColor.r, mDefColumnColor.g, mDefColumnColor.b, mDefColumnColor.a );
		
		// ターゲットの設定
		mTargetPos = Camera.main.transform.position
					 + Vector3.up * 2.0f
					 + Vector3.Scale(Random.onUnitSphere, new Vector3(8.0f, 1.0f, 8.0f) );
		// The cube wanders toward this target for 5 to 15 seconds before a new one is picked.
		mTimer = Random.value * 10.0f + 5.0f;
		
		return flg;
	}
	// ホールド
	bool mv11_hold()
	{
		bool   flg = false;
		if( mHit ){
			// A pull-up pushes the cube away from the camera, harder the farther away it already
			// is.
			Vector3 dir = Camera.main.transform.position - gameObject.transform.position;
			rigidbody.AddForce( -dir * 50.0f * Time.deltaTime );
			if( dir.magnitude > 20.0f ){
				mToCubeColor   = new Color( mDefCubeColor.r*2, mDefCubeColor.g*2, mDefCubeColor.b*2, mDefCubeColor.a );
				mToColumnColor = new Color( mDefColumnColor.r*1.4f, mDefColumnColor.g*1.4f, mDefColumnColor.b*1.4f, mDefColumnColor.a );
				mRno = 2;
				gameObject.audio.PlayOneShot( holdSnd );
				mControlObj.SendMessage("SM_AddClearCount", gameObject);
				mHit = false;
				// This returns false so that Update does not overwrite the state 2 just set with
				// state 10.
				return false;
			}
		}
		Vector3 dir2 = mTargetPos - gameObject.transform.position;
		rigidbody.AddForce( dir2 * 40.0f * Time.deltaTime );
		rigidbody.AddTorque( Vector3.one * 50.0f * Time.deltaTime );
		mTimer -= Time.deltaTime;
		// When the timer expires, the method returns true and Update goes back to state 10 for a
		// fresh target.
		if( mTimer < 0.0f ){
			flg = true;
		}
		return flg;
	}
	
	// ---------------------------------------------------------
	// エピソード２
	// ---------------------------------------------------------
	// 投擲
	bool mv20_throw()
	{
		bool flg = true;
		// This returns true at once, so state 21 begins on the next frame.
		return flg;
	}
	// ホールド
	bool mv21_hold()
	{
		bool flg = false;
		// mHitTimer counts only unbroken frames of pull-ups. Any frame without one resets it, so
		// the title scene loads after more than 1 second of steady gaze.
		if( mHit ){
			mHitTimer += Time.deltaTime;
			Debug.Log( mHitTimer );
			if( mHitTimer > 1.0f ) TmLevelLoader.LoadLevel("title");
			rigidbody.AddTorque( Vector3.up * Time.deltaTime * 500000.0f );
			mHit = false;
		}
		else {
			mHitTimer = 0.0f;
		}
		return flg;
	}
	
	// ---------------------------------------------------------
	// カラム色取得・設定
	// ---------------------------------------------------------
	Color getColumnColor()
	{
		// The colour comes from the first child of the column with a renderer, or white if there
		// is none.
		Color col = Color.white;
		
		for( int i=0; i<mColumnBase.transform.childCount; ++i )
		{
			GameObject colBase = mColumnBase.transform.GetChild(i).gameObject;
			if( colBase.renderer != null ){
				col = colBase.renderer.material.color;
				break;
			}
		}
		return col;
	}
	void setColumnColor( Color _col )
	{
		// The colour is applied to every child of the column that has a renderer.
		for( int i=0; i<mColumnBase.transform.childCount; ++i )
		{
			GameObject colBase = mColumnBase.transform.GetChild(i).gameObject;
			if( colBase.renderer != null ){
				colBase.renderer.material.color =  _col;
			}
		}
	}
	
	// ---------------------------------------------------------
	// メッセージ受信
	// ---------------------------------------------------------
	void SM_setController(GameObject _obj)
	{
		mControlObj = _obj;
	}
	
	void SM_pullUp()
	{
		mHit = true;
	}
}
