// A plain stand-in for the Unity engine: objects, components, messages and the host's frame loop.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static Object Instantiate( Object _orig ) => ((GameObject)_orig).Clone();
		public static Object[] FindObjectsOfType( System.Type _type ) => GameObject.sScene.SelectMany( o => o.mComps ).Where( _type.IsInstanceOfType ).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		internal Component Copy( GameObject _to )
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = _to;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {}

	public class GameObject : Object
	{
		internal static List<GameObject> sScene = new List<GameObject>();
		internal List<Component> mComps = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject( string _name = "GameObject" )
		{
			name = _name;
			transform = new Transform{ gameObject = this };
			sScene.Add( this );
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T{ gameObject = this };
			mComps.Add( c );
			return c;
		}
		public T GetComponent<T>() where T : Component => mComps.OfType<T>().FirstOrDefault();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();

		// Calls the named method, private ones too, on each script of this object, with _value
		// where the method takes one.
		public void SendMessage( string _name, object _value = null )
		{
			foreach( MonoBehaviour b in mComps.OfType<MonoBehaviour>().ToArray() ){
				Call( b, _name, _value );
			}
		}
		public void SendMessageUpwards( string _name, object _value = null )
		{
			for( Transform t = transform; t != null; t = t.parent ){
				t.gameObject.SendMessage( _name, _value );
			}
		}
		internal static void Call( MonoBehaviour _b, string _name, object _value )
		{
			MethodInfo m = _b.GetType().GetMethod( _name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( m != null ){
				try { m.Invoke( _b, m.GetParameters().Length == 1 ? new object[]{ _value } : null ); }
				catch( TargetInvocationException e ){ throw e.InnerException; }
			}
		}

		internal GameObject Clone()
		{
			GameObject o = new GameObject( name + "(Clone)" ){ tag = tag, layer = layer };
			o.transform.position   = transform.position;
			o.transform.rotation   = transform.rotation;
			o.transform.localScale = transform.localScale;
			foreach( Component c in mComps ){
				Component n = c.Copy( o );
				if( n is Renderer r ) r.material = new Material{ color = r.material.color };
				o.mComps.Add( n );
			}
			for( int i=0; i<transform.childCount; ++i ){
				transform.GetChild(i).gameObject.Clone().transform.parent = o.transform;
			}
			return o;
		}
	}

	public class Transform : Component
	{
		Vector3 mLocalPos;
		Quaternion mLocalRot = Quaternion.identity;
		Transform mParent;
		List<Transform> mChildren = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		// Children follow their parent's position and rotation (its scale is not applied).
		public Vector3 position
		{
			get => mParent == null ? mLocalPos : mParent.position + mParent.rotation * mLocalPos;
			set => mLocalPos = mParent == null ? value : Quaternion.Inverse( mParent.rotation ) * (value - mParent.position);
		}
		public Quaternion rotation
		{
			get => mParent == null ? mLocalRot : mParent.rotation * mLocalRot;
			set => mLocalRot = mParent == null ? value : Quaternion.Inverse( mParent.rotation ) * value;
		}
		public Quaternion localRotation { get => mLocalRot; set => mLocalRot = value; }
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => mChildren.Count;
		public Transform GetChild( int _index ) => mChildren[_index];
		public void Rotate( Vector3 _euler ) => mLocalRot = mLocalRot * Quaternion.Euler( _euler );

		// Keeps the world position and rotation, as in Unity.
		public Transform parent
		{
			get => mParent;
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				mParent?.mChildren.Remove( this );
				mParent = value;
				mParent?.mChildren.Add( this );
				position = pos;
				rotation = rot;
			}
		}
	}

	// The host's part: what the engine does around the scripts.
	public static class Host
	{
		static HashSet<MonoBehaviour> sStarted = new HashSet<MonoBehaviour>();

		// Runs one frame: Start once on each script before its first Update, then Update on each
		// enabled script, then a physics step. Objects made during the frame join the next one.
		public static void Frame( float _dt )
		{
			Time.deltaTime = _dt;
			GameObject[] objs = GameObject.sScene.ToArray();
			MonoBehaviour[] bs = objs.SelectMany( o => o.mComps.OfType<MonoBehaviour>() ).ToArray();
			foreach( MonoBehaviour b in bs ){
				if( sStarted.Add( b ) ) GameObject.Call( b, "Start", null );
			}
			foreach( MonoBehaviour b in bs ){
				if( b.enabled ) GameObject.Call( b, "Update", null );
			}
			Rigidbody.Step( objs, _dt );
		}

		// Takes an object built as a prefab, with its children, out of the scene until it is
		// instantiated.
		public static void Prefab( GameObject _obj )
		{
			GameObject.sScene.Remove( _obj );
			for( int i=0; i<_obj.transform.childCount; ++i ) Prefab( _obj.transform.GetChild(i).gameObject );
		}

		// Empties the scene, for a new one.
		public static void Clear()
		{
			GameObject.sScene.Clear();
			Application.loadedLevelName = null;
		}
	}
}
