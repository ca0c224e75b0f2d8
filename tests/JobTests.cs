using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

// One test a job of ../shared/JOBS.md, each scene built in code as the host would.
public class JobTests
{
	/// <summary>
	/// Sixty frames make one second, so Run(60) is one second of game time and Run(30) is half of
	/// one.
	/// </summary>
	const float DT = 1.0f / 60;
	static readonly Color GREY = new Color( 0.4f, 0.4f, 0.4f, 1 );

	/// <summary>
	/// xUnit makes a new instance for each test, so this empties the shared scene and the loaded
	/// level name before every test; Screen and Input keep whatever an earlier test set.
	/// </summary>
	public JobTests(){ Host.Clear(); }

	// Receives what the gaze sends.
	class Probe : MonoBehaviour
	{
		public int pulls;
		/// <summary>
		/// SendMessage finds this private method by reflection; since it takes no parameter, any
		/// value sent with the message is dropped.
		/// </summary>
		void SM_pullUp(){ pulls++; }
	}

	// Runs frames, the viewer turned to _target each frame where one is given, until _done.
	static void Run( int _frames, GameObject _cam = null, GameObject _target = null, System.Func<bool> _done = null )
	{
		// _done is checked before each frame, so a condition that already holds runs no frame;
		// without _done all _frames frames run.
		for( int i=0; i<_frames && !(_done?.Invoke() ?? false); i++ ){
			// The camera is aimed before the frame so that this frame's Updates already see the
			// new view; _cam must be given whenever _target is.
			if( _target != null ) _cam.transform.rotation = Quaternion.LookRotation( _target.transform.position - _cam.transform.position );
			Host.Frame( DT );
		}
	}

	// The main camera, looking along +z, and the gaze cursor with its ring.
	static GameObject Viewer( Vector3 _pos, float _decide = 0.1f )
	{
		GameObject cam = new GameObject( "camera" ){ tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.transform.position = _pos;
		GameObject mark = new GameObject( "mark" );
		// Tests read the ring's scale and colour, and take its parent's position as the cursor's
		// place.
		new GameObject( "ring" ).AddComponent<Renderer>().transform.parent = mark.transform;
		mark.AddComponent<targetMark>().decideTime = _decide;
		return cam;
	}

	// An object that the gaze can pick, with the given script.
	static T Item<T>( Vector3 _pos ) where T : MonoBehaviour, new()
	{
		// NameToLayer adds layerObj once and then returns the same index, so every item shares one
		// layer.
		GameObject o = new GameObject( typeof(T).Name ){ tag = "tagCube", layer = LayerMask.NameToLayer( "layerObj" ) };
		o.transform.position = _pos;
		// The default collider is a unit box, so a ray along the z axis meets it 0.5 in front of
		// its centre.
		o.AddComponent<Collider>();
		return o.AddComponent<T>();
	}

	// A dice cube 2 units up on its column, which has a grey mesh child.
	static diceCube Cube( diceCube.MODE _mode, Vector3 _pos )
	{
		GameObject column = new GameObject( "column" );
		column.transform.position = _pos;
		GameObject mesh = new GameObject( "columnMesh" );
		mesh.AddComponent<Renderer>().material.color = GREY;
		mesh.transform.parent = column.transform;
		diceCube cube = Item<diceCube>( _pos + Vector3.up * 2 );
		cube.mode = _mode;
		cube.hitSnd  = new AudioClip{ name = "hit" };
		cube.holdSnd = new AudioClip{ name = "hold" };
		cube.gameObject.AddComponent<Renderer>().material.color = GREY;
		Rigidbody rb = cube.gameObject.AddComponent<Rigidbody>();
		// The physics step does not move kinematic bodies; the impact test switches this off so
		// the cubes fall.
		rb.isKinematic = true;
		rb.mass = 0.25f;
		cube.gameObject.AddComponent<AudioSource>();
		// Parenting keeps the world position set above, and columnMesh stays the column's first
		// child, GetChild(0).
		cube.transform.parent = column.transform;
		return cube;
	}

	static cubeCtrl Controller()
	{
		cubeCtrl ctrl = new GameObject( "cubeCtrl" ).AddComponent<cubeCtrl>();
		ctrl.toSceneStr = "next";
		return ctrl;
	}

	/// <summary>
	/// Items sit on the z axis at 3, 4, 6 and 10. The untagged one at 3 is nearest, so it hides the
	/// rest until its collider is off, and the test expects neither it nor the layer-0 item at 4
	/// ever to get a pull.
	/// </summary>
	[Fact]
	public void GazeCursorCountsDownThenSendsEveryFrame()
	{
		GameObject cam = Viewer( Vector3.zero, 0.5f );
		Transform ring = ((targetMark)GameObject.FindObjectsOfType( typeof(targetMark) )[0]).transform.GetChild(0);
		Probe untagged = Item<Probe>( new Vector3( 0, 0, 3 ) );
		untagged.gameObject.tag = "Untagged";
		Probe otherLayer = Item<Probe>( new Vector3( 0, 0, 4 ) );
		otherLayer.gameObject.layer = 0;
		Probe near = Item<Probe>( new Vector3( 0, 0, 6 ) );
		Probe parent = new GameObject( "parent" ).AddComponent<Probe>();
		Probe far = Item<Probe>( new Vector3( 0, 0, 10 ) );
		far.transform.parent = parent.transform;

		Run( 40 );
		untagged.collider.enabled = false;
		Run( 15 );
		// 15 frames are 0.25 s, short of the 0.5 s countdown given to Viewer.
		Assert.Equal( 0, near.pulls );
		Assert.InRange( ring.localScale.x, 2, 4 );
		Assert.InRange( ring.renderer.material.color.a, 0.2f, 0.8f );
		// near's unit box begins at 6 − 0.5 = 5.5, where the ray meets it.
		Assert.InRange( ring.parent.position.z, 5.4f, 5.6f );
		Run( 20 );
		// 35 frames have passed since the switch; the countdown ends at frame 30, which leaves 4
		// or 5 frames of pulls.
		Assert.InRange( near.pulls, 4, 5 );
		int pulls = near.pulls;
		Run( 10 );
		Assert.Equal( pulls + 10, near.pulls );

		// Another object restarts the countdown; the message goes up through its parent.
		near.collider.enabled = false;
		Run( 25 );
		// 25 frames are still short of the 30-frame countdown that restarts on far.
		Assert.Equal( 0, parent.pulls );
		Run( 20 );
		// Equal counts mean each pull reached far and then the parent above it.
		Assert.True( parent.pulls > 0 && far.pulls == parent.pulls );
		Assert.Equal( 0, untagged.pulls + otherLayer.pulls );

		// Lost, it resets: the ring turns clear and the cursor goes out toward 50 units.
		cam.transform.rotation = Quaternion.Euler( 0, 90, 0 );
		// Euler(0, 90, 0) turns forward (0, 0, 1) onto (1, 0, 0), where no collider lies.
		Run( 10 );
		Assert.Equal( Color.clear, ring.renderer.material.color );
		Assert.InRange( ring.parent.position.x, 49, 50 );
	}

	/// <summary>
	/// At y −1 the title's 3-unit-high box still spans −2.5 to 0.5, so the ray along z from the
	/// origin keeps meeting it.
	/// </summary>
	[Fact]
	public void TitleDriftsAndLoadsShootTarget()
	{
		GameObject cam = Viewer( Vector3.zero );
		GameObject camR = new GameObject( "cameraR" );
		camR.transform.position = new Vector3( 0.1f, 0, 0 );
		myTitle title = Item<myTitle>( new Vector3( 0, 0, 8 ) );
		title.cameraRObj = camR;
		title.toZ = 4;
		title.collider.size = new Vector3( 4, 3, 1 );

		Run( 1 );
		// Precision 1 rounds both values to one decimal place, so y must lie between −1.05 and
		// −0.95 after the first frame.
		Assert.Equal( -1, title.transform.position.y, 1 );
		Run( 59 );
		Assert.True( title.transform.position.z < 8 );
		Assert.Equal( "shootTarget", Application.loadedLevelName );
	}

	[Fact]
	public void SubTitleIsSelectableOnlyNearTheCamera()
	{
		GameObject cam = Viewer( Vector3.zero );
		mySubTitle sub = Item<mySubTitle>( new Vector3( 0, 0, 15 ) );
		sub.loadLevelStr = "stage2";

		// Gazing from 15 units away, a second passes with no load; the same gaze from 9 units away
		// loads stage2 within a second.
		Run( 60 );
		Assert.Null( Application.loadedLevelName );
		cam.transform.position = new Vector3( 0, 0, 6 );
		Run( 60 );
		Assert.Equal( "stage2", Application.loadedLevelName );
	}

	[Fact]
	public void TiltingCountsDownAndExitsOnce()
	{
		GameObject ui = new GameObject( "exitUI" );
		Canvas canvas = ui.AddComponent<Canvas>();
		exitChecker exit = ui.AddComponent<exitChecker>();
		exit.numTxt = ui.AddComponent<Text>();
		exit.exitTime = 2.5f;
		exit.toSceneStr = "title";

		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		// 60 frames are 1 s of the 2.5 s exit time.
		Run( 60 );
		Assert.True( canvas.enabled );
		Assert.Equal( "2", exit.numTxt.text );
		Assert.Null( Application.loadedLevelName );
		// 151 frames in all, about 2.52 s, go past the 2.5 s exit time.
		Run( 91 );
		Assert.Equal( "title", Application.loadedLevelName );
		// Cleared by hand so that a second load would show; none comes while the device is still
		// tilted.
		Application.loadedLevelName = null;
		Run( 60 );
		Assert.Null( Application.loadedLevelName );

		Input.deviceOrientation = DeviceOrientation.Portrait;
		Run( 1 );
		Assert.False( canvas.enabled );
		Assert.Equal( "3", exit.numTxt.text );
	}

	[Fact]
	public void DiceCubeEpisodeOneRisesToItsHolderAndClears()
	{
		// For up to 1200 frames, 20 s, Run turns the camera onto the cube, stopping as soon as the
		// controller loads its level.
		GameObject cam = Viewer( new Vector3( 0, 1, 0 ) );
		diceCube cube = Cube( diceCube.MODE.EPISODE_I, Vector3.zero );
		Transform column = cube.transform.parent;
		Controller();

		Run( 1200, cam, cube.gameObject, () => Application.loadedLevelName != null );
		Assert.Equal( "next", Application.loadedLevelName );
		Assert.True( cube.transform.position.y >= 2 );
		Assert.Equal( "hold", cube.gameObject.audio.played[0].name );
		Run( 60 );
		// Both colours start at 0.4 grey, so a further second must raise red past these marks.
		Assert.True( cube.renderer.material.color.r > 0.6f );
		Assert.True( column.GetChild(0).renderer.material.color.r > 0.45f );
	}

	[Fact]
	public void DiceCubeEpisodeTwoIsPushedAwayThenPulledBack()
	{
		GameObject cam = Viewer( Vector3.zero );
		// With the column at y −2 the cube sits level with the camera at the origin; up to 3600
		// frames, a minute, are allowed for the clear.
		diceCube cube = Cube( diceCube.MODE.EPISODE_II, Vector3.up * -2 );
		Controller();

		Run( 3600, cam, cube.gameObject, () => Application.loadedLevelName != null );
		Assert.Equal( "next", Application.loadedLevelName );
		float cleared = cube.transform.position.magnitude;
		Assert.True( cleared > 20 );
		Run( 120 );
		Assert.True( cube.transform.position.magnitude < cleared );
	}

	[Fact]
	public void DiceCubeEpisodeThreeLoadsTitleAfterASecondOfUnbrokenGaze()
	{
		// The camera stands at the cube's centre (0, 2, 0). Along z the box spans t from −0.5 to
		// 0.5, and Collider.Hit takes max(−0.5, 0) = 0 ≤ 0.5, so the forward ray hits it at once.
		GameObject cam = Viewer( Vector3.up * 2 );
		diceCube cube = Cube( diceCube.MODE.EPISODE_III, Vector3.zero );

		Run( 48 );
		cube.collider.enabled = false;
		Run( 1 );
		cube.collider.enabled = true;
		// Each run of 48 frames is 0.8 s, and the one frame without a collider breaks the gaze, so
		// neither run reaches a second.
		Run( 48 );
		Assert.Null( Application.loadedLevelName );
		// 78 unbroken frames, 1.3 s, pass the second.
		Run( 30 );
		Assert.Equal( "title", Application.loadedLevelName );
	}

	[Fact]
	public void OnlyAFastImpactPlaysHitSound()
	{
		// The floor's top is at y 0. The fast cube starts at y 2 and overlaps once its centre
		// drops below 0.5: a fall of 1.5 units in about 33 frames, reaching roughly 5.4 units a
		// second. The slow cube starts at 0.51 and touches within three frames, below half a unit
		// a second.
		GameObject floor = new GameObject( "floor" );
		floor.AddComponent<Collider>().size = new Vector3( 100, 1, 100 );
		floor.transform.position = Vector3.up * -0.5f;
		diceCube fast = Cube( diceCube.MODE.EPISODE_IV, Vector3.zero );
		diceCube slow = Cube( diceCube.MODE.EPISODE_IV, new Vector3( 10, -1.49f, 0 ) );
		fast.rigidbody.isKinematic = slow.rigidbody.isKinematic = false;

		Run( 60 );
		Assert.Equal( "hit", fast.gameObject.audio.played[0].name );
		Assert.Empty( slow.gameObject.audio.played );
	}

	[Fact]
	public void NextSceneLoadsOnlyWhenEveryCubeHasCleared()
	{
		GameObject cam = Viewer( new Vector3( 0, 1, -4 ) );
		diceCube a = Cube( diceCube.MODE.EPISODE_I, new Vector3( -3, 0, 0 ) );
		diceCube b = Cube( diceCube.MODE.EPISODE_I, new Vector3( 3, 0, 0 ) );
		Controller();

		Run( 600, cam, a.gameObject, () => a.gameObject.audio.played.Count > 0 );
		// One cleared cube out of two must not load the next scene.
		Assert.Null( Application.loadedLevelName );
		Run( 600, cam, b.gameObject, () => Application.loadedLevelName != null );
		Assert.Equal( "next", Application.loadedLevelName );
	}

	[Fact]
	public void RockFieldScattersRocksThatPullTheViewer()
	{
		GameObject rock = new GameObject( "rock" );
		rock.AddComponent<Collider>();
		rock.AddComponent<Rigidbody>();
		// Taken out of the scene with its children, the prefab takes part in frames only through
		// the copies made from it.
		Host.Prefab( rock );
		GameObject rockBase = new GameObject( "rockBase" ){ tag = "tagCube", layer = LayerMask.NameToLayer( "layerObj" ) };
		rockBase.AddComponent<rndRock>().rockPrefabs = new[]{ rock };
		Host.Prefab( rockBase );
		GameObject camBase = new GameObject( "camBase" );
		camBase.AddComponent<Rigidbody>().useGravity = false;
		rockCtrl field = new GameObject( "rockCtrl" ).AddComponent<rockCtrl>();
		field.rockBasePrefab = rockBase;
		field.camBaseObj = camBase;
		field.destinationObj = new GameObject( "destination" );
		field.destinationObj.transform.position = new Vector3( 0, 0, 1000 );

		Run( 3 );
		Assert.Equal( 100, field.transform.childCount );
		for( int i=0; i<100; ++i ){
			Transform b = field.transform.GetChild(i);
			Assert.InRange( b.position.z, 48, 702 );
			Assert.Equal( 1, b.childCount );
			Transform r = b.GetChild(0);
			Assert.Equal( 0.01f, r.localScale.x );
			// The gaze ray hits the rock's collider, not the base, so the rock is expected to
			// carry its base's tag and layer.
			Assert.Equal( (b.gameObject.tag, b.gameObject.layer), (r.gameObject.tag, r.gameObject.layer) );
			Assert.True( (r.forward - Vector3.forward).magnitude > 0 );
		}

		Transform target = field.transform.GetChild(0);
		// The camera stands 1.5 units before the first base, looking along +z. camBase stays at
		// the origin with no gravity, so only the pull changes its velocity, and the direction
		// from the origin to the base is target.position normalized.
		GameObject cam = Viewer( target.position - Vector3.forward * 1.5f );
		Run( 30 );
		Vector3 pull = camBase.rigidbody.velocity;
		Assert.True( pull.z > 0 && (pull.normalized - target.position.normalized).magnitude < 0.1f );
	}

	[Fact]
	public void KeepPosPullsItsOwnOrItsChildsBodyBack()
	{
		Rigidbody own = new GameObject( "own" ).AddComponent<Rigidbody>();
		own.gameObject.AddComponent<rbKeepPos>();
		GameObject parent = new GameObject( "parent" );
		parent.AddComponent<rbKeepPos>();
		Rigidbody child = new GameObject( "child" ).AddComponent<Rigidbody>();
		child.transform.parent = parent.transform;
		own.useGravity = child.useGravity = false;

		// The first frame runs Start while both bodies are at the origin; after they move to x 3,
		// each must be drawn back toward x 0, one by its own script and the child by its parent's.
		Run( 1 );
		own.transform.position = child.transform.position = new Vector3( 3, 0, 0 );
		Run( 30 );
		Assert.True( own.velocity.x < 0 );
		Assert.True( child.velocity.x < 0 );
	}

	[Fact]
	public void OverheadCameraFollowsAtOneToOne()
	{
		GameObject target = new GameObject( "target" );
		target.transform.position = new Vector3( 1, 2, 3 );
		GameObject camObj = new GameObject( "repCamera" );
		Camera cam = camObj.AddComponent<Camera>();
		repCamera rep = camObj.AddComponent<repCamera>();
		rep.repShader = new Shader();
		rep.targetObj = target;

		// Screen is static and Host.Clear leaves it alone, so the test sets it first.
		Screen.width = 1920;
		Screen.height = 1080;
		Run( 1 );
		Assert.Equal( 7, camObj.transform.position.y );
		Assert.Same( rep.repShader, cam.replacementShader );
		Assert.Equal( "RenderType", cam.replacementTag );
		// A square view on 1920 by 1080 is 1080 / 1920 = 0.5625 of the width, centred with (1 −
		// 0.5625) / 2 = 0.21875 on each side, as TmUtils.SetAspect computes; in portrait the same
		// numbers fall on y and height.
		Assert.Equal( (0.21875f, 0.5625f, 1f), (cam.rect.x, cam.rect.width, cam.rect.height) );

		Screen.width = 1080;
		Screen.height = 1920;
		Run( 1 );
		Assert.Equal( (0.21875f, 0.5625f, 1f), (cam.rect.y, cam.rect.height, cam.rect.width) );
	}

	[Fact]
	public void CubeTurnsEachFrame()
	{
		GameObject cube = new GameObject( "cutCube" );
		cube.AddComponent<cutCube>();

		Run( 10 );
		Quaternion expect = Quaternion.identity;
		// Ten right-multiplied Euler(0.1, 0.2, 0.3) steps, in the order Transform.Rotate applies
		// them; the second check shows the turn is more than rounding.
		for( int i=0; i<10; ++i ) expect = expect * Quaternion.Euler( 0.1f, 0.2f, 0.3f );
		Assert.True( (cube.transform.forward - expect * Vector3.forward).magnitude < 1e-4f );
		Assert.True( (cube.transform.forward - Vector3.forward).magnitude > 0.01f );
	}
}
