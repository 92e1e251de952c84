/*
 * Stages the player model and a dedicated camera for the character select and create screens.
 * Awake scales the field of view to the screen. Start records the main camera's layer mask, builds
 * the extra camera and starts loading a background canvas; isLoadEnd turns true once that load
 * finishes, even if the prefab is missing. Init places model and camera for the current scene and
 * narrows the main camera to UI layers, and Uninit undoes this and frees loaded resources, so the
 * two are paired. Each frame, Update eases the camera toward a target set by TargetZoom, touch
 * drags rotate the model, and LateUpdate writes positions and rotations to the model and camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaCreatePlayerCtrl : SingletonDeletableMonoBehaviour< CharaCreatePlayerCtrl >
{
    public enum ZoomTarget {
        DEFAULT,
        NECK
    }

    //===================================================
    // メンバ変数.
    //===================================================
    const string str_neck                   = "joint_Neck";
    const string str_path_canvas_prefab     = "Prefabs/CanvasBG";

    private Vector3     default_pos_select  = new Vector3( 0.0f, 0.0f, 0.0f );
    private Vector3     default_pos_create  = new Vector3( 0.0f, 0.0f, 0.0f );
    /// <summary>
    /// Starting yaw for the model, 180 degrees about Y; drags add to it through AddPlayerRotY.
    /// </summary>
    private Vector3     default_rot         = new Vector3( 0.0f, 180.0f, 0.0f );
    /// <summary>
    /// Only the direction of this offset is used. Awake normalizes it into vec_dir, and the
    /// distance comes from dist_default or dist_neck.
    /// </summary>
    private Vector3     default_camera_pos  = new Vector3( 0.0f,  80.0f, -220.0f );
    private Vector3     default_camera_rot  = new Vector3( 10.0f,  0.0f,    0.0f );

    float field_of_view                     = 30.0f;
    const float default_aspect_rate         = 16.0f / 9.0f;     // デフォルトのアスペクト比.

    /// <summary>
    /// DEFAULT zoom places the camera along vec_dir at this distance. With vec_dir taken from
    /// (0,80,-220), whose length is about 234.1, that gives roughly (0, 171, -470).
    /// </summary>
    private float   dist_default        = 500.0f;
    /// <summary>
    /// NECK zoom puts the camera this far from the neck bone along -Z, at neck_position +
    /// (0,0,-180).
    /// </summary>
    private float   dist_neck           = 180.0f;                      

    private Vector3 player_pos;         // プレイヤーの座標.
    private Vector3 player_rot;         // プレイヤーの回転.

    private Vector3 camera_pos;         // カメラの座標.
    private Quaternion camera_rot;      // カメラの回転.

    private Camera player_camera;       // プレイヤーのカメラ.
    private Transform camera_transform; // カメラのTransform.

    private Vector3 neck_position       = Vector3.zero;     // プレイヤーの首の座標.

    /// <summary>
    /// Saved in Start and restored in Uninit, because Init narrows the main camera's mask.
    /// </summary>
    private int     culling_mask_default;                   // メインカメラの描画レイヤー.

    private ZoomTarget  target          = ZoomTarget.DEFAULT;
    private Vector3     vec_target      = Vector3.zero;
    private Vector3     rot_target      = Vector3.zero;
    private Vector3     vec_dir         = Vector3.zero;
    /// <summary>
    /// True while Update is still easing the camera toward vec_target and rot_target.
    /// </summary>
    private bool        zoom_flag       = false;

    /// <summary>
    /// SmoothDamp time constant in seconds; smaller values reach the target faster.
    /// </summary>
    const float smooth_time             = 0.06f;

    // カメラ/canvas.
    private GameObject  gobj_camera;
    private GameObject  gobj_canvas;
    private Camera      canvas_camera;

    /// <summary>
    /// Holders kept so Uninit can dispose them; only a load that produced a prefab is added.
    /// </summary>
    List< ResourceHolder >  loaded_resources    = new List< ResourceHolder >();
    private bool            is_load_end     = false;

    public bool isLoadEnd {
        get { return is_load_end; }
    }

    //===================================================
    // メソッド.
    //===================================================
    // 生成直後処理.
    void Awake() {
        // アスペクト比です.
        float aspect        = (float)Screen.width / (float)Screen.height;
        // 程よい大きさに調整します.
        field_of_view       = field_of_view * ( default_aspect_rate / aspect );

        // 各データを初期化.
        target              = ZoomTarget.DEFAULT;
        // The field of view above widens on screens narrower than 16:9. At 4:3 it becomes 30 ×
        // (1.778 / 1.333) = 40 degrees, while a 16:9 screen keeps 30. vec_dir must be ready here
        // because Start and TargetZoom build positions from it.
        vec_dir             = default_camera_pos.normalized;

        // 親子関係の設定.
        this.SetParent( "SysManager" );

        // Stays false until create_canvas_from_prefab runs from the asynchronous load callback.
        is_load_end         = false;
    }

    // 生成初期処理.
    void Start() {
        
        // カメラを取得.
        player_camera       = SingletonMonoBehaviour< GameManager >.Instance.mainCameraGameObject.GetComponent< Camera >();
        // デフォルトの描画レイヤーを保管.
        culling_mask_default    = player_camera.cullingMask;

        // 各座標等を初期化.
        player_pos          = default_pos_select;
        player_rot          = default_rot;
        // Start uses an identity rotation; Init later applies default_camera_rot.
        camera_pos          = vec_dir * dist_default;
        camera_rot          = Quaternion.identity;

        // The camera must exist before Init, which writes its viewport rect and relies on
        // camera_transform.
        add_camera();
        add_canvas();

        // Registers the drag handler; Uninit removes the same delegate.
        SingletonMonoBehaviour< TouchManager >.Instance.AddCallbackEventMove( event_move );
    }

    // カメラ追加.
    void add_camera() {
        // カメラが無い場合は作る.
        if( null != gobj_camera ) {
            // This guard lets add_camera be called more than once without creating a second
            // camera.
            return;
        }

        // カメラを作成.
        gobj_camera             = new GameObject();

        // The camera clears only depth, so whatever earlier cameras drew stays visible behind its
        // output.
        Camera  tmp_camera      = gobj_camera.AddComponent< Camera >();
        gobj_camera.AddComponent< GUILayer >();
        gobj_camera.AddComponent< FlareLayer >();

        // 名前を変更.
        gobj_camera.name        = "CharaSelect Camera";

        // クリアフラグを変更.
        tmp_camera.clearFlags   = CameraClearFlags.Depth;

        // 深度を変更.
        tmp_camera.depth        = 0;

        // Clipを設定.
        tmp_camera.nearClipPlane = 10f;
        tmp_camera.farClipPlane  = 10000f;

        // fov変更.
        tmp_camera.fieldOfView  = field_of_view;

        // This is the camera that SetCameraEnable toggles.
        canvas_camera           = tmp_camera;

        // カメラの情報を取得し保管.
        camera_transform        = gobj_camera.transform;
    }

    void add_canvas() {
        // Loads asynchronously; on_load_callback runs later, so the canvas does not exist yet when
        // Start returns.
        Singleton< ResourceManager >.Instance.LoadResourceAsync< GameObject >( str_path_canvas_prefab, 0, on_load_callback );
    }

    /// <summary>
    /// キャンバスのロードが終わったときの処理.
    /// </summary>
    /// <param name="_load_object">ロードしたキャンバス.</param>
    /// <param name="_kickback_id">リソース管理ＩＤ.</param>
    void on_load_callback( ResourceHolder _load_object, int _kickback_id ) {
        GameObject  obj_prefab  = ResourceHolder.GetResource< GameObject >( _load_object );

        // 設定できない場合はNULLでも画面を表示する.
        if( null == obj_prefab ) {
            create_canvas_from_prefab( null );
            return;
        }

        // 抱えておく.
        loaded_resources.Add( _load_object );

        // canvasを登録.
        create_canvas_from_prefab( obj_prefab );
    }

    /// <summary>
    /// プレハブからキャンバスを生成.
    /// </summary>
    /// <param name="_prefab">生成するキャンバスのプレハブ.</param>
    void create_canvas_from_prefab( GameObject  _prefab ) {

        // With no prefab there is nothing to build, but loading is still marked finished so
        // isLoadEnd can turn true.
        if( null == _prefab ) {
            is_load_end     = true;
            return;
        }

        gobj_canvas         = GameObject.Instantiate( _prefab ) as GameObject;

        // スケールを調整.
        float uiScale       = UIManager.RelativeUIScale;
        // Only the first child's RectTransform is scaled, in X and Y, by the relative UI scale; Z
        // stays 1.
        gobj_canvas.transform.GetChild( 0 ).GetComponent< RectTransform >().localScale
                            = new Vector3( uiScale, uiScale, 1.0f );

        // キャンバスを取得.
        Canvas  cnv         = gobj_canvas.GetComponent< Canvas >();

        // モードを変更.
        cnv.renderMode      = RenderMode.WorldSpace;
        // The canvas renders in world space through the main camera, not through the camera built
        // in add_camera.
        cnv.worldCamera     = player_camera;

        is_load_end         = true;
    }

    //===================================================================================================
    // 外部参照関数.
    //===================================================================================================

    /// <summary>
    /// 初期化処理.
    /// </summary>
    public void Init() {

        // 座標等を変更.
        camera_pos      = vec_dir * dist_default;
        // Puts the camera at the DEFAULT zoom position and angle; the zoom state is reset to
        // DEFAULT below to match.
        camera_rot      = Quaternion.Euler( default_camera_rot );

        // 座標等を反映.
        update_transform();

        //=== 初期カメラ座標等を設定 ===//
        if( SingletonDeletableMonoBehaviour< CharaSelectSceneManager >.Instance.IsCurrentScene( CharaSelectSceneManager.Scene.SELECT ) ) {
            player_pos      = default_pos_select;
            // The viewport starts at 70% of the screen width on the select scene and at 60% on the
            // create scene. Any other scene keeps the previous rect and player position.
            gobj_camera.GetComponent<Camera>().rect = new Rect(0.7f, 0, 1, 1);
        }
        else if( SingletonDeletableMonoBehaviour< CharaSelectSceneManager >.Instance.IsCurrentScene( CharaSelectSceneManager.Scene.CREATE ) ) {
            player_pos      = default_pos_create;
            gobj_camera.GetComponent<Camera>().rect = new Rect(0.6f, 0, 1, 1);
        }

        // Any running zoom is cancelled and the model's yaw is reset, so re-entering a scene
        // starts from the default view. Next, the main camera's mask is ANDed with the UI layer
        // mask, so it keeps only UI layers it already drew; Uninit restores the saved mask.
        zoom_flag           = false;
        target              = ZoomTarget.DEFAULT;
        player_rot          = default_rot;

        // 座標等を反映.
        update_transform();

        // 描画レイヤーを更新.
        player_camera.cullingMask   &= Layer.MaskFromType( Layer.Type.UI );
    }

    /// <summary>
    /// 終了処理.
    /// </summary>
    public void Uninit() {
        // Uninit uses player_camera and the drag delegate set up in Start, so it belongs after
        // Start has run.
        SingletonMonoBehaviour< TouchManager >.Instance.DelCallbackEventMove( event_move );

        // 描画レイヤを戻します.
        player_camera.cullingMask   = culling_mask_default;

        // 作成したカメラを削除.
        Destroy( gobj_camera );
        Destroy( gobj_canvas );

        // 解放されてないなら解放する.
        foreach( var loaded in loaded_resources ) {
            // Each holder is disposed and the list is cleared, so a second Uninit does not dispose
            // them again.
            loaded.Dispose();
        }
        loaded_resources.Clear();
    }

    //===================================================================================================
    // 内部参照関数.
    //===================================================================================================

    // 現在の座標を反映.
    void update_transform() {

        // Returns until add_camera has run, so a LateUpdate before Start does nothing.
        if( null == camera_transform ) {
            return;
        }

        // Playerの影が無い場合は生成する.
        if( !SingletonMonoBehaviour< GameManager >.Instance.mannequin.isExistShadow ) {
            // A shadow is created only when the mannequin has none; if creation returns null, it
            // is tried again on the next call.
            GameObject  tmp_shadow  = SingletonDeletableMonoBehaviour< ShadowManager >.Instance.CreateShadow();

            if( null != tmp_shadow ) {
                SingletonMonoBehaviour< GameManager >.Instance.mannequin.AttachShadow( tmp_shadow );
            }
        }

        // 座標等を反映.

        SingletonMonoBehaviour< GameManager >.Instance.mannequin.SetPosition( player_pos );
        SingletonMonoBehaviour< GameManager >.Instance.mannequin.SetEularAngle( player_rot );        

        // add_camera gives the camera no parent, so this local position equals its world position
        // unless it is reparented.
        camera_transform.localPosition  = camera_pos;
        camera_transform.rotation       = camera_rot;
    }

    //-----------------------------------------------
    // 更新.
    //-----------------------------------------------
    public void Update() {

        // カメラのズーム中は処理をする.
        if( zoom_flag ) {                       // 各座標等の微調整.

            // The velocities start at zero every frame instead of carrying over. Each step
            // therefore moves a share of the remaining distance set by smooth_time and the frame
            // time.
            Vector3 vec_vel = Vector3.zero;
            Vector3 rot_vel = Vector3.zero;     

            // 目標座標に向かって移動させていく.            
            camera_pos      = Vector3.SmoothDamp( camera_pos, vec_target, ref vec_vel, smooth_time );

            // The rotation is eased separately for each Euler component toward rot_target.
            Vector3 e       = camera_rot.eulerAngles;
            e = Vector3.SmoothDamp( e, rot_target, ref rot_vel, smooth_time );
            camera_rot.eulerAngles  = e;

            // The zoom ends when the position's computed velocity drops below 0.01. Rotation is
            // not checked, so it stops easing on that same frame.
            if( vec_vel.magnitude < 0.010f ) {
                zoom_flag       = false;
            }
        }
    }

    //-----------------------------------------------
    // 遅延更新.
    //-----------------------------------------------
    public void LateUpdate() {

        // カメラ等の反映.
        update_transform();
    }

    void event_move( int _fingerID, Vector2 _deltaPos ) {

        // Only finger 0 rotates the model; other fingers are ignored.
        if( _fingerID != 0 ) { return; }

        // Drags are ignored while a message box is open, while a UI button is being touched, or on
        // the select scene while a character slot is touched.
        if( SingletonMonoBehaviour<MessageBoxManager>.Instance.isAwake ) {
            return;
        }

        if( SingletonMonoBehaviour<UIManager>.Instance.buttonManager.b_ButtonTouch ) {
            return;
        }

        // ボタン画面のタッチ処理.
        if( SingletonDeletableMonoBehaviour<CharaSelectSceneManager>.Instance.IsCurrentScene( CharaSelectSceneManager.Scene.SELECT ) &&
            SingletonDeletableMonoBehaviour<CharaSelectManager>.Instance.isTouchCharaSlot ) {
            return;
        }

        // A drag to the left (negative x) turns the model positively about Y, one degree per unit
        // of delta; a delta of -12 adds 12 degrees.
        AddPlayerRotY( -_deltaPos.x );
    }

    //-----------------------------------------------
    // 座標Transform.
    //-----------------------------------------------
    public void AddPlayerRotY( float _add_y ) {
        // No wrapping is applied here; the value keeps accumulating across drags.
        player_rot.y   += _add_y;
    }

    //-----------------------------------------------
    // カメラ移動関係.
    //-----------------------------------------------
    // 目標座標を作り直す.
    public void ResetTargetTransform() {

        // プレイヤーが起動していないまは処理しない.
        if( !SingletonMonoBehaviour< GameManager >.Instance.mannequin.isExistModel ) {
            // Does nothing until the mannequin has a model, leaving neck_position at its previous
            // value (zero at first). Otherwise the model is positioned first, so the neck bone is
            // read at its current place.
            return;
        }

        // 座標等を反映.
        update_transform();

        // 各目標座標等を作り直す.
        neck_position   = SingletonMonoBehaviour< GameManager >.Instance.mannequin.GetBonePosition( str_neck );
    }

    // プレイヤーとカメラの距離依存変更.
    public void TargetZoom( ZoomTarget _target ) {

        // Asking for the current target again changes nothing, even if the camera has moved since.
        if( _target == target ) {
            return;
        }

        switch( _target ) {
        case ZoomTarget.DEFAULT:
            vec_target      = vec_dir * dist_default;
            rot_target      = default_camera_rot;
            break;
        case ZoomTarget.NECK:
            // Normalizing (0,0,-1) leaves it unchanged, so the NECK target is neck_position
            // shifted 180 along -Z, with zero rotation. ResetTargetTransform must have run for
            // neck_position to match the model.
            Vector3 tmp_vec = new Vector3( 0.0f, 0.0f, -1.0f ).normalized;
            vec_target      = tmp_vec * ( dist_neck * 1.0f ) + neck_position;
            rot_target      = Vector3.zero;
            break;
        }

        target              = _target;
        // Update then eases from the current camera pose toward the new target.
        zoom_flag           = true;
    }

    /// <summary>
    /// カメラのエネーブル切り替え.
    /// </summary>
    /// <param name="_enable">表示する？</param>
    public void SetCameraEnable( bool _enable ) {
        // Toggles only the camera built in add_camera; the main camera and the canvas stay as they
        // are.
        canvas_camera.enabled   = _enable;
    }
}
