/*
 * Acts as the scene-wide entry point for effects and forwards most work to an EffectController it
 * owns. LoadInitialDataCoroutine creates that controller and a TrailParamManager and waits until
 * both report ready. Until then every Generate method returns -1 and the null-guarded Play, Stop
 * and Remove do nothing. Generate methods return an id that later calls pass back in, and they use
 * whatever camera SetCamera stored. Awake builds a screen-space canvas whose node parents screen
 * effects, so SetCamera also points that canvas at the effect camera.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : SingletonDeletableMonoBehaviour<EffectManager>, IReadyCheckable
{
    #region パラメータ作成用クラス
    /// <summary>
    /// エフェクト作成引数
    /// </summary>
    public class GenerateEffectParamBase
    {
        // フィールドオブジェクトIDはスーパークラスに統合
        protected GenerateEffectParamBase(Geo.Common.FieldObjectId _fieldObjectId)
        {
            // The constructor is protected, so only the parameter subclasses below can be created.
            this.fieldObjectId = _fieldObjectId;
        }
        public Geo.Common.FieldObjectId fieldObjectId { get; private set; }
    }
    /// <summary>
    /// GenerateEffectの引数クラス
    /// 「エフェクト生成するリソース名」「エフェクト表示位置基準の Transform」「エフェクト表示位置基準の相対位置」「Boolean  カメラ寄りに表示するかどうか」「float エフェクトのスケール値」
    /// </summary>
    public class GenerateEffectParam : GenerateEffectParamBase{
        /// <summary>
        /// This overload leaves rotation at identity.
        /// </summary>
        public GenerateEffectParam(Geo.Common.FieldObjectId _field_object_id,string _name,Transform _parent,Vector3 _position,bool _near_to_camera=false,float _effect_scale=1)
            :base(_field_object_id)
        {
			name = _name;
			parent = _parent;
			position = _position;
            rotation = Quaternion.identity;
			nearToCamera = _near_to_camera;
			effectScale = _effect_scale;
		}
        public GenerateEffectParam(Geo.Common.FieldObjectId _field_object_id, string _name, Transform _parent, Vector3 _position, Quaternion _rotation, bool _near_to_camera = false, float _effect_scale = 1)
            :base(_field_object_id)
        {
            name = _name;
            parent = _parent;
            position = _position;
            rotation = _rotation;
            nearToCamera = _near_to_camera;
            effectScale = _effect_scale;
        }


		/// <summary>
		/// エフェクトのリソース名
		/// </summary>
		public string name { get; private set; }
		
		/// <summary>
		/// 指定 Transform 以下にエフェクトを作る。（指定 Transform の削除は、作成エフェクトも削除する。）
		/// </summary>
		public Transform parent { get; private set; }
		
		/// <summary>
		/// エフェクト表示位置基準の相対位置
		/// </summary>
		public Vector3 position { get; private set; }

        /// <summary>
        /// エフェクト回転
        /// </summary>
        public Quaternion rotation { get; private set; }

		/// <summary>
		/// カメラ寄せ機能。
		///		指定 Transform 以下の情報で、カメラ寄りに表示する。
		///		寄せる距離は100固定。
		/// </summary>
		public bool nearToCamera { get; private set; }
		
		/// <summary>
		/// エフェクトの拡大率
		/// </summary>
		public float effectScale { get; private set; }
    }

    /// <summary>
    /// Trailエフェクトの引数クラス
    /// </summary>
    public class GenerateTrailParam : GenerateEffectParamBase
    {
        public GenerateTrailParam(Geo.Common.FieldObjectId _field_object_id, string _name, Vector3 _position, Transform _parent)
            : base(_field_object_id)
        {
            name = _name;
            parent = _parent;
            position = _position;
        }

        public string name { get; private set; }
        public Vector3 position { get; private set; }
        public Transform parent { get; private set; }
    }

    /// <summary>
    /// Trialエフェクトの引数クラス（グラデーション）
    /// </summary>
    public class GenerateTrailGradationParam : GenerateEffectParamBase
    {
        public GenerateTrailGradationParam(Geo.Common.FieldObjectId _field_object_id,int _param_id, Vector3 _position, Transform _parent)
            : base(_field_object_id)
        {
            paramId = _param_id;
            parent = _parent;
            position = _position;
        }
        
        public int paramId { get; private set; }
        public Vector3 position { get; private set; }
        public Transform parent { get; private set; }
    }

    /// <summary>
    /// BillBoardEffectの引数クラス
    ///    ビルボードさせたいXFT全てに適用されて、一番簡潔なパラメータ
    /// </summary>
    public class GenerateBillBoardParam : GenerateEffectParamBase
    {
        public GenerateBillBoardParam(Geo.Common.FieldObjectId _field_object_id, string _name, Transform _parent, Vector3 _position,float _angle)
            : base(_field_object_id)
        {
            name = _name;
            parent = _parent;
            position = _position;
            angle = _angle;
        }

        /// <summary>
        /// エフェクトリソースの名前
        /// </summary>
        public string name { get; private set; }

        /// <summary>
        /// 指定 Transform 以下にエフェクトを作る。（指定 Transform の削除は、作成エフェクトも削除する。）
        /// </summary>
        public Transform parent { get; private set; }

        /// <summary>
        /// エフェクト表示位置基準の相対位置
        /// </summary>
        public Vector3 position { get; private set; }

        /// <summary>
        /// ビルボードする時に基準となる角度情報
        /// </summary>
        public float angle { get; private set; }
    }
    #endregion

	/// <summary>
	/// Stays null until SetCamera, and in that state the camera-shift step leaves positions
	/// unchanged.
	/// </summary>
	private Camera effect_camera;
	private ICameraShake camera_shake;
	private EffectController controller;
    private TrailParamManager trail_param_manager;	// trail_param = トレイルのグラデーション格納クラス
    private Canvas screen_effect_canvas;		// パースペクティブカメラ以外にもスクリーンエフェクトを適応可能にするためのUI
    private RectTransform screen_effect_target;	// パースペクティブカメラ以外にもスクリーンエフェクトを適応可能にするためのUI

    /// <summary>
    /// エフェクトのカメラ寄せの定数
    /// </summary>
    private readonly float DISTANCE_OF_MOVING_TO_CAMERA = 100f;

	/// <summary>
	/// 必須リソース読み込みが全済か
	/// </summary>
	private bool finish_resouces_load = false;
	
	/// <summary>
	/// 必須リソース読み込みが完了したかどうか
	/// </summary>
	public bool isReady{
		get{
			// Backs IReadyCheckable and only becomes true at the end of LoadInitialDataCoroutine.
			return this.finish_resouces_load;
		}
	}

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // UI作成
		create_canvas_object();
		
		// ルート設定
		SetParent("GameManager");
	}

    /// <summary>
    /// ロードチェック
    /// </summary>
    public bool isLoadEnd
    {
        get
        {
            // False before LoadInitialDataCoroutine has created the controller.
            if (null == controller)
            {
                return false;
            }

			return controller.isLoadEnd;
		}
	}

    /// <summary>
    /// エフェクトマスターデータコルーチン
    /// </summary>
	public IEnumerator LoadInitialDataCoroutine()
	{
		// Every run clears the ready flag and builds a new controller and trail manager, so any
		// earlier ones are dropped.
		this.finish_resouces_load = false;
		
		this.controller = new EffectController(this);
		this.trail_param_manager = new TrailParamManager();

		// マスターロード
		this.controller.LoadResourcePathData();
		this.trail_param_manager.LoardParameters();
		
		// Polls once per frame until both loaders report ready.
		while( !this.controller.isReady || !this.trail_param_manager.isReady)
		{
			yield return null;
		}
		
		this.finish_resouces_load = true;
	}

    /// <summary>
    /// 汎用エフェクトリソースロード
    /// </summary>
    public void LoadCommonEffects()
    {
        // Starts loading the shared effect set, and IsEndLoadCommonEffects polls the same name
        // list.
        string[] effects_names = EffectNames.GetNamesAll();
        controller.LoadEffects(effects_names);
    }

    /// <summary>
    /// 汎用エフェクトリソースロード完了チェック
    /// </summary>
    public bool IsEndLoadCommonEffects()
    {
        string[] effects_names = EffectNames.GetNamesAll();
        return controller.IsEndLoadEffects(effects_names);
    }

    /// <summary>
    /// 指定エフェクトリソースロード完了チェック
    /// </summary>
    public bool IsEndLoadEffects(string[] _effects)
    {
        if (null == _effects)
        {
            // A null list counts as finished.
            return true;
        }

        return controller.IsEndLoadEffects(_effects);
    }

	/// <summary>
	///  リソースの情報を元にロードさせる
	/// </summary>
	public void LoadResource(string _effect_id)
	{
		if( string.IsNullOrEmpty( _effect_id ) )
		{
			return;
		}

		this.controller.LoadResource(_effect_id);
	}

    /// <summary>
    /// 指定武器フォームのリソースロード
    /// </summary>
    public void LoadArmsFormEffects(Geo.Common.GameParameter.ArmsFormCategory _arms_form)
    {
        string[] effects = ArmsEffectNemes.GetNamesAll(_arms_form);

        // A null or empty list for the form is skipped.
        if(null == effects ||
            0 >= effects.Length)
        {
            return;
        }

        this.controller.LoadEffects(effects);
    }

    /// <summary>
    /// エフェクトIDの状態が、ロード終わったかの確認
    /// </summary>
	public bool IsLoadEnd(string _effect_id)
	{
		// These query methods do not check for a missing controller and need
		// LoadInitialDataCoroutine to have run.
		return this.controller.IsLoadEnd(_effect_id);
	}

    /// <summary>
    /// エフェクトが存在するかどうか
    /// </summary>
	public bool IsLoaded(string _effect_id)
	{
		return this.controller.IsLoaded(_effect_id);
	}

    /// <summary>
    /// エフェクト生成
    /// </summary>
    public int GenerateEffect( string _name, Transform _parent, Vector3 _position, bool _near_to_camera = false, float _effect_scale = 1.0f)
	{
		if( !finish_resouces_load )
		{
			return -1;
		}
		
        // カメラ寄せ機能適応（距離固定（DISTANCE_OF_MOVING_TO_CAMERA））
		if( _near_to_camera )
		{
			// The position is shifted toward the camera before generation, worked through in
			// move_effect_position_to_camera.
			_position = this.move_effect_position_to_camera( _position, _parent );
		}
		
		// This overload carries no field object id.
		int id = controller.Generate(_name, _parent, _position, Quaternion.identity, effect_camera,_effect_scale);
        return id;
    }

    /// <summary>
    /// エフェクト生成
    /// </summary>
    public int GenerateEffect( string _name, Transform _parent, Vector3 _position, Quaternion _rotation, bool _near_to_camera = false, float _effect_scale = 1.0f)
    {
        if( !finish_resouces_load )
        {
            return -1;
        }

        // カメラ寄せ機能適応（距離固定（DISTANCE_OF_MOVING_TO_CAMERA））
        if( _near_to_camera )
        {
            _position = this.move_effect_position_to_camera( _position, _parent );
        }

        int id = controller.Generate(_name, _parent, _position, _rotation, effect_camera, _effect_scale);
        return id;
    }

    /// <summary>
    /// エフェクト(FieldObjectIdを指定した生成)
    /// </summary>
    public int GenerateEffect(GenerateEffectParam _param)
    {
        if (!finish_resouces_load)
        {
            return -1;
        }

        // パラメータの展開
        Geo.Common.FieldObjectId _field_object_id = _param.fieldObjectId;
        string _name = _param.name;
        Transform _parent = _param.parent;
        Vector3 _position = _param.position;
        Quaternion _rotation = _param.rotation;
        bool _near_to_camera = _param.nearToCamera;
        float _effect_scale = _param.effectScale;


        // カメラ寄せ機能適応（距離固定（DISTANCE_OF_MOVING_TO_CAMERA））
        if (_near_to_camera)
        {
            _position = this.move_effect_position_to_camera(_position, _parent);
        }

        // Only this overload passes the caller's field object id, which EffectHandle uses for
        // owner-based visibility.
        int id = controller.Generate(_field_object_id,_name, _parent, _position, _rotation, effect_camera, _effect_scale);
        return id;
    }

    /// <summary>
    /// エフェクト生成(トレイル)
    /// </summary>
    public int GenerateTrail(string _name, Vector3 _pos, Transform _parent)
	{
		if( !finish_resouces_load )
		{
			return -1;
        }

        // Without a parameter object the trail is created with the invalid field object id.
        int id = controller.GenerateTrail(Geo.Common.FieldObjectId.InvalidFieldObjectId, _name, _pos, _parent);
		return id;
    }

    /// <summary>
    /// エフェクト生成(トレイル)
    /// </summary>
    public int GenerateTrail(GenerateTrailParam _param)
    {
        if (!finish_resouces_load)
        {
            return -1;
        }

        // パラメータの展開
        Geo.Common.FieldObjectId _field_object_id = _param.fieldObjectId;
        string _name = _param.name;
        Vector3 _position = _param.position;
        Transform _parent = _param.parent;


        int id = controller.GenerateTrail(_field_object_id,_name, _position, _parent);
        return id;
    }

    /// <summary>
    /// エフェクト生成(トレイル)
    /// </summary>
    public int GenerateTrailGradation(int _param_id, Vector3 _pos, Transform _parent)
    {
        if (!finish_resouces_load)
        {
            return -1;
        }

        // トレイルパラメータ取得
        TrailEffectParameter trail_param = this.trail_param_manager.GetTrailParameter(_param_id);
        // An unknown parameter id logs a warning and creates nothing.
        if (trail_param == null)
        {
            Debug.LogWarning("Faild to generate trail. (parameter is none)");
            return -1;
        }

        // エフェクト生成
        int id = controller.GenerateTrail(Geo.Common.FieldObjectId.InvalidFieldObjectId, trail_param.prefabName, _pos, _parent);

        // パラメータをセット
        this.controller.SetTrailParameters(id, trail_param);

        return id;
    }

    /// <summary>
    /// エフェクト生成(トレイル)
    /// </summary>
    public int GenerateTrailGradation(GenerateTrailGradationParam _param)
    {
        if (!finish_resouces_load)
        {
            return -1;
        }

        // パラメータの展開
        Geo.Common.FieldObjectId _field_object_id = _param.fieldObjectId;
        int _param_id = _param.paramId;
        Vector3 _position = _param.position;
        Transform _parent = _param.parent;


        // トレイルパラメータ取得
        TrailEffectParameter trail_param = this.trail_param_manager.GetTrailParameter(_param_id);
        if (trail_param == null)
        {
            Debug.LogWarning("Faild to generate trail. (parameter is none)");
            return -1;
        }

        // エフェクト生成
        int id = controller.GenerateTrail(_field_object_id,trail_param.prefabName, _position, _parent);

        // パラメータをセット
        this.controller.SetTrailParameters(id, trail_param);

        return id;
    }

    /// <summary>
    /// エフェクトの生成
    /// </summary>
    public int GenerateBillBoard(string _name, Transform _parent, Vector3 _position, float _angle)
	{
		if( !finish_resouces_load )
		{
			return -1;
		}
		
		// Billboards always use identity rotation and scale 1, and the angle is applied after
		// creation.
		int id = controller.Generate(_name, _parent, _position, Quaternion.identity, effect_camera, 1.0f);

		// ビルボードパラメータのセット
		this.controller.SetBillboardParams(id, _angle);

		return id;
	}

    /// <summary>
    /// エフェクトの生成
    /// </summary>
    public int GenerateBillBoard(GenerateBillBoardParam _param)
    {
        if (!finish_resouces_load)
        {
            return -1;
        }

        // パラメータの展開
        Geo.Common.FieldObjectId _field_object_id = _param.fieldObjectId;
        string _name = _param.name;
        Vector3 _position = _param.position;
        Transform _parent = _param.parent;
        float _angle = _param.angle;


        int id = controller.Generate(_field_object_id,_name, _parent, _position, Quaternion.identity,effect_camera,1.0f);

        // ビルボードパラメータのセット
        this.controller.SetBillboardParams(id, _angle);

        return id;
    }

    /// <summary>
    /// スクリーンエフェクト生成
    /// </summary>
    public int GenerateScreenEffect(string _name, Vector2 _position)
	{
		if( !finish_resouces_load )
		{
			return -1;
		}
		
		// Screen effects are parented to the canvas node, so they follow the canvas camera rather
		// than a world Transform.
		int id = controller.GenerateScreenEffect(_name, screen_effect_target, _position, Quaternion.identity, effect_camera);
		return id;
	}

    /// <summary>
    /// 任意のエフェクトリソースの破棄を行う（エフェクト全削除とは別に、必要に応じて独自に使って下さい）
    /// </summary>
    public int DisposeEffect(string _name)
    {
        if (!finish_resouces_load)
        {
            return -1;
        }

        // The controller's result is returned as is, and -1 is returned before loading completes.
        int id = controller.DisposeEffect(_name);
        return id;
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play(int _id)
    {
		if( controller != null )
			controller.Play(_id);
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop(int _id)
    {
		if( controller != null )
			controller.Stop(_id);
    }

    /// <summary>
    /// 除去
    /// </summary>
	public void Remove(int _id)
	{
		if( controller != null )
			controller.Remove(_id);
	}

    /// <summary>
    /// 軌跡エフェクト停止
    /// </summary>
    public void TrailPause(int _id)
    {
        if (controller != null)
        {
            controller.TrailPause(_id);
        }
    }

    /// <summary>
    /// 軌跡エフェクト再開
    /// </summary>
    public void TrailRedume(int _id)
    {
        if (controller != null)
        {
            controller.TrailRedume(_id);
        }
    }

    /// <summary>
    /// 全て除去
    /// </summary>
	public void RemoveAll()
	{
		if( controller != null )
			controller.RemoveAll();
	}

    /// <summary>
    ///	開放
    /// </summary>
	public void Release()
	{
		if( controller != null ){
			controller.Release();
            // The dispose manager's effect cache is cleared only when a controller existed.
            SingletonMonoBehaviour<ResourceDisposeManager>.Instance.ClearEffect();
		}
	}

    /// <summary>
    /// 生成するエフェクトのカメラ位置設定
    /// </summary>
    public void SetCamera(Camera _camera)
    {
        // Only effects generated after this call receive the new camera.
        effect_camera = _camera;


        // スクリーンエフェクト用キャンバスのカメラも変更する
        this.screen_effect_canvas.worldCamera = _camera;
    }

    /// <summary>
    /// カメラシェイクのインターフェースセット
    /// </summary>
    public void SetCameraShake(ICameraShake _camera_shake)
    {
        this.camera_shake = _camera_shake;
    }

    /// <summary>
    /// カメラシェイク動作実行
    /// </summary>
    public void ShakeCamera(int _shake_id, Vector3 _position)
    {
        // Shake requests before SetCameraShake are dropped.
        if (null == this.camera_shake)
        {
            return;
        }

        this.camera_shake.RunShake(_shake_id, _position);
    }

    /// <summary>
    /// ループエフェクトかどうか
    /// </summary>
    public bool IsLoopEffect(int _id)
    {
        bool is_loop = false;
        is_loop = controller.IsLoop(_id);
        return is_loop;
    }

    /// <summary>
    /// 寿命設定
    /// </summary>
    public void SetLifeTime(int _id, float _time)
    {
        controller.SetLifeTime(_id, _time);
    }

    /// <summary>
    /// エフェクトが存在するかどうか
    /// </summary>
    public bool IsExist(int _id)
    {
        return controller.IsExist(_id);
    }

    /// <summary>
    /// 描画中かどうか
    /// </summary>
    public bool IsRenderer(int _id)
    {
        return controller.IsRenderer(_id);
    }

    #region カメラ中心に寄せる処理

    /// <summary>
    /// 位置の情報をカメラ寄りに再計算する
    /// カメラ寄り：DISTANCE_OF_MOVING_TO_CAMERA 距離固定
    /// 
    /// 注：Parentが有る場合は、親の回転が反映されていることに注意して欲しい。
    /// </summary>
    private Vector3 move_effect_position_to_camera(Vector3 _position, Transform _parent)
    {
        if (this.effect_camera == null)
        {
            return _position;
        }
        

        // Works out the world-space center, moves it 100 units toward the camera, and converts the
        // shift back into the parent's frame. With no parent, position (0,0,0) and the camera at
        // (0,0,-10), the direction is (0,0,-1) and the result is (0,0,-100).
        Vector3 center_position = (_parent != null) ? _parent.transform.position + _position: _position;
        Vector3 camera_direction = (this.effect_camera.transform.position - center_position).normalized;
        // The inverse parent rotation turns the world-space shift into the parent's local axes,
        // since the effect is placed relative to the parent.
        Quaternion inv_polyRotate = (_parent != null) ? Quaternion.Inverse( _parent.transform.rotation ) : Quaternion.identity;
        _position += inv_polyRotate * (DISTANCE_OF_MOVING_TO_CAMERA * camera_direction );
        return _position;
    }
    #endregion

    #region スクリーンエフェクト生成

    /// <summary>
    /// UIオブジェクトを生成する
    /// </summary>
    void create_canvas_object()
    {
        // The canvas is a child of this manager and draws in camera space 500 units in front of
        // the camera.
        GameObject canvas_obj = new GameObject("ScreenEffectCanvas");
        canvas_obj.transform.SetParent(base.transform);
        screen_effect_canvas = canvas_obj.GetComponentWithAdd<Canvas>();
        screen_effect_canvas.renderMode = RenderMode.ScreenSpaceCamera;
        screen_effect_canvas.planeDistance = 500f;


        GameObject target_obj = new GameObject("ScreenEffectNode");
        DontDestroyOnLoad(target_obj);
        target_obj.transform.SetParent(canvas_obj.transform, false);
        screen_effect_target = target_obj.GetComponentWithAdd<RectTransform>();
        // The node's scale follows the shared UI scale, so screen effects size like the rest of
        // the UI.
        screen_effect_target.localScale = UIManager.RelativeUIScale * Vector3.one;
    }
    #endregion
}
