/*
 * Keeps one EffectTimeLine per animation id and polls only the selected one from Update. When each
 * timeline is built, it receives this controller's private methods as callbacks. Events it fires
 * therefore come back here to memorize or remove effects, play SE with floor replacement, shake
 * the camera, or forward projectiles. Two pieces of state are shared across all timelines: a list
 * of looping effect serials, used by pause, resume and reset, and a key-to-serial map for effects
 * that a later event removes. Resources needed by every timeline are merged into one set.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;

public class EffectTimeLineController
{
    /// <summary>
    /// エフェクト設定データマップ KEY:lmtion.xlsのID
    /// </summary>
    Dictionary<int, EffectTimeLine> dict_action_timelines;
    /// <summary>
    /// 現在選択中のタイムラインデータ
    /// </summary>
    EffectTimeLine selected_timeline;

    /// <summary>
    /// 呼び出し元のGame Object(音声音源の場所を取得するために保持)
    /// </summary>
    GameObject parent_game_object = null;

    /// <summary>
    /// フィールドオブジェクトID
    /// </summary>
    FieldObjectId object_id;

    /// <summary>
    /// 登録された飛翔体発射コールバック
    /// </summary>
    CallbackEmitProjectile registerd_projectile_callback;

    /// <summary>
    /// 床上を走るときの足音制御クラス
    /// </summary>
    AreaFootSeReceiver area_foot_receiver = null;

    /// <summary>
    /// 利用するリソースを保持する。
    /// </summary>
    EffectTimeLineResource effect_time_line_resource = new EffectTimeLineResource();
    /// <summary>
    /// 登録されている利用リソースへのアクセッサ
    /// </summary>
    public EffectTimeLineResource effectTimeLineResource { get { return effect_time_line_resource; } }

    /// <summary>
    /// Serial numbers of looping effects only, whether or not they were memorized.
    /// </summary>
    List<int> generated_effect_list = new List<int>();
    /// <summary>
    /// Memo key to serial number. The first serial stored for a key wins until that key is removed.
    /// </summary>
    Dictionary<int, int> dict_memorized_effect = new Dictionary<int, int>();

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EffectTimeLineController(GameObject _parent_game_object, FieldObjectId _object_id)
    {
        // init_param runs before object_id is set; it touches only the parent object and the
        // timeline map.
        init_param(_parent_game_object);
        object_id = _object_id;
    }

    /// <summary>
    /// パラメータ初期化
    /// </summary>
    private void init_param(GameObject _parent)
    {
        parent_game_object = _parent;
        dict_action_timelines = new Dictionary<int, EffectTimeLine>();
    }


    /// <summary>
    /// アクションとタイムラインの登録
    /// </summary>
    /// <param name="_animation_id"></param>
    /// <param name="_effect_params"></param>
    /// <param name="_dict_bones"></param>
    /// <param name="_trail_gradation_id"></param>
    public void SetActionTimeline(int _animation_id, EffectParameter[] _effect_params, Transform _own_root, Dictionary<string, Transform> _dict_bones, int _trail_gradation_id, FieldObjectId _object_id, CallbackPlayVoice _cb_play_voice, float _model_scaling = 1.0f)
    {
        // Overwrites the id shared by every timeline's callbacks, such as the visibility check and
        // camera shake, not just the new one.
        this.object_id = _object_id;

        // The new timeline's resources are merged in. A replaced timeline's resources stay in the
        // merged set.
        var timeline = generate_effect_timeline(_effect_params, _own_root, _dict_bones, _trail_gradation_id, _cb_play_voice, _model_scaling);

        // Registering an id again replaces the old timeline.
        if( dict_action_timelines.ContainsKey(_animation_id) ){
            dict_action_timelines[_animation_id] = timeline;
        }else{
            dict_action_timelines.Add( _animation_id, timeline);
        }
    }


    /// <summary>
    /// タイムラインの選択
    /// </summary>
    /// <param name="_animation_id"></param>
    public void SelectTimeLine(int _animation_id)
    {
        // An unknown id clears the selection, so Update does nothing until a known id is selected.
        if(!dict_action_timelines.ContainsKey(_animation_id)){
            selected_timeline = null;
        }else{
            selected_timeline = dict_action_timelines[_animation_id];
        }
    }

    /// <summary>
    /// タイムラインの選択を解除
    /// </summary>
    public void DeselectTimeLine()
    {
        selected_timeline = null;
    }


    /// <summary>
    /// タイムラインの削除
    /// </summary>
    /// <param name="_animation_id"></param>
    public void RemoveTimeLine(int _animation_id)
    {
        if (!dict_action_timelines.ContainsKey(_animation_id))
        {
            return;
        }
        // A removed timeline is not deselected here; if it was selected, Update keeps polling it.
        dict_action_timelines.Remove(_animation_id);
    }

    /// <summary>
    /// データクリア
    /// </summary>
    public void ClearAllTimeLineData()
    {
        DeselectTimeLine();

        // Only timelines are dropped. Tracked looping effects, memorized keys and the merged
        // resource set are kept.
        dict_action_timelines.Clear();
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="_passed_time"></param>
    public void Update(float _passed_time)
    {
        // 選択されていなければ何もしない
        if (selected_timeline == null)
        {
            // Update passes its argument straight through as the animation time, so it must be the
            // playback time, not a frame delta.
            return;
        }

        // 選択しているタイムラインのポーリング
        selected_timeline.PollingKickStart(_passed_time);
    }

    /// <summary>
    /// エフェクト記憶コールバック
    /// </summary>
    /// <param name="_key"></param>
    /// <param name="_serial_no"></param>
    /// <param name="_is_loop"></param>
    void memorize_effect(int _key, int _serial_no, bool _is_loop)
    {
        // Looping effects are tracked even when the key is -1, so ResetMemorizedEffects can remove
        // them.
        if(_is_loop){
            generated_effect_list.Add(_serial_no);
        }

        // key -1の場合記憶しない。
        if (_key < 0)
        {
            // Negative keys mean "do not memorize".
            return;
        }

        // IDの記憶
        if (dict_memorized_effect.ContainsKey(_key))
        {
            // すでにkeyがあるので追加しない。
            return;
        }
        // Example: key 3 stored with serial 40, then another MEMO with key 3 and serial 41. The
        // map keeps 40, and 41 plays but cannot be removed by key.
        dict_memorized_effect.Add(_key, _serial_no);
    }

    /// <summary>
    /// 記憶したエフェクトを消す
    /// </summary>
    /// <param name="_key"></param>
    void remove_memorized_effect(int _key)
    {
        if (!dict_memorized_effect.ContainsKey(_key))
        {
            return;
        }

        // The effect is removed from EffectManager and also dropped from the looping list, so
        // pause or resume never touches it again.
        var serial_no = dict_memorized_effect[_key];

        EffectManager.Instance.Remove(serial_no);
        dict_memorized_effect.Remove(_key);

        int idx = generated_effect_list.IndexOf(serial_no);
        if(idx >= 0){
            // Only the first matching serial is removed from the list.
            generated_effect_list.RemoveAt(idx);
        }
    }

    /// <summary>
    /// エフェクトを止める
    /// </summary>
    public void PauseEffect()
    {
        // Pause and resume only reach looping effects; one-shot effects are never tracked.
        for(int ii = 0; ii < generated_effect_list.Count; ii++)
        {
            var _serial_no = generated_effect_list[ii];
            EffectManager.Instance.TrailPause(_serial_no);
        }
    }

    /// <summary>
    /// エフェクトの再生 (停止している物のみ)
    /// </summary>
    public void RedumeEffect()
    {
        for (int ii = 0; ii < generated_effect_list.Count; ii++)
        {
            var _serial_no = generated_effect_list[ii];
            EffectManager.Instance.TrailRedume(_serial_no);
        }
    }

    /// <summary>
    /// 記憶しているエフェクトを全てクリアする
    /// </summary>
    public void ResetMemorizedEffects()
    {
        // Only looping effects are removed here. Non-looping memorized effects are just forgotten
        // from the map.
        for (int ii = 0; ii < generated_effect_list.Count; ii++)
        {
            EffectManager.Instance.Remove(generated_effect_list[ii]);
        }
        generated_effect_list.Clear();

        dict_memorized_effect.Clear();
    }

    /// <summary>
    /// アクションに対するエフェクトタイムラインの生成
    /// </summary>
    private EffectTimeLine generate_effect_timeline(EffectParameter[] _effect_params, Transform _own_root, Dictionary<string, Transform> _dict_bones, int _trail_gradation_id, CallbackPlayVoice _cb_play_voice, float _model_scale)
    {
        // The timeline receives the current object_id and the caller's voice callback. All other
        // callbacks are this controller's own methods, so SE always goes through play_se.
        var timeline = new EffectTimeLine(object_id, _model_scale, can_play_effect, memorize_effect, remove_memorized_effect, play_se, _cb_play_voice, exec_camera_shake, emit_projectile);
        timeline.AddEffectData(_effect_params, _own_root, _dict_bones, _trail_gradation_id);

        // 利用リソースの取り込み
        effect_time_line_resource.Merge(timeline.effectTimeLineResource);

        return timeline;
    }


    /// <summary>
    /// エフェクト再生チェック処理
    /// </summary>
    /// <returns></returns>
    private bool can_play_effect()
    {
        // フィールドプレイヤーマネージャーが生成されていない場合 再生しない。
        if (!SingletonDeletableMonoBehaviour<FieldPlayerManager>.IsEntityInstance)
        {
            return false;
        }

        // Only player objects have a visibility check. A player with no controller or a hidden
        // renderer plays nothing; any other object type always plays.
        if (object_id.isPlayerId)
        {
            PlayerController player_controller = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(object_id);
            if(null == player_controller)
            {
                return false;
            }
            if(false == player_controller.isVisibleRenderer)
            {
                return false;
            }
        }


        return true;
    }

    /// <summary>
    /// SE再生(本体はSoundManager)
    /// </summary>
    /// <param name="_se_id"></param>
    private void play_se(int _se_id, Vector3 _position, float _volume)
    {
        // The floor replacement is applied before playing. GRSE events also pass through here
        // after their ground lookup.
        _se_id = get_replaced_se_id(_se_id);
        SoundManager.Instance.PlaySE(_se_id, 0, false, _position, _volume);
    }

    /// <summary>
    /// 床による置き換えidを取得
    /// </summary>
    /// <param name="_se_id"></param>
    /// <returns></returns>
    private int get_replaced_se_id(int _se_id)
    {
        // The casts use Unity's object comparison, so a destroyed object counts as null. A missing
        // receiver is looked up again on each call until one is found.
        if ((UnityEngine.Object)null != (UnityEngine.Object)parent_game_object)
        {
            if ((UnityEngine.Object)null == (UnityEngine.Object)area_foot_receiver)
            {
                area_foot_receiver = parent_game_object.GetComponent<AreaFootSeReceiver>();
            }
            if ((UnityEngine.Object)null != (UnityEngine.Object)area_foot_receiver)
            {
                _se_id = area_foot_receiver.GetReplacedSeId(_se_id);
            }
        }

        return _se_id;
    }

    /// <summary>
    /// カメラシェイク実行
    /// </summary>
    private void exec_camera_shake(int _shake_id, Vector3 _position)
    {
        // 本体は、EffectManager
        bool is_shake_player_only = object_id.isPlayerId && GameManager.Instance.controlPlayerId == object_id.toPlayerId;
        // Enemy objects always shake the camera. Players shake it only when they are the player
        // this client controls; other object types never do.
        if (object_id.objectType == FieldObjectType.ENEMY || is_shake_player_only)
        {
            EffectManager.Instance.ShakeCamera(_shake_id, _position);
        }
    }

    /// <summary>
    /// 外部エフェクト発射コールバック
    /// </summary>
    private void emit_projectile(int _projectile_id, Vector3 _position, Quaternion _rotation)
    {
        // Projectile events are dropped until a callback is registered.
        if(registerd_projectile_callback != null){
            registerd_projectile_callback(_projectile_id, _position, _rotation);
        }
    }

    /// <summary>
    /// 発射コールバックを登録する。
    /// </summary>
    /// <param name="_callback"></param>
    public void SetCallbackEmitProjectile(CallbackEmitProjectile _callback)
    {
        // Passing null unregisters the callback.
        registerd_projectile_callback = _callback;
    }
}
