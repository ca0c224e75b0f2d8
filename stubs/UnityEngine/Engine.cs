// A plain stand-in for the Unity engine: time, input, screen, scenes, cameras, renderers and sound.
// It renders and plays nothing: what a script asks to show or play is kept, or printed.
using System.Linq;

namespace UnityEngine
{
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	// The host sets the device's orientation; there is no mouse.
	public static class Input
	{
		public static DeviceOrientation deviceOrientation { get; set; }
		public static bool GetMouseButtonDown( int _button ) => false;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
	}

	public static class Debug
	{
		public static void Log( object _msg ) => System.Console.WriteLine( _msg );
		public static void DrawRay( Vector3 _from, Vector3 _dir, Color _col ){}
	}

	// There are no scene files: the level asked for is kept and printed.
	public static class Application
	{
		public static string loadedLevelName { get; set; }
		public static void LoadLevel( string _name )
		{
			loadedLevelName = _name;
			Debug.Log( "LoadLevel: " + _name );
		}
	}

	public class Camera : Behaviour
	{
		// The camera tagged "MainCamera".
		public static Camera main => GameObject.sScene.Where( o => o.tag == "MainCamera" ).Select( o => o.GetComponent<Camera>() ).FirstOrDefault( c => c != null );
		public Rect rect = new Rect( 0, 0, 1, 1 );
		public Shader replacementShader { get; private set; }
		public string replacementTag { get; private set; }
		public void SetReplacementShader( Shader _shader, string _tag )
		{
			replacementShader = _shader;
			replacementTag = _tag;
		}
	}

	public class Shader : Object {}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class AudioClip : Object
	{
		public string name;
	}

	// Keeps and prints each clip played.
	public class AudioSource : Behaviour
	{
		public System.Collections.Generic.List<AudioClip> played = new System.Collections.Generic.List<AudioClip>();
		public void PlayOneShot( AudioClip _clip )
		{
			played.Add( _clip );
			Debug.Log( gameObject.name + " plays " + _clip?.name );
		}
	}

	public class Canvas : Behaviour {}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
