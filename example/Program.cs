// The start: builds the title scene in code, as the host would, and runs it on the Unity stand-in
// at 60 frames a second with the gaze on the title, until the title loads its scene.
using UnityEngine;

GameObject camL = new GameObject( "cameraL" ){ tag = "MainCamera" };
camL.AddComponent<Camera>();
GameObject camR = new GameObject( "cameraR" );
camR.AddComponent<Camera>();
camR.transform.position = new Vector3( 0.1f, 0, 0 );

GameObject mark = new GameObject( "targetMark" );
new GameObject( "ring" ).AddComponent<Renderer>().transform.parent = mark.transform;
mark.AddComponent<targetMark>().UICamR = camR.GetComponent<Camera>();

GameObject title = new GameObject( "title" ){ tag = "tagCube", layer = LayerMask.NameToLayer( "layerObj" ) };
title.transform.position = new Vector3( 0, 0, 8 );
title.AddComponent<Collider>().size = new Vector3( 4, 3, 1 );
myTitle item = title.AddComponent<myTitle>();
item.cameraRObj = camR;
item.toZ = 6;

for( int frame = 1; Application.loadedLevelName == null && frame <= 600; frame++ ){
	Host.Frame( 1.0f / 60 );
	if( frame % 30 == 0 ){
		Debug.Log( "frame " + frame + ": title at " + title.transform.position + ", cursor at " + mark.transform.position
			+ ", ring scale " + mark.transform.GetChild(0).localScale.x.ToString( "F2" ) );
	}
}
