/*
 * Creates a dedicated orthographic camera for the equipment screen and hands the UI canvas to it
 * in ScreenSpaceCamera mode. Each Update places the camera at a fixed offset from the mannequin
 * with a fixed tilt. Remove destroys the camera and returns the canvas to overlay mode.
 */
using UnityEngine;

public class EquipCamera
{
	//--------------------------------------------------------------------------
	// Constant define.

	private const float DEFAULT_ASPECT      = 16f / 9f;
	/// <summary>
	/// Scaled by 16:9 divided by the screen aspect. On 1920x1080 the factor is 1 and the size stays
	/// 120; on 4:3 it is about 1.33 and the size becomes about 160, so the visible width matches
	/// the 16:9 case.
	/// </summary>
	private const float DEFAULT_ORTHO_SIZE  = 120f;

	//--------------------------------------------------------------------------
	// Member.

	GameObject			gobj_camera;
	Transform			transform_camera;
	Camera				camera;

	private readonly Vector3	DEFAULT_CAMERA_POS	= new Vector3( -100f, 190.0f, -500.0f );
	/// <summary>
	/// Overwritten with DEFAULT_CAMERA_POS when the camera is created, so Update uses that value as
	/// the offset.
	/// </summary>
	private Vector3				camera_pos			= new Vector3( -125f, 200.0f, -500.0f );
	private Vector3				camera_rot			= new Vector3(   10f,   0f ,    0f );
	//--------------------------------------------------------------------------
	// Member.

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public EquipCamera()
	{
		create_camera();
		canvas_attach_camera();
	}

	public void Remove()
	{
		GameObject.Destroy( gobj_camera );
		canvas_remove();
	}

	private void create_camera()
	{
		// Guards against creating a second camera object.
		if ( null != gobj_camera )
		{
			return;
		}

		gobj_camera	= new GameObject();
		camera 		= gobj_camera.AddComponent<Camera>();
		gobj_camera.AddComponent<GUILayer>();
		gobj_camera.AddComponent<FlareLayer>();

		// アスペクト比のずれを補正した比率をカメラに持たせる.
		float offset = DEFAULT_ASPECT / ((float)Screen.width / (float)Screen.height);

		gobj_camera.name = "Equip Camera";
		camera.clearFlags       = CameraClearFlags.Depth;
		camera.depth            = 0f;
		camera.fieldOfView      = 30f; // Orthoの場合は不要
		camera.orthographic     = true;
		camera.orthographicSize = DEFAULT_ORTHO_SIZE * offset;
		camera.nearClipPlane    = 100.0f;
		camera.farClipPlane     = 100000f;

		// PlayerのみTypeに出力
		this.show_player();

		// カメラ位置を視点に移動
		this.camera_pos				= this.DEFAULT_CAMERA_POS;
		this.transform_camera		= this.gobj_camera.transform;
	}

	private void canvas_attach_camera()
	{
		UIManager.Instance.SetCanvasRenderMode( RenderMode.ScreenSpaceCamera, camera );
	}

	private void canvas_remove()
	{
		UIManager.Instance.SetCanvasRenderMode( RenderMode.ScreenSpaceOverlay, null );
	}

	public void Update()
	{
		if ( null == this.transform_camera )
		{
			return;
		}

		if ( GameManager.Instance.mannequin.isExistModel )
		{
			// The position follows the mannequin only while its model exists; otherwise the camera
			// keeps its last position, but the rotation is still reapplied every frame.
			this.transform_camera.position = GameManager.Instance.mannequin.position + camera_pos;
		}

		this.transform_camera.eulerAngles = this.camera_rot;
	}

	// Playerのみを表示する
	private void show_player()
	{
		// Renders only the Player_Equip_Lighting and UI layers.
		camera.cullingMask = Layer.MaskFromType( Layer.Type.Player_Equip_Lighting ) | Layer.MaskFromType( Layer.Type.UI );
	}
}
