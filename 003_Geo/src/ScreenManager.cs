/*
 * Records the device screen in landscape orientation at construction, then lowers the rendering
 * resolution on request so its height does not exceed a preset. Width scales to keep the device
 * aspect ratio. screenWidth, screenHeight and screenScale report the last applied size and its
 * ratio to the native height.
 */
using UnityEngine;

public class ScreenManager : Singleton<ScreenManager>
{
	public enum ResolutionType
	{
		/// <summary>
		/// FullScreen uses float.MaxValue as its height cap, so the native size is always kept.
		/// </summary>
		FullScreen = 0, // 本来の解像度
		FullHD,			// FullHD: 1080p
		HD,				// HD: 720p
		SD,				// SD:	480p
		MAX,
	}
	
	/// <summary>
	/// Indexed by ResolutionType, so passing MAX reads past the end of the array and throws.
	/// </summary>
	static readonly float[] RESOLUTION_HEIGHTS = new float[( int )ResolutionType.MAX]
	{
		float.MaxValue,
		1080f,
		720f,
		480,
	};

	float device_screen_width = 0f;
	float device_screen_height = 0f;
	float device_aspect_ratio = 0f;

	public float screenWidth { get; private set; }
	public float screenHeight { get; private set; }
	public float screenScale { get; private set; }

	//====================================================================
	/*!
	 * constructor.
	 */	
	public ScreenManager()
	{
		// The longer side is always stored as width, whichever way the device is held.
		if ( Screen.height < Screen.width ) {
			device_screen_width  = (float)Screen.width;
			device_screen_height = (float)Screen.height;
		}
		else
		{
			device_screen_width  = (float)Screen.height;
			device_screen_height = (float)Screen.width;
		}

		// Height over width, e.g. 1440 / 2560 = 0.5625.
		device_aspect_ratio	= device_screen_height / device_screen_width;

		screenWidth			= device_screen_width;
		screenHeight		= device_screen_height;
		screenScale			= 1.0f;
	}

	//====================================================================
	/*!
	 * 解像度の変更
	 */
	public void ChangeResolution( ResolutionType _resolution_type = ResolutionType.HD )
	{
		float resolution_height = RESOLUTION_HEIGHTS[(int)_resolution_type];

		//解像度変化
		float assign_width = device_screen_width;
		float assign_height = device_screen_height;

		// Only downscales. For 2560x1440 at HD: 1440 > 720, so width = 720 / 0.5625 = 1280, height
		// = 720, and scale = 720 / 1440 = 0.5. A 1280x720 device at FullHD keeps its size with
		// scale 1.
		if ( device_screen_height > resolution_height ) {
			assign_width  = resolution_height / device_aspect_ratio;
			assign_height = resolution_height;
		}
		screenWidth = assign_width;
		screenHeight = assign_height;
		screenScale = assign_height / device_screen_height;

		//ゲーム解像度
		Screen.SetResolution( ( int )assign_width, ( int )assign_height, true );		
	}
}
