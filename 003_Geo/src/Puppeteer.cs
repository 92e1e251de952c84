/*
 * Drives one character's animation playback and keeps its effect timeline, collision timeline and
 * push-back flags in step with whichever animation id is playing. SetControllers must run first:
 * it attaches the AnimationController and builds the other helpers, and the playback calls check
 * IsPlayable, which only tests that controller. Each play call resets the move receiver, starts
 * the clip, then selects the timelines registered under the same id through SetActionTimeline.
 * Update falls back to the default animation and advances effects and hit stop, while FixedUpdate
 * advances collisions. LoadAnimationResources fetches clips asynchronously and registers each id
 * with the controller once its character clip and any move clip have both arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo;
using Geo.Common;

public class Puppeteer : MonoBehaviour, IPlayerOperationUnit, IPuppeteer
{
    private const float DEFAULT_PLAY_SPEED = 1.0f; // 再生速度基本値
    private const float DEFAULT_FADE_TIME = 0.2f; // アニメーションフェード基本値
    private const int INVALID_ANIMATION_ID = -1; // 無効なアニメーションID

    public bool EnableAutoPlayDefault;
    /// <summary>
    /// Stays at -1 until SetDefaultAnimationID is called, and both default-play methods return
    /// early while it holds that value. In that state Update finds nothing playing each frame and
    /// starts nothing.
    /// </summary>
    private int default_animation_id = INVALID_ANIMATION_ID;

    private AnimationController animation_controller;
    private AnimationMoveReceiver animation_move_receiver;
    // エフェクトタイムライン
    private EffectTimeLineController effect_timeline;
    // 当たり判定タイムライン
    private CollisionTimeLineController collision_timeline;
    // ノックバック状態格納
    private PushBackStateHolder push_back_state_holder;
    // エフェクトタイムラインコールバック
    private CallbackEmitProjectile callback_emit_projectile;
    // ヒットストップ
    private HitStopController hit_stop_controller;
    /// <summary>
    /// Set by StartHitStop and cleared by Update once the hit stop controller reports its end. This
    /// lets RedumeEffect run once per hit stop rather than on every frame after it.
    /// </summary>
    private bool is_play_hit_stop;

    private int request_count;
    // 動作リソース取得リクエストリスト<取得アニメーションID,リクエスト情報>
    private Dictionary<int, RequestedAnimationClipsHolder> dict_request_motions = new Dictionary<int, RequestedAnimationClipsHolder>();
    // 取得希望の移動モーション名<取得アニメーションID,移動モーション名>
    private Dictionary<int, string> dict_requested_move_names = new Dictionary<int, string>();
    // リクエストで取得したリソースリスト
    private List<ResourceHolder> loaded_resource_list = new List<ResourceHolder>();

    public OperationUnitType OperationUnitType { get { return OperationUnitType.Puppeteer; } }
    public bool IsPublic { get { return true; } }
    public void SetReferences()
    {
    }
    // 再生出来る状態であるか判定するプロパティ
    public bool IsPlayable { get { return animation_controller != null; } }
    // 操作体が何らかの動作を再生しているかを判定するプロパティ
    public bool IsPlayingAnyAnimation { get { return (animation_controller != null) ? animation_controller.IsPlayingAnyAnimation : false; } }
    // 動作移動コントロールフラグ
    public bool IsPlayingMove { get { return (animation_controller != null) ? animation_controller.IsPlayingMove() : false; } }
    // アニメーションが完全再生終了したかを判定するプロパティ
    public bool IsFinishAnimation
    {
        get
        {
            if (animation_controller == null)
            {
                return false;
            }

            // A looping animation never counts as finished, however long it has run.
            if (animation_controller.IsPlayingLoop == true)
            {
                return false;
            }

            // Uses the same passed time that Update compares against the length.
            return (animation_controller.GetPassdTime(true) > animation_controller.CurrentLength);
        }
    }
    // 現在再生中のアニメーションの再生速度を取得するプロパティ
    public float PlaySpeed { get { return (animation_controller != null)? animation_controller.CurrentPlaySpeed: 0; } }
    /// <summary>
    /// Zero before SetControllers has created the move receiver.
    /// </summary>
    public Vector3 DeltaMove { get { return animation_move_receiver != null ? animation_move_receiver.GetDeltaMove() : Vector3.zero; } }
    public bool IsDisablePushBack
    {
        get
        {
            if (animation_controller == null)
            {
                return false;
            }

            if (push_back_state_holder == null)
            {
                return false;
            }
            // Reads the flag that SetActionTimeline registered for the currently playing id; ids
            // never registered read as false.
            return push_back_state_holder.GetState(this.animation_controller.CurrentPlayingId);
        }
    }














    // Update is called once per frame
    void Update()
    {
        // Nothing runs until SetControllers has attached the animation controller. The other
        // helpers are created in that same call, so this check also stands in for them.
        if (!IsPlayable)
        {
            return;
        }

        // 動作プレイヤーが無再生で動作が未設定の場合はデフォルト動作を設定
        if (!animation_controller.IsPlayingAnyAnimation)
        {
            // Returns right after, so the effect and hit-stop updates skip this frame. If no
            // default id is set, nothing starts and this branch runs again next frame.
            PlayDefaultAnimation();
            return;
        }
        // 再生中の動作の経過時間を取得
        float passed_time = animation_controller.GetPassdTime(true);
        // デフォルト動作を自動的に繋げない場合
        if (!EnableAutoPlayDefault)
        {
            // 再生中の動作が終了していたらデフォルト動作を設定
            if (!animation_controller.IsPlayingLoop && passed_time > animation_controller.CurrentLength)
            {
                // Example: a one-shot clip of length 1.0 read at passed time 1.02 crosses over to
                // the default id at speed 1.0 with a 0.2 fade.
                PlayDefaultAnimationCrossFade();
            }
        }

        // エフェクトタイムライン更新
        effect_timeline.Update(passed_time);

        // ヒットストップ更新
        hit_stop_controller.Update();

        // ヒットストップ解除判定
        if (is_play_hit_stop == true)
        {
            // ヒットストップ終了
            if (hit_stop_controller.isEndHitStop == true)
            {
                // エフェクトを再開
                effect_timeline.RedumeEffect();
                // Hit stop itself keeps updating every frame whatever this flag says; the flag
                // only gates the single resume call.
                is_play_hit_stop = false;
            }
        }
    }

    /// <summary>
    /// The collision timeline advances on the physics step, using the same passed time that the
    /// frame update reads. Hit checks therefore follow the physics rate rather than the rendering
    /// rate.
    /// </summary>
    private void FixedUpdate()
    {
        if (!IsPlayable)
        {
            return;
        }

        // 再生中の動作の経過時間を取得
        float passed_time = animation_controller.GetPassdTime(true);

        // 当たり判定タイムライン更新
        collision_timeline.Update(passed_time);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void init()
    {
        //再生を停止
        animation_controller.StopAnimation();
        // タイムラインを初期化
        effect_timeline.DeselectTimeLine();
        // Deselecting both timelines halts effects and collision checks for the stopped clip. The
        // registered timeline data stays in place, unlike with RemoveAllTimeLine.
        collision_timeline.DeselectTimeLine();
    }
    // 各アニメーション管理コンポーネントを演算するコンポーネントとして登録
    public void SetControllers(GameObject _target_root, FieldObjectId _object_id)
    {
        // アニメーションコントロールコンポーネントを登録
        animation_controller = _target_root.gameObject.GetComponentWithAdd<AnimationController>();
        // 移動情報データ送信担当コンポーネントを生成
        animation_move_receiver = new AnimationMoveReceiver(this, _target_root.transform);
        // エフェクトタイムラインコントローラ生成
        effect_timeline = new EffectTimeLineController(_target_root, _object_id);
        // 当たり判定タイムラインコントローラ生成
        collision_timeline = new CollisionTimeLineController();
        // ノックバック状態格納クラス生成
        push_back_state_holder = new PushBackStateHolder();
        // コールバック設定
        effect_timeline.SetCallbackEmitProjectile(new CallbackEmitProjectile(on_emit_projectile));
        // ヒットストップコントローラクラス生成
        hit_stop_controller = new HitStopController(this);
    }

    //アニメーション再生
    public bool PlayAnimation(int _id, float _speed = 1.0f)
    {
        // Move info is reset before the controller call, so it is cleared even when the id turns
        // out not to be registered.
        if (!IsPlayable)
        {
            return false;
        }

        // 移動情報をリセット
        reset_move_info();

        // 登録されているアニメーションからIDが一致する物を再生
        bool ret = animation_controller.PlayAnimation(_id, _speed);
        if (ret == false)
        {
            // On failure the timelines keep whatever id they had selected before.
            return false;
        }
        // 紐付いているタイムラインを設定
        effect_timeline.SelectTimeLine(_id);
        // Timelines are looked up by the same id as the animation. SetActionTimeline must have
        // registered that id for any effects or collisions to fire.
        collision_timeline.SelectTimeLine(_id);
        return true;
    }
    // ループアニメーションの再生
    public bool PlayLoopAnimation(int _id, float _speed)
    {
        if (!IsPlayable)
        {
            return false;
        }

        // 移動情報をリセット
        reset_move_info();

        // 登録されているアニメーションからIDが一致する物を再生
        bool ret = animation_controller.PlayLoopAnimation(_id, _speed);
        if (ret == false)
        {
            return false;
        }
        // 紐付いているタイムラインを設定
        effect_timeline.SelectTimeLine(_id);
        collision_timeline.SelectTimeLine(_id);
        return true;
    }
    // アニメーション再生(フェード付き)
    public void PlayAnimationCrossFade(int _id, float _speed, float _fade_time)
    {
        // Unlike the other play methods, this one reports no result. It also switches the
        // timelines to the new id whether or not the controller found it.
        if(!IsPlayable)
        {
            return;
        }

        // 移動情報をリセット
        reset_move_info();

        // 登録されているアニメーションからIDが一致する物を再生
        animation_controller.PlayAnimationCrossFade(_id, _speed, _fade_time);
        // 紐付いているタイムラインを設定
        effect_timeline.SelectTimeLine(_id);
        collision_timeline.SelectTimeLine(_id);
    }
    //アニメーション停止
    public void StopAnimation()
    {
        if(!IsPlayable)
        {
            return;
        }
        // Reuses init, which stops playback and deselects both timelines. If the controller then
        // reports nothing playing, the next Update starts the default animation again.
        init();
    }
    //デフォルトアニメーション再生
    public void PlayDefaultAnimation()
    {
        // Used by Update when nothing is playing; it starts without a fade at speed 1.0.
        if (default_animation_id == INVALID_ANIMATION_ID)
        {
            return;
        }
        // デフォルト動作のIDで再生
        PlayAnimation(default_animation_id, DEFAULT_PLAY_SPEED);
    }
    //デフォルトアニメーション再生(フェード付き)
    public void PlayDefaultAnimationCrossFade()
    {
        if (default_animation_id == INVALID_ANIMATION_ID)
        {
            return;
        }
        // デフォルト動作のIDでフェード付きで再生
        PlayAnimationCrossFade(default_animation_id, DEFAULT_PLAY_SPEED, DEFAULT_FADE_TIME);
    }
    // デフォルトの動作を設定
    public void SetDefaultAnimationID(int _id)
    {
        // No check is made that the id is registered with the animation controller. Passing -1
        // turns default playback back off.
        default_animation_id = _id;
    }
    // 現在再生中のアニメーションの再生時間（再生速度を考慮）を取得
    public float GetPassedTime()
    {
        if (!IsPlayable)
        {
            // Returns -1 to signal that no controller is attached, a value distinct from any real
            // elapsed time.
            return -1.0f;
        }
        // 再生経過時間を取得
        return animation_controller.GetPassdTime(false);
    }
    // アニメーションの再生時間を取得
    public float GetAnimationLength(int _id)
    {
        // Like GetPassedTime, returns -1 when no controller is attached; the string overload below
        // does the same.
        if (!IsPlayable)
        {
            return -1.0f;
        }
        // 再生時間を取得
        return animation_controller.GetAnimationLength(_id);
    }
    // アニメーションの再生時間を取得
    public float GetAnimationLength(string _name)
    {
        if (!IsPlayable)
        {
            return -1.0f;
        }
        // 再生時間を取得
        return animation_controller.GetAnimationLength(_name);
    }
    private void reset_move_info()
    {
        if (animation_move_receiver == null)
        {
            return;
        }

        animation_move_receiver.ResetMoveInfo();
    }

    // 指定されたアニメーションが再生中であるかを判定
    public bool IsPlaying(int _id)
    {
        if (!IsPlayable)
        {
            return false;
        }

        return animation_controller.IsPlaying(_id);
    }

    /// <summary>
    /// Skips the controller call when the requested speed already matches the current one.
    /// </summary>
    public void ChangePlaySpeed(float _speed)
    {
        if(!IsPlayable)
        {
            return;
        }

        // 再生速度が現在のものと異なる場合
        if (PlaySpeed != _speed)
        {
            // 再生速度を変更
            animation_controller.ChangePlaySpeed(_speed);
        }
    }

    /// <summary>
    /// Calls made before SetControllers are dropped, since the collision timeline does not exist
    /// yet.
    /// </summary>
    public void SetHitCallback(CollisionTimeLineController.OnCallbackMeleeHit _callback)
    {
        if(collision_timeline == null)
        {
            return;
        }

        collision_timeline.SetHitCallback(_callback);
    }

    public void SetCollisionEvent(System.Action<CollisionTimelineEventAttribute, bool> _collision_event)
    {
        if(collision_timeline == null)
        {
            return;
        }
        collision_timeline.SetCollisionEventCallback(_collision_event);
    }

    // アニメーションに紐付いたプロジェクタイル発射情報をまとめて登録
    public void SetEmitProjectileCallback(CallbackEmitProjectile _callback)
    {
        // The effect timeline was given on_emit_projectile in SetControllers, not this callback.
        // Replacing this field therefore redirects projectile emission without touching the
        // timeline.
        callback_emit_projectile = _callback;
    }

    // アニメーションのタイムラインを登録
    public void SetActionTimeline(int _animation_id, EffectParameter[] _effect_params, CollisionTimeLineMaster[] _a_collision_data, Transform _own_root, Dictionary<string, Transform> _dict_bones, int _trail_gradation_id, bool _disble_push_back, FieldObjectId _object_id, CallbackPlayVoice _cb_play_voice)
    {
        // エフェクトタイムラインに登録
        effect_timeline.SetActionTimeline(_animation_id, _effect_params, _own_root, _dict_bones, _trail_gradation_id, _object_id, _cb_play_voice);

        // 当たり判定タイムラインに登録
        collision_timeline.SetCollisionTimeline(_animation_id, _a_collision_data, _dict_bones);

        // ノックバック状態を格納
        push_back_state_holder.SetState(_animation_id, _disble_push_back);
    }

    // アニメーションのタイムラインを登録
    public void SetActionTimeline(int _animation_id, EffectParameter[] _effect_params, CollisionTimeLineMaster[] _a_collision_data, Transform _own_root, Dictionary<string, Transform> _dict_bones, int _trail_gradation_id, bool _disble_push_back, FieldObjectId _object_id, float _model_scaling)
    {
        // エフェクトタイムラインに登録
        effect_timeline.SetActionTimeline(_animation_id, _effect_params, _own_root, _dict_bones, _trail_gradation_id, _object_id, null, _model_scaling);

        // 当たり判定タイムラインに登録
        collision_timeline.SetCollisionTimeline(_animation_id, _a_collision_data, _dict_bones);

        // ノックバック状態を格納
        push_back_state_holder.SetState(_animation_id, _disble_push_back);
    }

    // 登録済みのタイムラインをすべて解除
    public void RemoveAllTimeLine()
    {
        // Clears the registered timeline data itself; StopTimeLine only deselects it.
        effect_timeline.ClearAllTimeLineData();
        collision_timeline.ClearAllTimeLineData();
    }

    // タイムラインの停止
    public void StopTimeLine()
    {
        effect_timeline.DeselectTimeLine();
        collision_timeline.DeselectTimeLine();
    }

    // 記憶している再生済みのエフェクトをリセットする
    public void RemoveMemorizedEffect()
    {
        effect_timeline.ResetMemorizedEffects();
    }

    public EffectTimeLineResource GetEffectTimeLineResource()
    {
        return effect_timeline.effectTimeLineResource;
    }
    



    public void SetAnimationID(int _id, AnimationNamesPair _animation_name)
    {
        bool ret  = animation_controller.AddID(_id, _animation_name);
        if(ret == false)
        {
        }
    }

    // プロジェクタイル発射
    private void on_emit_projectile(int _projectile_id, Vector3 _position, Quaternion _rotation)
    {
        // If the effect timeline emits before any projectile callback is set, the emission is
        // dropped here.
        if (callback_emit_projectile != null)
        {
            callback_emit_projectile(_projectile_id, _position, _rotation);
        }
    }








    // ヒットストップ開始
    public void StartHitStop(HitStopLevel _level)
    {
        // Needs SetControllers to have run. Besides starting the hit stop, it pauses effects and
        // sets the flag that Update uses to resume them.
        if (hit_stop_controller == null)
        {
            return;
        }

        // ヒットストップ開始
        hit_stop_controller.StartHitStop(_level);

        // エフェクトを中断
        effect_timeline.PauseEffect();

        // ヒットストップフラグ
        is_play_hit_stop = true;
    }








    public Vector3 GetMovePosition()
    {
        if (animation_move_receiver == null)
        {
            return Vector3.zero;
        }

        // Returns the zero vector before SetControllers has created the receiver.
        return animation_move_receiver.GetMovePosition();
    }








    // 動作リソースの読み込みが完了しているか判定するプロパティ
    public bool finishLoadingResoueces { get { return (dict_request_motions.Count == 0); } }

    // リソーススタック開放
    public void Release()
    {
        // Holds only the holders the load callbacks kept, namely those whose clip name matched the
        // pending request.
        foreach (var resource in loaded_resource_list)
        {
            resource.Dispose();
        }
        loaded_resource_list.Clear();

    }

    // アニメーションリソースロード
    public void LoadAnimationResources(int[] _array_ids, AnimationNamesPair[] _array_requested_names, string _resource_path)
    {
        // 取得対象のインデックスリストが取得希望名リストと不一致の場合は中断
        if (_array_ids.Length != _array_requested_names.Length)
        {
            // Ids and names pair by index, so arrays of different lengths load nothing at all.
            return;
        }

        // Example with path "Anim/": id 10 with Chara "run" and no Move loads "Anim/Chara/run" and
        // completes on that clip alone. Id 11 with Chara "atk" and Move "atk_m" also loads
        // "Anim/Move/atk_m", and completes only when both callbacks have delivered, in either
        // order.
        for (int i = 0; i < _array_ids.Length; ++i)
        {
            // 取得対象のインデックスを取得
            int register_id = _array_ids[i];

            // モーションの取得希望名を取得(キャラ用)
            AnimationNamesPair requested_animation_name = _array_requested_names[i];

            // 名前が未設定の場合は中断
            if (string.IsNullOrEmpty(requested_animation_name.Chara))
            {
                // An entry with no character clip name is skipped entirely, even if it names a
                // move clip.
                continue;
            }

            // 取得対象のIDで登録済みのリクエスト情報がある場合は
            RequestedAnimationClipsHolder holder = null;
            // If the id is still pending under another name, the old request is dropped and
            // replaced. When the old load's callback arrives, it is checked against the new name
            // and its clip is ignored.
            if (dict_request_motions.TryGetValue(register_id, out holder))
            {
                // 取得済みのモーション名と取得希望名が同じ場合は終了
                if (holder.RequestedCharaName == requested_animation_name.Chara)
                {
                    // A pending request for the same clip is left to finish rather than loaded
                    // twice.
                    continue;
                }
                else
                {
                    // リクエスト情報を登録済みリストから削除
                    dict_request_motions.Remove(register_id);
                }
            }

            // ロード先のパスを作成
            string path = _resource_path + "Chara/" + requested_animation_name.Chara;
            // モーション読み込み開始(キャラ用)
            Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<AnimationClip>(path, register_id, callback_load_chara);

            // 移動モーションの名前を取得
            dict_requested_move_names[register_id] = requested_animation_name.Move;
            // exists_move fixes whether the request needs a move clip to complete. The move-name
            // map is written even when the name is empty, so callback_load_move always compares
            // against the latest request.
            bool exists_move = false;
            // 名前が未設定の場合は中断
            if (string.IsNullOrEmpty(requested_animation_name.Move))
            {
                // 未設定
                exists_move = false;
            }
            else
            {
                // 設定あり
                exists_move = true;

                // ロード先のパスを作成
                string path_move = _resource_path + "Move/" + requested_animation_name.Move;
                // モーション読み込み開始(移動用)
                Singleton<ResourceManager>.Instance.LoadResourceFromAssetBundleResourcesAsync<AnimationClip>(path_move, register_id, callback_load_move);
            }

            var request_info = new RequestedAnimationClipsHolder(register_id, exists_move, requested_animation_name.Chara);
            // Add cannot collide here: any pending entry for this id was either kept, which
            // skipped to the next entry, or removed above.
            dict_request_motions.Add(register_id, request_info);
            ++request_count;
        }

    }
    // キャラアニメーション読み込み終了通知
    private void callback_load_chara(ResourceHolder _load_object, int _kickback_id)
    {
        // The kickback id is the register id passed to the load call. Requests that have already
        // completed or been dropped are gone, so late callbacks for them stop here.
        bool is_found = dict_request_motions.ContainsKey(_kickback_id);
        if (!is_found)
        {
            return;
        }

        if(_load_object == null)
        {
            // A failed load drops the request, so finishLoadingResoueces can become true without
            // the clip ever being registered.
            dict_request_motions.Remove(_kickback_id);
            return;
        }

        // 受け取ったリソースの型を判定
        AnimationClip clip = _load_object.GetResource<AnimationClip>();
        if (null == clip)
        {
            dict_request_motions.Remove(_kickback_id);
            return;
        }

        // 読み込んだアニメーションクリップの名前が、取得希望アニメーション名と異なる場合は終了
        if (clip.name != dict_request_motions[_kickback_id].RequestedCharaName)
        {
            // A load from a replaced request ends here, and the entry stays pending for the load
            // started under the current name.
            return;
        }

        // 取得したリソースリストに追加
        loaded_resource_list.Add(_load_object);

        // 読み込んだクリップをリクエスト情報に登録
        var conclusion = dict_request_motions[_kickback_id];
        conclusion.RegisterChara(clip);
        // 必要な動作クリップが取得出来た場合は登録処理を行う
        if (conclusion.IsCompleted)
        {
            // Completion is checked after each callback, so whichever clip arrives last registers
            // both with the controller.
            animation_controller.AddAnimationClip(conclusion.ID, conclusion.CharaClip, conclusion.MoveClip);
            // リクエスト情報を削除
            dict_request_motions.Remove(_kickback_id);
        }
    }
    // 移動アニメーション読み込み終了通知
    private void callback_load_move(ResourceHolder _load_object, int _kickback_id)
    {
        // Mirrors callback_load_chara, but compares the loaded clip against the move name stored
        // for the id and fills the move slot.
        bool is_found = dict_request_motions.ContainsKey(_kickback_id);
        if (!is_found)
        {
            return;
        }

        if (_load_object == null)
        {
            dict_request_motions.Remove(_kickback_id);
            return;
        }

        // Like the chara path, a move clip whose name differs from the requested one is ignored.
        AnimationClip clip = _load_object.GetResource<AnimationClip>();
        if (null == clip)
        {
            dict_request_motions.Remove(_kickback_id);
            return;
        }

        // 読み込んだ移動クリップの名前が、取得希望移動モーション名と異なる場合は終了
        if (clip.name != dict_requested_move_names[_kickback_id])
        {
            return;
        }

        // 取得したリソースリストに追加
        loaded_resource_list.Add(_load_object);

        // 読み込んだクリップをリクエスト情報に登録
        var conclusion = dict_request_motions[_kickback_id];
        conclusion.RegisterMove(clip);
        // 必要な動作クリップが取得出来た場合は登録処理を行う
        if (conclusion.IsCompleted)
        {
            // If the move clip arrives first, IsCompleted stays false until callback_load_chara
            // registers the character clip.
            animation_controller.AddAnimationClip(conclusion.ID, conclusion.CharaClip, conclusion.MoveClip);
            // リクエスト情報を削除
            dict_request_motions.Remove(_kickback_id);
        }
    }







    /// <summary>
    /// This and the two methods below delegate to the resource object owned by the effect timeline,
    /// so SetControllers must have run first.
    /// </summary>
    public void LoadEffectTimelineResource(FieldObjectId _field_object_id)
    {
        effect_timeline.effectTimeLineResource.LoadResource(_field_object_id);
    }

    public void LoadEffectTilelineResourceVoice(FieldObjectId _field_object_id)
    {
        effect_timeline.effectTimeLineResource.LoadVoiceResources(_field_object_id);
    }

    public void DisposeEffectTimelineResource(int _player_id)
    {
        effect_timeline.effectTimeLineResource.DisposeResource(_player_id);
    }

    /// <summary>
    /// Tracks one id's pending clip loads. ExistsMove is fixed at creation and decides whether a
    /// move clip is required for IsCompleted.
    /// </summary>
    public class RequestedAnimationClipsHolder
    {
        public readonly bool ExistsMove;

        public RequestedAnimationClipsHolder(int _registration_id, bool _exists_move, string _chara_name)
        {
            ID = _registration_id;
            ExistsMove = _exists_move;
            RequestedCharaName = _chara_name;
        }

        public int ID { get; private set; }
        public AnimationClip CharaClip { get; private set; }
        public AnimationClip MoveClip { get; private set; }
        public string RequestedCharaName { get; private set; }

        public bool IsCompleted
        {
            get
            {
                // Example: a request made with a move name reads incomplete after only
                // RegisterChara has run, and complete once RegisterMove has also run.
                if (ExistsMove)
                {
                    return (CharaClip != null && MoveClip != null);
                }
                else
                {
                    return (CharaClip != null);
                }
            }
        }

        public void RegisterChara(AnimationClip _chara_clip)
        {
            CharaClip = _chara_clip;
        }
        public void RegisterMove(AnimationClip _move_clip)
        {
            MoveClip = _move_clip;
        }
    }
}


/// <summary>
/// Maps animation ids to the disable-push-back flag given in SetActionTimeline; unknown ids read as
/// false.
/// </summary>
public class PushBackStateHolder
{
    private Dictionary<int, bool> dict_disable_push_back;

    public PushBackStateHolder()
    {
        dict_disable_push_back = new Dictionary<int, bool>();
    }

    // アニメーションIDによる↑の値の登録
    public void SetState(int _animation_id, bool _state)
    {
        // Registering the same id again overwrites the earlier flag, so the last SetActionTimeline
        // call for an id wins.
        bool is_exist = dict_disable_push_back.ContainsKey(_animation_id);
        if (is_exist)
        {
            dict_disable_push_back[_animation_id] = _state;
        }
        else
        {
            dict_disable_push_back.Add(_animation_id, _state);
        }
    }

    // アニメーションIDによる値の取得
    public bool GetState(int _animation_id)
    {
        // データが無ければ
        bool is_exist = dict_disable_push_back.ContainsKey(_animation_id);
        if (is_exist == true)
        {
            return dict_disable_push_back[_animation_id];
        }
        return false;
    }
}
