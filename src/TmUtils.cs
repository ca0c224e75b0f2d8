using UnityEngine;

public class TmUtils
{
	/// <summary>
	/// Sets the camera's viewport to show the _aspect width:height ratio centred on the screen,
	/// with bars above and below, or beside it.
	/// </summary>
	public static void SetAspect( Vector2 _aspect, Camera _cam )
	{
		float scaleH = ((float)Screen.width / Screen.height) / (_aspect.x / _aspect.y);
		if( scaleH < 1.0f ){
			_cam.rect = new Rect( 0, (1.0f - scaleH) * 0.5f, 1.0f, scaleH );
		}
		else {
			float scaleW = 1.0f / scaleH;
			_cam.rect = new Rect( (1.0f - scaleW) * 0.5f, 0, scaleW, 1.0f );
		}
	}
}
