using UnityEngine;

/// <summary>
/// Controller of the dice cubes: counts their clears and loads toSceneStr when all have cleared.
/// </summary>
public class cubeCtrl : MonoBehaviour {
	public string toSceneStr;
	int mCubeNum;
	int mClearNum;


	// Use this for initialization
	void Start()
	{
		foreach( diceCube cube in FindObjectsOfType( typeof(diceCube) ) ){
			cube.gameObject.SendMessage("SM_setController", gameObject);
			mCubeNum++;
		}
		mClearNum = 0;
	}
	
	// ---------------------------------------------------------
	// メッセージ受信
	// ---------------------------------------------------------
	void SM_AddClearCount(GameObject _obj)
	{
		mClearNum++;
		if( mClearNum == mCubeNum ){
			TmLevelLoader.LoadLevel(toSceneStr);
		}
	}
}
