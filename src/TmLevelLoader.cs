using UnityEngine;

/// <summary>
/// Loads scenes by name.
/// </summary>
public class TmLevelLoader
{
	public static void LoadLevel( string _levelName )
	{
		Application.LoadLevel( _levelName );
	}
}
