// A plain stand-in for the Unity engine: rigidbodies, box colliders, contacts and raycasts.
using System.Collections.Generic;
using System.Linq;
using SN = System.Numerics;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		Vector3 mForce, mTorque;

		public void AddForce( Vector3 _force ) => mForce += _force;
		public void AddTorque( Vector3 _torque ) => mTorque += _torque;
		public void AddTorque( Vector3 _torque, ForceMode _mode )
		{
			if( _mode == ForceMode.Impulse ) angularVelocity += _torque / mass;
			else AddTorque( _torque );
		}

		// One step after the frame's Updates: forces and gravity change the velocities, which
		// move and turn the body; then each new overlap of a moving body's collider with another
		// sends OnCollisionEnter to both objects.
		internal static void Step( GameObject[] _objs, float _dt )
		{
			Rigidbody[] bodies = _objs.Select( o => o.rigidbody ).Where( b => b != null ).ToArray();
			foreach( Rigidbody b in bodies ){
				if( !b.isKinematic ){
					b.velocity += (b.mForce / b.mass + (b.useGravity ? Vector3.up * -9.81f : Vector3.zero)) * _dt;
					b.angularVelocity += b.mTorque / b.mass * _dt;
					b.transform.position += b.velocity * _dt;
					float ang = b.angularVelocity.magnitude * _dt;
					if( ang > 0 ) b.transform.rotation = Quaternion.AngleAxis( ang, b.angularVelocity ) * b.transform.rotation;
				}
				b.mForce = b.mTorque = Vector3.zero;
			}
			Collider[] cols = _objs.Select( o => o.GetComponent<Collider>() ).Where( c => c != null && c.enabled ).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach( Rigidbody b in bodies.Where( b => !b.isKinematic ) ){
				Collider a = b.collider;
				if( a == null || !a.enabled ) continue;
				foreach( Collider c in cols ){
					if( c == a || now.Contains( (c, a) ) || !a.Overlaps( c ) ) continue;
					now.Add( (a, c) );
					if( !sContacts.Contains( (a, c) ) && !sContacts.Contains( (c, a) ) ){
						a.gameObject.SendMessage( "OnCollisionEnter", new Collision{ collider = c } );
						c.gameObject.SendMessage( "OnCollisionEnter", new Collision{ collider = a } );
					}
				}
			}
			sContacts = now;
		}
	}

	public class Collision
	{
		public Collider collider;
	}

	// An axis-aligned box of the given size around the object's position.
	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;

		internal bool Overlaps( Collider _c )
		{
			SN.Vector3 gap = SN.Vector3.Abs( transform.position.N - _c.transform.position.N ) - (size.N + _c.size.N) * 0.5f;
			return gap.X < 0 && gap.Y < 0 && gap.Z < 0;
		}

		// The distance along the ray to the box, where it meets it.
		internal bool Hit( Ray _ray, out float _dist )
		{
			SN.Vector3 o = _ray.origin.N, d = _ray.direction.N, c = transform.position.N, h = size.N * 0.5f;
			SN.Vector3 t1 = (c - h - o) / d, t2 = (c + h - o) / d;
			SN.Vector3 lo = SN.Vector3.Min( t1, t2 ), hi = SN.Vector3.Max( t1, t2 );
			_dist = System.Math.Max( System.Math.Max( lo.X, lo.Y ), System.Math.Max( lo.Z, 0 ) );
			return _dist <= System.Math.Min( System.Math.Min( hi.X, hi.Y ), hi.Z );
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray( Vector3 _origin, Vector3 _dir ){ origin = _origin; direction = _dir.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		// The nearest enabled collider, on a layer in the mask, within the distance.
		public static bool Raycast( Ray _ray, out RaycastHit _hit, float _maxDist, int _mask )
		{
			_hit = new RaycastHit();
			foreach( GameObject o in GameObject.sScene ){
				Collider c = o.GetComponent<Collider>();
				float dist;
				if( c != null && c.enabled && (_mask & (1 << o.layer)) != 0 && c.Hit( _ray, out dist ) && dist <= _maxDist ){
					_maxDist = dist;
					_hit.collider = c;
					_hit.point = _ray.origin + _ray.direction * dist;
				}
			}
			return _hit.collider != null;
		}
	}

	public static class LayerMask
	{
		// Unity's built-in layers; a new name takes the next free user layer, from 8 on.
		static List<string> sNames = new List<string>{ "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public static int NameToLayer( string _name )
		{
			if( !sNames.Contains( _name ) ) sNames.Add( _name );
			return sNames.IndexOf( _name );
		}
	}
}
