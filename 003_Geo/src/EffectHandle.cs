/*
 * Wraps one spawned effect instance and drives three back-ends (Shuriken particle systems, Xffect
 * and BetterTrail) through a single interface chosen by the type field. The usual order is: Reset
 * picks the type in the editor, Awake caches the back-end component, and Init sets the owner id,
 * the anchor, the starting pose and the scale. After that, Enable and Disable start and stop
 * playback. Each frame, Update applies the lifetime rule and the owner-based visibility rule, and
 * LateUpdate keeps the effect glued to its anchor target. Remove either destroys the object itself
 * or hands the id back to EffectManager, depending on whether SetID was ever called.
 */
using UnityEngine;

/// <summary>
/// エフェクトデータ
/// </summary>
public class EffectHandle : MonoBehaviour
{
    //パスの定数
    private const string PATH_TO_MATERIALS = "Effect/Materials/";

    /// <summary>
    /// 生成ID
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// エフェクトタイプ
    /// </summary>
    public EFFECT_TYPE type;

    /// <summary>
    /// 寿命秒数指定(-1で無限)
    /// </summary>
    public float lifeTime = -1.0f;

    /// <summary>
    /// エフェクト管理クラス
    /// </summary>
    private EffectManager manager;

    /// <summary>
    /// エフェクト用パラメータ
    /// </summary>
    private EffectAnchorParameter anchor_parameter = null;

    /// <summary>
    /// 初期化が完了したかどうか
    /// </summary>
    private bool done_init = false;

    /// <summary>
    /// ループ再生かどうか
    /// </summary>
    public bool isLoop
    {
        // A negative lifeTime means the effect loops forever; zero or any positive value makes
        // Update remove it once that many seconds have passed.
        get { return (lifeTime < 0.0f) ? true : false; }
    }

    /// <summary>
    /// 描画中かどうか
    /// </summary>
    public bool isRenderer { get; private set; }

    /// <summary>
    /// フィールドオブジェクトID
    /// </summary>
    public Geo.Common.FieldObjectId fieldObjectId { get; private set; }

    /// <summary>
    /// IDをセットしたかどうか（マネージャで消してよいかの判定用）
    /// </summary>
    private bool is_set_id = false;

    /// <summary>
    /// 親が存在するかどうか
    /// </summary>
    private bool has_target = false;

    /// <summary>
    /// 再生からの経過時間
    /// </summary>
    private float elapsed_time = 0f;


    // 各エフェクトタイプのハンドル
    private Xft.XffectComponent comp_xft = null;
    /// <summary>
    /// Awake fills only the handle that matches the type, and the other stays null. SetCamera,
    /// SetBillboardRotation and the scaling methods assume the handle for the current type is
    /// filled.
    /// </summary>
    private PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base comp_btrail = null;


    /// =========================================================================
    /// 初期化
    /// =========================================================================
    void Reset()
    {
        // エフェクトタイプを自動で切り替える
        {
            // Unity calls Reset when the component is added or reset in the editor. Xffect is
            // checked first, so a prefab carrying both components is classed as Xffect. With
            // neither component, type keeps its current value.
            System.Object xft = this.gameObject.GetComponent<Xft.XffectComponent>();
            if (xft != null)
            {
                type = EFFECT_TYPE.Xffect;
                return;
            }
        }

        {
            System.Object btrail = this.gameObject.GetComponent<PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base>();
            if (btrail != null)
            {
                type = EFFECT_TYPE.BetterTrail;
                return;
            }
        }

    }

    void Awake()
    {
        switch (type)
        {
            case EFFECT_TYPE.ShurikenAnim:
                break;

            case EFFECT_TYPE.Xffect:
                // GetComponentInChildren also looks at this object itself, so the back-end
                // component may sit on the root or on any child.
                this.comp_xft = this.gameObject.GetComponentInChildren<Xft.XffectComponent>();
                break;

            case EFFECT_TYPE.BetterTrail:
                this.comp_btrail = this.gameObject.GetComponentInChildren<PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base>();
                break;
        }

        // Starting at true means the first switch_rendering_state(true) changes nothing, and only
        // a hide request touches the renderers.
        this.isRenderer = true;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // The check runs before elapsed_time advances, so it sees time up to the previous frame.
        // With lifeTime 0.5 and 0.2 s frames, elapsed reads 0, 0.2, 0.4 and then 0.6, and removal
        // happens on the fourth Update.
        if (!isLoop && elapsed_time > lifeTime)
        {
            this.Remove();
        }

        // Only looping anchored effects die when their target is destroyed, caught by Unity's null
        // check on a destroyed Transform. Timed effects keep running until their lifetime ends,
        // frozen at the last anchored pose because update_anchored_transform returns early on a
        // null target.
        if (has_target && (anchor_parameter.target == null) && isLoop)
        {
            this.Remove();
        }

        elapsed_time += Time.deltaTime;

        // is_renderer reads live state (the owner's visibility flag and the hide-other-players
        // setting), so visibility is re-evaluated every frame.
        this.update_renderer();
    }

    /// <summary>
    /// LateUpdate
    /// </summary>
    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the effect follows the target's final pose for
        // this frame. anchor_parameter stays null until Init.
        if (anchor_parameter != null)
        {
            this.update_anchored_transform();
        }
    }

    /// <summary>
    /// アンカーを使ってtransformを更新する
    /// </summary>
    void update_anchored_transform()
    {
        Transform parent = anchor_parameter.target;
        if (parent == null)
        {
            return;
        }

        // position更新
        this.update_effect_position();

        // rotation更新
        Vector3 target_rot = parent.rotation.eulerAngles + anchor_parameter.offsetRotation.eulerAngles;
        // Rotation adds Euler angles rather than multiplying quaternions. For a parent yawed 90
        // degrees and an offset yawed 30, the effect faces yaw 120.
        this.transform.rotation = Quaternion.Euler(target_rot);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(Geo.Common.FieldObjectId _fieldObjectId, Transform _anchor_target, Vector3 _position, Quaternion _rotation, float _scale)
    {
        // Cleared first so that a type outside the switch below leaves Enable, Disable and the
        // trail methods as no-ops.
        this.done_init = false;
        this.fieldObjectId = _fieldObjectId;
        // fieldObjectId is assigned just above because is_renderer reads it to decide visibility.
        this.update_renderer();
        
        // アンカー作成
        this.anchor_parameter = new EffectAnchorParameter(_anchor_target, _position, _rotation, _scale);

        // タイプ別の初期化を行う
        switch (type)
        {
            case EFFECT_TYPE.Xffect:
                this.comp_xft.Initialize();     // PlayAutomaticallyを切る必要あり
                this.done_init = true;  // XFFECTは初期化と同時に再生開始するので、Enableでは待たない
                break;

            case EFFECT_TYPE.ShurikenAnim:
            case EFFECT_TYPE.BetterTrail:
                this.done_init = true;
                break;
        }

        // アンカーのターゲットが居ない場合はここでセットしておく
        // targetがいる場合はUpdate,LateUpdateで更新する
        if (_anchor_target == null)
        {
            // With no target, the pose is applied once in the parent's local space, and Enable
            // later writes the same offset values again.
            this.transform.localPosition = _position;
            this.transform.localRotation = _rotation;
        }
        else
        {
            // This flag turns on the lost-target removal check in Update.
            this.has_target = true;
        }

        // エフェクトのスケールを設定
        set_effect_scale();
    }

    /// <summary>
    /// エフェクトID設定
    /// </summary>
    public void SetID(int _id)
    {
        // Only the first id is kept and later calls are ignored. Once an id is set, Remove goes
        // through the manager instead of destroying the object directly.
        if (this.is_set_id == false)
        {
            this.id = _id;
            this.is_set_id = true;
        }
    }

	public void SetManager(EffectManager _manager)
	{
		// Only Remove uses manager, and only for handles that have an id.
		this.manager = _manager;
	}

    /// <summary>
    /// 寿命設定
    /// </summary>
    public void SetLifeTime(float _time)
    {
        // Resetting elapsed_time restarts the countdown from this call. A negative value makes the
        // effect loop.
        this.lifeTime = _time;
        this.elapsed_time = 0.0f;
    }

    /// <summary>
    /// カメラの設定
    /// </summary>
    public void SetCamera(Camera _camera)
    {
        switch (type)
        {
            case EFFECT_TYPE.ShurikenAnim:
                break;

            case EFFECT_TYPE.Xffect:
                // Each branch writes to the component Awake cached for the current type.
                this.comp_xft.MyCamera = _camera;
                break;

            case EFFECT_TYPE.BetterTrail:
                this.comp_btrail.EffectCamera = _camera;
                break;
        }
    }

    /// <summary>
    /// Xffectのビルボード回転角度の更新
    /// </summary>
    public void SetBillboardRotation(float _rot_angle)
    {
        if (type != EFFECT_TYPE.Xffect)
        {
            return;
        }

        //プレファブでRotation free(because not Use "XS Emiiter controller"?)をXFTのセットはできない。仕方無しに代入で。
        foreach( Xft.EffectLayer _effect_layer in this.comp_xft.EffectLayerList)
        {
            // SetRotation is addressed by layer name, so every layer in the list gets the same
            // angle.
            this.comp_xft.SetRotation(_rot_angle, _effect_layer.name);
        }
    }

    /// <summary>
    /// エフェクトの位置を更新
    /// </summary>
    void update_effect_position()
    {
        Transform parent = anchor_parameter.target;
        switch (type)
        {
            case EFFECT_TYPE.ShurikenAnim:
            case EFFECT_TYPE.Xffect:
            case EFFECT_TYPE.BetterTrail:
                // The offset is rotated into the target's frame but not scaled by it. A target at
                // the origin yawed 90 degrees with offset (0,0,1) puts the effect at world
                // (1,0,0).
                this.transform.position = parent.position + parent.rotation * anchor_parameter.offsetPosition;
                break;
            default:
                //他タイプはエフェクト位置を移動しない
                break;
        }
    }

    /// <summary>
    /// エフェクト用オブジェクトの配下の全てのTransform対し、再帰的にスケーリングを適用する
    /// 注意：現状これを使うのはパーティクルのみの想定
    /// </summary>
    void set_pos_scale_recursivery()
    {
        // GetComponentsInChildren includes this object's own Transform, which the loop skips so
        // the root keeps its position. Only active children are returned.
        Transform[] transs = this.transform.GetComponentsInChildren<Transform>();
        Vector3 scale_mul = this.anchor_parameter.effectScale;

        for (int i = 0; i < transs.Length; i++)
        {
            Transform t = transs[i];

            if (t == this.transform)
            {
                continue;
            }


            Vector3 pos = t.transform.localPosition;

            // A zero position would stay zero after scaling anyway.
            if (pos == Vector3.zero)
            {
                continue;
            }

            // Each axis is multiplied separately, so local (2,0,1) with scale (0.5,0.5,0.5)
            // becomes (1,0,0.5). Each position is in its parent's local space, so every nesting
            // level is shortened once.
            Vector3 scaled_pos = new Vector3(
                pos.x * scale_mul.x,
                pos.y * scale_mul.y,
                pos.z * scale_mul.z
            );

            t.transform.localPosition = scaled_pos;
        }
    }

    /// <summary>
    /// エフェクトのスケール調整
    /// </summary>
    void set_effect_scale()
    {
        // Reads anchor_parameter.effectScale, so it depends on Init having created the anchor just
        // before.
        switch (type)
        {
            case EFFECT_TYPE.Xffect:
                this.set_scale_Xffect();
                this.set_pos_scale_recursivery();
                break;

            case EFFECT_TYPE.ShurikenAnim:
                this.set_scale_Shuriken();
                break;

            case EFFECT_TYPE.BetterTrail:
                this.set_scale_BetterTrail();
                break;
        }
    }

    /// <summary>
    /// XEffectでエフェクトのスケール調整
    /// </summary>
    void set_scale_Xffect()
    {
        //手動だけど仕方ない。。。
        float scale = anchor_parameter.effectScale.x;
        // Values are multiplied in place on the layer objects, so calling Init twice on the same
        // instance compounds the scale. Only effectScale.x is used, and CircleRadiusMin is forced
        // to 0 rather than scaled.
        foreach (Xft.EffectLayer el in this.comp_xft.EffectLayerList)
        {
            el.OriSpeed *= scale;
            el.Radius *= scale;
            el.BoxSize *= scale;
            el.ConeSize *= scale;
            el.DecalSize *= scale;
            
            el.MaxScaleCalue *= scale;
            el.MaxScaleValueY *= scale;
            el.CircleRadiusMin = 0f;

            el.OriScaleXMin *= scale;
            el.OriScaleYMin *= scale;
            el.OriScaleXMax *= scale;
            el.OriScaleYMax *= scale;
        }
    }

    /// <summary>
    /// Shurikenでエフェクトのスケール調整
    /// </summary>
    void set_scale_Shuriken()
    {
        // スケーリングに加え、パーティクルのサイズ・スピードをXスケールで調整する
        base.transform.localScale = this.anchor_parameter.effectScale;
        // includeInactive true also reaches disabled child systems. localScale takes the full
        // vector, while start size and speed follow the x component only.
        ParticleSystem[] particles = this.transform.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particle in particles)
        {
            particle.startSize *= anchor_parameter.effectScale.x;
            particle.startSpeed *= anchor_parameter.effectScale.x;
        }
    }

    /// <summary>
    /// BetterTrailでエフェクトのスケール調整
    /// </summary>
    void set_scale_BetterTrail()
    {
        Vector3 v = this.anchor_parameter.effectScale;

        // Each key keeps its time and tangents, and only its value is multiplied by x. A width of
        // 2 at time 0.5 becomes 6 for scale 3.
        Keyframe[] keys = this.comp_btrail.TrailData.SizeOverLife.keys;
        AnimationCurve ac = new AnimationCurve();
        foreach (Keyframe keyframe in keys)
        {
            // 幅の変更
            Keyframe k = new Keyframe(keyframe.time, keyframe.value*v.x, keyframe.inTangent, keyframe.outTangent);
            ac.AddKey(k);
        }

        // 個別に値入れても反映されないので、一旦アニメカーブにコピーして上書きする必要がある
        this.comp_btrail.TrailData.SizeOverLife = ac;
    }

    /// <summary>
    /// トレイルデータの設定
    /// </summary>
    public void SetTrailParameter(TrailEffectParameter _trail_param)
    {
        // Ignored for non-trail types. The colors apply at once, while the material is applied
        // later by callback_load_trail_material.
        if( type != EFFECT_TYPE.BetterTrail )
        {
            return;
        }

        // グラデーションデータ
        this.comp_btrail.TrailData.ColorOverLife.colorKeys = _trail_param.GetGradationParameters();

        // マテリアルデータ
        string path = PATH_TO_MATERIALS + _trail_param.materialSubFolder;
        // Guarantees exactly one separator: subfolder "Fire" with name "Red" gives
        // "Effect/Materials/Fire/Red", and subfolder "Fire/" gives the same path.
        if( !path.EndsWith("/") )
        {
            path += "/" + _trail_param.materialName;
        }
        else
        {
            path += _trail_param.materialName;
        }

        // リソース読み込み
        Singleton<ResourceManager>.Instance.LoadResourceAsync<Material>(path, 0, callback_load_trail_material, ResourceManager.ResourceLocation.Auto);
    }

    /// <summary>
    /// トレイルデータの設定（リソース読み込み済みの場合のコールバック）
    /// </summary>
    private void callback_load_trail_material(ResourceHolder _load_object, int _kickback_id)
    {
        //resource判定
        Material loaded_mat = ResourceHolder.GetResource<Material>(_load_object);

        // A failed or wrong-type load leaves the trail's current material in place. The kickback
        // id is not used.
        if (null == loaded_mat)
        {
            return;
        }

        this.comp_btrail.TrailData.TrailMaterial = loaded_mat;
    }

    /// <summary>
    /// 有効化
    /// </summary>
    public void Enable()
    {
        // Before Init has marked the instance ready, this does nothing at all, not even the pose
        // update below.
        if (!done_init) { return; }     // Xffectでは初期化に時間がかかる場合がある

        // エフェクトタイプ別の再生開始
        switch (type)
        {
            case EFFECT_TYPE.ShurikenAnim:
                gameObject.SetActive(true);
                break;

            case EFFECT_TYPE.Xffect:
                gameObject.SetActive(true);
                this.comp_xft.Active();
                break;

            case EFFECT_TYPE.BetterTrail:
                gameObject.SetActive(true);
                this.comp_btrail.Emit = true;
                break;
        }

        // アンカーの設定情報を基に適用する
        // アンカーにターゲットが居ない場合はLookAt等を利用する想定
        if (this.anchor_parameter.target == null)
        {
            // Without a target, the stored offsets become the local pose, matching what Init
            // applied.
            this.transform.localPosition = anchor_parameter.offsetPosition;
            this.transform.localRotation = anchor_parameter.offsetRotation;
        }
        else
        {
            // ターゲットが居る場合はUpdateで自動更新されるが、
            // ポーズ中でUpdateが更新されない場合に備え、座標を更新しておく
            this.update_anchored_transform();
        }
    }

    /// <summary>
    /// 無効化
    /// </summary>
    public void Disable()
    {
        // Deactivating the object also stops Update and LateUpdate, so the lifetime countdown and
        // target tracking pause until the next Enable.
        if (!done_init) { return; }     // Xffectでは初期化に時間がかかる場合がある

        // エフェクトタイプ別の再生終了
        switch (type)
        {
            case EFFECT_TYPE.ShurikenAnim:
                gameObject.SetActive(false);
                break;

            case EFFECT_TYPE.Xffect:
                gameObject.SetActive(false);
                this.comp_xft.DeActive();
                break;

            case EFFECT_TYPE.BetterTrail:
                gameObject.SetActive(false);
                this.comp_btrail.Emit = false;
                break;
        }
    }

    /// <summary>
    /// 軌跡の再生停止
    /// </summary>
    public void TrailPause()
    {
        if (!done_init) { return; }     // Xffectでは初期化に時間がかかる場合がある

        // comp_btrail is null for non-trail types, so those return here.
        if (null == comp_btrail)
        {
            return;
        }

        this.comp_btrail.SetEnableUpdate(false);
    }

    /// <summary>
    /// 軌跡の再生再開
    /// </summary>
    public void TrailReduce()
    {
        if (!done_init) { return; }     // Xffectでは初期化に時間がかかる場合がある

        if (null == comp_btrail)
        {
            return;
        }

        // Reverses TrailPause by turning trail updating back on.
        this.comp_btrail.SetEnableUpdate(true);
    }


    /// <summary>
    /// 除去
    /// </summary>
    public void Remove()
    {
        // Deactivating first hides the effect immediately. With an id, what happens to the object
        // next is left to EffectManager.Remove.
        gameObject.SetActive(false);

        if (this.is_set_id == false)
        {
            //IDをセットされていない場合は、Manager管理対象ではないため、ここで直接破棄する
            GameObject.Destroy(this.gameObject);
        }
        else
        {
			manager.Remove(this.id);
        }
    }


    /// <summary>
    /// デバッグ用：レンダリングを有効にする
    /// </summary>
    [ContextMenu("Enable rendering")]
    public void EnableRendering()
    {
        // ContextMenu adds this to the component's Inspector menu for manual testing.
        this.switch_rendering_state(true);
    }

    /// <summary>
    /// デバッグ用：レンダリングを無効にする
    /// </summary>
    [ContextMenu("Disable rendering")]
    public void DisableRendering()
    {
        this.switch_rendering_state(false);
    }

    /// <summary>
    /// レンダリングの有効/無効を切り替える
    /// </summary>
    /// <param name="_state">If set to <c>true</c> state.</param>
    void switch_rendering_state(bool _state)
    {
        // Returning early when nothing changes keeps the per-frame call from update_renderer from
        // walking the hierarchy every frame.
        if (this.isRenderer == _state)
        {
            return;
        }

        this.isRenderer = _state;

        // メッシュレンダラと描画設定と、エフェクトパーツ類のスクリプトの有効化状態を統一する
        Renderer[] renderers = this.transform.GetComponentsInChildren<Renderer>();
        // Only active child renderers are found, so renderers that are inactive now keep their
        // current enabled state.
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = _state;
        }

        switch (type)
        {
            case EFFECT_TYPE.Xffect:
                if (this.comp_xft != null)
                {
                    for (int i = 0; i < comp_xft.EffectLayerList.Count; i++)
                    {
                        var xffect_layer = comp_xft.EffectLayerList[i];
                        // The Xffect layer scripts and the main component are toggled with the
                        // renderers so they match the visible state.
                        xffect_layer.enabled = this.isRenderer;
                    }

                    this.comp_xft.enabled = this.isRenderer;
                }
                break;

            case EFFECT_TYPE.BetterTrail:
                // This uses the same switch as TrailPause and TrailReduce, so showing a hidden
                // trail also resumes a paused one.
                this.comp_btrail.SetEnableUpdate(isRenderer);
                break;

            case EFFECT_TYPE.ShurikenAnim:
                break;
        }
    }
    /// <summary>
    /// 自キャラ、他キャラを判定して、描画するかどうか.
    /// </summary>
    /// <returns><c>true</c> if this instance is other player and renderer; otherwise, <c>false</c>.</returns>
    private bool is_renderer()
    {
        // For Player-owned effects there are two checks. First, when the restriction manager
        // exists and hides other players' effects, an effect whose toPlayerId differs from the
        // local player's PlayerId is hidden. Second, the owning controller's isVisibleRenderer
        // decides. Any other object type, or a player with no controller found, is visible.
        if (fieldObjectId.objectType == Geo.Common.FieldObjectType.Player)
        {
            if( SingletonDeletableMonoBehaviour<VisibleResrictionManager>.IsEntityInstance
                && (SingletonDeletableMonoBehaviour<VisibleResrictionManager>.Instance.IsHideEffectOtherPlayer()) )
            {
                //他キャラ非表示の設定
                PlayerController player =  SingletonMonoBehaviour<GameManager>.Instance.playerController;
                if(null != player)
                {
                    if(player.PlayerId != fieldObjectId.toPlayerId)
                    {
                        return false;
                    }
                }
            }

        }

        if (fieldObjectId.objectType == Geo.Common.FieldObjectType.Player)
        {
            PlayerController controller = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(fieldObjectId);
            if (null != controller) 
            {
				return controller.isVisibleRenderer;
            }
        }
        return true;
    }

    /// <summary>
    /// レンダリングの有効/無効を切り替える
    /// </summary>
    void update_renderer()
    {
        // Called from Init and every Update, so visibility follows the owner from creation on.
        switch_rendering_state(is_renderer());
    }
}
