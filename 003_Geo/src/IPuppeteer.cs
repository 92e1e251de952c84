// プレイヤーのモーション描画インターフェース.

using UnityEngine;
using Geo.Common;

/// <summary>
/// Motion playback contract for a player operation unit: state queries, playback by integer
/// animation id, timeline setup for effects and collisions, hit stop, and loading and disposing
/// animation and effect timeline resources.
/// </summary>
public interface IPuppeteer : IPlayerOperationUnit
{
    //-------------------------------------------------------------
    // properties.
    //-------------------------------------------------------------
    //! アニメーションが再生可能かどうかを返す.
    bool IsPlayable { get; }

    //! アニメーションが再生中かどうかを返す.
    bool IsPlayingAnyAnimation { get; }

    //! アニメーションが再生中かどうかを返す.
    bool IsPlayingMove { get; }

    //! アニメーションが最後まで再生されているかどうかを返す.
    bool IsFinishAnimation { get; }

    //! 再生速度を返す.
    float PlaySpeed { get; }

    //! 移動量を返す.
    Vector3 DeltaMove { get; }

    // プレイヤーに対してのノックバック、空中ハンマー◯溜め時の押し出し機能が無効になる。
    bool IsDisablePushBack { get; }

    // モデルオブジェクトの読み込みが完了している
    bool finishLoadingResoueces { get; }

    //-------------------------------------------------------------
    // methods.
    //-------------------------------------------------------------
    //! コントローラーをセットする.
    void SetControllers(GameObject _target_root, FieldObjectId _object_id);

    //! アニメーションを再生する.
    bool PlayAnimation(int _id, float _speed = 1.0f);

    /// <summary>
    /// Unlike PlayAnimation, whose speed defaults to 1.0, this overload has no default, so callers
    /// must pass a speed.
    /// </summary>
    bool PlayLoopAnimation(int _id, float _speed);

    /// <summary>
    /// Takes the fade time as a third argument after id and speed.
    /// </summary>
    void PlayAnimationCrossFade(int _id, float _speed, float _fade_time);

    // アニメーションを停止させる.
    void StopAnimation();

    //! デフォルトアニメーションを再生.
    void PlayDefaultAnimation();

    //! デフォルトアニメーションをクロスフェードで再生.
    void PlayDefaultAnimationCrossFade();

    /// <summary>
    /// Takes an integer animation id, the same kind PlayAnimation and IsPlaying take.
    /// </summary>
    void SetDefaultAnimationID(int _id);

    // アニメーションの開始からの経過秒数を返す.
    float GetPassedTime();

    //! アニメーションの長さを取得する.
    float GetAnimationLength(int _id);
    /// <summary>
    /// Overload that looks the length up by animation name instead of integer id.
    /// </summary>
    float GetAnimationLength(string _name);

    //! アニメーションが指定のものか判定する.
    bool IsPlaying(int _id);

    //! アニメーションの再生速度を調整する.
    void ChangePlaySpeed(float _speed);

    //! プロジェクタイル発射用コールバック.
    void SetEmitProjectileCallback(CallbackEmitProjectile _callback);

    //! 当たり判定コールバックのセット
    void SetHitCallback(CollisionTimeLineController.OnCallbackMeleeHit _callback);

    //! コンポーネント間でのコリジョンイベント
    void SetCollisionEvent(System.Action<CollisionTimelineEventAttribute, bool> _collision_event);

    // アニメーション再生に関わるタイムライン情報（効果音、エフェクト、振動、当たり判定等）の再生管理
    void SetActionTimeline(int _animation_id, EffectParameter[] _effect_params, CollisionTimeLineMaster[] _a_collision_data, Transform _own_root, System.Collections.Generic.Dictionary<string, UnityEngine.Transform> _dict_bones, int _trail_gradation_id, bool _disble_push_back, FieldObjectId _object_id, CallbackPlayVoice _cb_play_voice);

    /// <summary>
    /// Same parameters as the overload above except the last: a float model scaling here, a voice
    /// playback callback there.
    /// </summary>
    void SetActionTimeline(int _animation_id, EffectParameter[] _effect_params, CollisionTimeLineMaster[] _a_collision_data, Transform _own_root, System.Collections.Generic.Dictionary<string, UnityEngine.Transform> _dict_bones, int _trail_gradation_id, bool _disble_push_back, FieldObjectId _object_id, float _model_scaling);

    // タイムラインでの処理を全て破棄する
    void RemoveAllTimeLine();

    //! タイムラインを停止させる
    void StopTimeLine();

    //! EDIT生成した情報ファイル全てを破棄
    void RemoveMemorizedEffect();

    EffectTimeLineResource GetEffectTimeLineResource();

    //-------------------------------------------------------
    // コンボ行動以外の再生の為に、コンソールから呼び出される機能
    //-------------------------------------------------------
    //! アニメーション識別子指定
    void SetAnimationID(int _id, AnimationNamesPair _animation_name);

    void StartHitStop(HitStopLevel _level);

    void Release();

    void LoadAnimationResources(int[] _array_ids, AnimationNamesPair[] _array_requested_names, string _resource_path);

    void LoadEffectTimelineResource(FieldObjectId _field_object_id);
    /// <summary>
    /// Voice variant of the effect timeline load, keyed by the same field object id.
    /// </summary>
    void LoadEffectTilelineResourceVoice(FieldObjectId _field_object_id);

    /// <summary>
    /// Keyed by an integer player id, while the two load calls above take a field object id.
    /// </summary>
    void DisposeEffectTimelineResource(int _player_id);
}
