// A plain stand-in for the Unity engine: the value types and maths that the scripts call.
using SN = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2( float _x, float _y ){ x = _x; y = _y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float _x, float _y, float _z ){ x = _x; y = _y; z = _z; }
		internal Vector3( SN.Vector3 _v ) : this( _v.X, _v.Y, _v.Z ){}
		internal SN.Vector3 N => new SN.Vector3( x, y, z );

		public static Vector3 zero => new Vector3( 0, 0, 0 );
		public static Vector3 one => new Vector3( 1, 1, 1 );
		public static Vector3 up => new Vector3( 0, 1, 0 );
		public static Vector3 forward => new Vector3( 0, 0, 1 );
		public float magnitude => N.Length();
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +( Vector3 _a, Vector3 _b ) => new Vector3( _a.N + _b.N );
		public static Vector3 operator -( Vector3 _a, Vector3 _b ) => new Vector3( _a.N - _b.N );
		public static Vector3 operator -( Vector3 _a ) => new Vector3( -_a.N );
		public static Vector3 operator *( Vector3 _a, float _f ) => new Vector3( _a.N * _f );
		public static Vector3 operator *( float _f, Vector3 _a ) => _a * _f;
		public static Vector3 operator /( Vector3 _a, float _f ) => new Vector3( _a.N / _f );
		public static Vector3 Scale( Vector3 _a, Vector3 _b ) => new Vector3( _a.N * _b.N );
		public static Vector3 Lerp( Vector3 _a, Vector3 _b, float _t ) => _a + (_b - _a) * Mathf.Clamp01( _t );
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		internal SN.Quaternion q;
		internal Quaternion( SN.Quaternion _q ){ q = _q; }

		public static Quaternion identity => new Quaternion( SN.Quaternion.Identity );
		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler( float _x, float _y, float _z ) => new Quaternion( SN.Quaternion.CreateFromYawPitchRoll( _y * Mathf.Deg2Rad, _x * Mathf.Deg2Rad, _z * Mathf.Deg2Rad ) );
		internal static Quaternion Euler( Vector3 _e ) => Euler( _e.x, _e.y, _e.z );
		/// <summary>
		/// Takes the angle in radians, unlike Unity's Quaternion.AngleAxis, which takes degrees;
		/// Rigidbody.Step passes radians.
		/// </summary>
		internal static Quaternion AngleAxis( float _rad, Vector3 _axis ) => new Quaternion( SN.Quaternion.CreateFromAxisAngle( _axis.normalized.N, _rad ) );
		internal static Quaternion Inverse( Quaternion _r ) => new Quaternion( SN.Quaternion.Inverse( _r.q ) );

		// Turns forward onto _dir with no roll: a pitch, then a yaw.
		public static Quaternion LookRotation( Vector3 _dir )
		{
			Vector3 d = _dir.normalized;
			if( d.magnitude == 0 ) return identity;
			return Euler( -(float)System.Math.Asin( d.y ) * Mathf.Rad2Deg, Mathf.Atan2( d.x, d.z ) * Mathf.Rad2Deg, 0 );
		}
		public static Quaternion Lerp( Quaternion _a, Quaternion _b, float _t ) => new Quaternion( SN.Quaternion.Lerp( _a.q, _b.q, Mathf.Clamp01( _t ) ) );

		public Vector3 eulerAngles
		{
			get {
				float x = q.X, y = q.Y, z = q.Z, w = q.W;
				Vector3 e = new Vector3( (float)System.Math.Asin( System.Math.Clamp( 2 * (w * x - y * z), -1, 1 ) ),
					Mathf.Atan2( 2 * (x * z + w * y), 1 - 2 * (x * x + y * y) ),
					Mathf.Atan2( 2 * (x * y + w * z), 1 - 2 * (x * x + z * z) ) ) * Mathf.Rad2Deg;
				return new Vector3( (e.x + 360) % 360, (e.y + 360) % 360, (e.z + 360) % 360 );
			}
		}

		public static Vector3 operator *( Quaternion _r, Vector3 _v ) => new Vector3( SN.Vector3.Transform( _v.N, _r.q ) );
		public static Quaternion operator *( Quaternion _a, Quaternion _b ) => new Quaternion( _a.q * _b.q );
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float _r, float _g, float _b, float _a ){ r = _r; g = _g; b = _b; a = _a; }
		public static Color white => new Color( 1, 1, 1, 1 );
		public static Color clear => new Color( 0, 0, 0, 0 );
		public static Color Lerp( Color _a, Color _b, float _t )
		{
			SN.Vector4 v = SN.Vector4.Lerp( new SN.Vector4( _a.r, _a.g, _a.b, _a.a ), new SN.Vector4( _b.r, _b.g, _b.b, _b.a ), Mathf.Clamp01( _t ) );
			return new Color( v.X, v.Y, v.Z, v.W );
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect( float _x, float _y, float _w, float _h ){ x = _x; y = _y; width = _w; height = _h; }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)System.Math.PI / 180, Rad2Deg = 1 / Deg2Rad;
		internal static float Clamp01( float _t ) => System.Math.Clamp( _t, 0, 1 );
		public static float Lerp( float _a, float _b, float _t ) => _a + (_b - _a) * Clamp01( _t );
		public static float Ceil( float _f ) => (float)System.Math.Ceiling( _f );
		public static float Atan2( float _y, float _x ) => (float)System.Math.Atan2( _y, _x );
	}

	public static class Random
	{
		static System.Random sRnd = new System.Random();
		public static float value => (float)sRnd.NextDouble();
		public static int Range( int _min, int _max ) => sRnd.Next( _min, _max );
		/// <summary>
		/// NextDouble stays below 1, so this never returns _max, whereas Unity's float Range can
		/// return its upper bound.
		/// </summary>
		public static float Range( float _min, float _max ) => _min + (_max - _min) * value;
		public static Vector3 insideUnitSphere
		{
			get {
				Vector3 v;
				do { v = new Vector3( Range( -1f, 1f ), Range( -1f, 1f ), Range( -1f, 1f ) ); } while( v.magnitude > 1 );
				return v;
			}
		}
		public static Vector3 onUnitSphere => insideUnitSphere.normalized;
	}
}
