/*
 * Runs the effect events of one animation against its playback time. AddEffectData builds one kick
 * starter per EffectParameter, in the given order, and registers each parameter's resources.
 * PollingKickStart is then fed the animation time every frame. It walks forward from the first
 * unfired entry and stops at the first entry whose KickAndCheck returns false. Each kick starter
 * holds this timeline and calls back into the Play/Remove/Exec methods below. Those methods first
 * ask the playable callback, then call EffectManager or SoundManager directly or forward to the
 * owner's callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Geo.Common;
using Effect;

/// <summary>
/// コールバック: 再生チェック
/// </summary>
public delegate bool CallBackCheckPlayable();
/// <summary>
/// コールバック: エフェクト重複再生可能なので、SE再生もタイミングでの再生を行わなければならない
/// </summary>
public delegate void CallBackPlaySe(int _se_id, Vector3 _position, float _volume);
/// <summary>
/// コールバック: エフェクトを記憶
/// </summary>
public delegate void CallbackMemorizeEffectAtTimeline(int _key, int _serial_no, bool _is_loop);
/// <summary>
/// コールバック: エフェクトの記憶を削除
/// </summary>
public delegate void CallbackRemoveMemorizedEffect(int _key);
/// <summary>
/// コールバック: 音声リソースのロード
/// </summary>
public delegate void CallbackLoadVoiceResource(int _voice_id);
/// <summary>
/// コールバック: 音声再生
/// </summary>
public delegate void CallbackPlayVoice(int _voice_id);
/// <summary>
/// コールバック: カメラシェイク
/// </summary>
public delegate void CallbackCameraShake(int _shake_id, Vector3 _position);
/// <summary>
/// コールバック: エフェクト発射
/// </summary>
public delegate void CallbackEmitProjectile(int _projectile_id, Vector3 _position, Quaternion _rotation);

/// <summary>
/// タイムライン制御
/// </summary>
public class EffectTimeLine
{
    /// <summary>
    /// Ground raycasts start this far above the given point. GroundEffectUtility.Raycast casts 1000
    /// units down, so a point at y = 5 is probed from y = 205 down to y = -795.
    /// </summary>
    private const float ADD_RAY_CAST = 200f;

	/// <summary>
	/// Any callback may be null. A null playable check counts as playable, a null SE callback falls
	/// back to SoundManager, and null voice, shake or projectile callbacks make those events do
	/// nothing.
	/// </summary>
	public EffectTimeLine(FieldObjectId _object_id, float _model_scale, CallBackCheckPlayable _cb_check_playable, CallbackMemorizeEffectAtTimeline _cb_memorize_effect
		, CallbackRemoveMemorizedEffect _cb_remove_memorized_effect, CallBackPlaySe _cb_play_se, CallbackPlayVoice _cb_play_voice, CallbackCameraShake _cb_camera_shake
		, CallbackEmitProjectile _cb_emit_projectile)
	{
        modelScale = _model_scale;
		object_id = _object_id;
		cb_check_playable = _cb_check_playable;
		cb_memorize_effect = _cb_memorize_effect;
        cb_remove_memorized_effect = _cb_remove_memorized_effect;
		cb_play_se = _cb_play_se;
		cb_play_voice = _cb_play_voice;
		cb_camera_shake = _cb_camera_shake;
		cb_emit_projectile = _cb_emit_projectile;
	}


	/// <summary>
	/// One kick starter per parameter, in parameter order. Polling stops at the first entry that
	/// has not fired, so an entry after it cannot fire first, even if its time is earlier.
	/// </summary>
	EffectKickStarter[] array_effect;

	/// <summary>
	/// Index of the first entry not yet fired. Entries before it are skipped on every poll until
	/// the time goes backwards.
	/// </summary>
	int ignore_already_kick_index;

	/// <summary>
	/// Time passed to the previous poll, used only to detect that the animation restarted.
	/// </summary>
	float prev_time;

	/// <summary>
	/// リソース
	/// </summary>
	EffectTimeLineResource resource = new EffectTimeLineResource();
	/// <summary>
	/// リソースアクセッサ
	/// </summary>
	public EffectTimeLineResource effectTimeLineResource { get { return resource; } }

    /// <summary>
    /// モデルのスケール値
    /// </summary>
    public float modelScale { get; private set; }

	/// <summary>
	/// Supplied by the owner. EffectTimeLineController passes its own private handlers here.
	/// </summary>
	CallBackCheckPlayable cb_check_playable;
    CallbackMemorizeEffectAtTimeline cb_memorize_effect;
    CallbackRemoveMemorizedEffect cb_remove_memorized_effect;
	CallBackPlaySe cb_play_se;
	CallbackPlayVoice cb_play_voice;
	CallbackCameraShake cb_camera_shake;
	CallbackEmitProjectile cb_emit_projectile;

	/// <summary>
	/// Owner id, passed to EffectManager with every generated effect.
	/// </summary>
	FieldObjectId object_id;


	/// <summary>
	/// Scratch vector overwritten by each ground call before raycasting.
	/// </summary>
	Vector3 ray_position = new Vector3();

	/// <summary>
	/// エフェクトデータを加える。
	/// </summary>
	/// <param name="_effect_params"></param>
	/// <param name="_own_root"></param>
	/// <param name="_dict_bones"></param>
	/// <param name="_trail_gradation_id"></param>
	public void AddEffectData(EffectParameter[] _effect_params, Transform _own_root, Dictionary<string, Transform> _dict_bones, int _trail_gradation_id)
	{
		// A null array leaves any earlier kick starters in place.
		if(_effect_params == null){
			return;
		}
		// Each call replaces the whole kick starter list and restarts nothing else, so
		// ignore_already_kick_index keeps its old value.
		array_effect = new EffectKickStarter[_effect_params.Length];
        for(int ii = 0; ii < array_effect.Length; ii++)
		{
            var param = _effect_params[ii];

            // 利用リソースの登録
            resource.RegisterEffectParameter(param);

            Transform target = null;
            // A bone name missing from the dictionary leaves target null, the same as not
            // attaching to a bone.
            if (param.isAttachToBone) {
				// ボーン指定
				var name = param.boneName;
				_dict_bones.TryGetValue(name, out target);
			}
			// The kick starter gets this timeline so it can call the Play methods when its time is
			// reached.
			array_effect[ii] = new EffectKickStarter(this, param, _own_root, target, _trail_gradation_id);
		}
	}

	/// <summary>
	/// タイムライン再生開始ポーリング
	/// </summary>
	/// <param name="_animationTime"></param>
	public void PollingKickStart(float _animationTime)
	{
		// アニメーションが最初に戻ったら、エフェクト発動済み Indexをリセット
		if(prev_time > _animationTime){
			// Example: previous poll at 2.5, now 0.1, so the index returns to 0 and every entry
			// can fire again on this loop.
			ignore_already_kick_index = 0;
		}
        prev_time = _animationTime;
		if(ignore_already_kick_index > array_effect.Length){
			// これ以上処理なし
			return;
		}

		// 一定の時刻よりエフェクト管理の項目が早ければ、エフェクトを生成し、indexを進める。遅ければ処理しない。
		for(int ii = ignore_already_kick_index; ii < array_effect.Length; ii++)
		{
			// Each fired entry moves the index past itself. The first unfired one ends the scan
			// for this frame.
			if(array_effect[ii].KickAndCheck(_animationTime)){
				// 発動してたら、このIndexはスキップ
				ignore_already_kick_index = ii + 1;
			}
			else{
				break;
			}
		}
	}

	// 再生可能判定
	private bool is_play_effect()
	{
        // 再生可能判定コールバック
        bool can_play_next = true;
        // No check callback means effects always play.
        if (cb_check_playable != null)
        {
            can_play_next = cb_check_playable();
        }

        return can_play_next;
	}

    /// <summary>
    /// 地面用のエフェクトを再生する
    /// </summary>
    public void PlayGroundEffect(int _ground_effect_id, Transform _target_bone, Vector3 _position, Vector3 _ray_position, Quaternion _rotation)
    {
        // Every Play method except voice, camera shake, projectile and removal starts with this
        // gate.
        var can_play_next = is_play_effect();
        if (!can_play_next)
        {
            return;
        }

        ray_position.x = _ray_position.x;
        // Lift the start point so the downward ray still finds ground slightly above the effect
        // position.
        ray_position.y = _ray_position.y + ADD_RAY_CAST;
        ray_position.z = _ray_position.z;
        var hit = GroundEffectUtility.Raycast(ray_position);
        // When nothing is hit, the collider is null and GetGroundType returns INVALID, so the
        // lookup uses INVALID as the ground type.
        var effect_name = MasterDataManager.groundEffectData.FindEffectName(_ground_effect_id, GroundEffectUtility.GetGroundType(hit.collider));
        if (string.IsNullOrEmpty(effect_name))
        {
            return;
        }

        // The effect's height is moved onto the hit point only when the master data asks for it
        // and the ray actually hit a collider.
        if (MasterDataManager.groundEffectData.IsUseHitRayPosition(_ground_effect_id, GroundEffectUtility.GetGroundType(hit.collider)) &&
            hit.collider != null)
        {
            // Only y changes. x and z stay at the given position.
            _position.y = hit.point.y;
        }

        // エフェクト生成
        int serial_no = EffectManager.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(object_id, effect_name, _target_bone, _position, _rotation, false, modelScale));

        // 再生
        EffectManager.Instance.Play(serial_no);
    }

	/// <summary>
	/// エフェクト再生
	/// </summary>
	/// <param name="_effect_id">エフェクトID</param>
	/// <param name="_memo_key">記憶keyID(-1 時は記憶しない。)</param>
	/// <param name="_target_bone">ボーン指定</param>
	/// <param name="_position">エフェクト生成座標</param>
	/// <param name="_rotation">エフェクト生成回転量</param>
	public void PlayEffect(string _effect_id, int _memo_key, Transform _target_bone, Vector3 _position, Quaternion _rotation)
	{
		// The effect is generated and played with loop off. The memorize callback then gets the
		// memo key unchanged, including -1.
		var can_play_next = is_play_effect();
		if(!can_play_next){
			return;
		}

        // エフェクト生成
        int serial_no = EffectManager.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(object_id, _effect_id, _target_bone, _position, _rotation, false, modelScale));

		// 再生
		EffectManager.Instance.Play(serial_no);

		// ID記憶コールバック
		if(cb_memorize_effect != null){
			// Looping is asked of EffectManager after playing. The controller uses it to track
			// effects for pause, resume and reset.
			bool is_loop = EffectManager.Instance.IsLoopEffect(serial_no);
			cb_memorize_effect(_memo_key, serial_no, is_loop);
		}
	}

	/// <summary>
	/// トレイルエフェクト再生
	/// </summary>
	/// <param name="_effect_id">エフェクトID</param>
	/// <param name="_memo_key">記憶keyID(-1 時は記憶しない。)</param>
	/// <param name="_target_bone">ボーン指定</param>
	/// <param name="_position">エフェクト生成座標</param>
	/// <param name="_trail_gradation_id">トレイルグラデーションID(-1 時はノーマルトレイル)</param>
	public void PlayTrailEffect(string _effect_id, int _memo_key, Transform _target_bone, Vector3 _position, int _trail_gradation_id)
	{
		var can_play_next = is_play_effect();
		if(!can_play_next){
			return;
		}

		// -1 is only a starting value; one of the two branches always assigns the serial.
		int serial_no = -1;
		// Only positive gradation ids use the gradation trail. Zero and negative ids fall back to
		// the normal trail named by the effect id.
		if(_trail_gradation_id > 0){
			// グラデーションあり
			serial_no = EffectManager.Instance.GenerateTrailGradation(new EffectManager.GenerateTrailGradationParam(object_id, _trail_gradation_id, _position, _target_bone));
		}
		else{
			// エフェクト生成
			serial_no = EffectManager.Instance.GenerateTrail(new EffectManager.GenerateTrailParam(object_id, _effect_id, _position, _target_bone));
		}

		// 再生
		EffectManager.Instance.Play(serial_no);

		// ID記憶コールバック
		if(cb_memorize_effect != null){
			bool is_loop = EffectManager.Instance.IsLoopEffect(serial_no);
			cb_memorize_effect(_memo_key, serial_no, is_loop);
		}
	}

	/// <summary>
	/// スクリーンエフェクト再生
	/// </summary>
	/// <param name="_effect_id">エフェクトID</param>
	/// <param name="_memo_key">記憶keyID(-1 時は記憶しない。)</param>
    /// <param name="_position">スクリーン座標(x : 0 ～ Screen.width, y : 0 ～ Screen.height)</param>
    public void PlayScreenEffect(string _effect_id, int _memo_key, Vector3 _position)
	{
		var can_play_next = is_play_effect();
		if(!can_play_next){
			return;
		}

        // エフェクト生成
        int serial_no = EffectManager.Instance.GenerateScreenEffect(_effect_id, (Vector2)_position);

        // 再生
        EffectManager.Instance.Play(serial_no);

        // ID記憶コールバック
        if (cb_memorize_effect != null)
        {
            bool is_loop = EffectManager.Instance.IsLoopEffect(serial_no);
            cb_memorize_effect(_memo_key, serial_no, is_loop);
        }
    }

	/// <summary>
	/// 記憶しているエフェクトのクリア
	/// </summary>
	/// <param name="_key"></param>
    public void RemoveMemorizeEffect(int _key)
    {
        // Removal skips the playable check, so memorized effects can still be cleared when new
        // effects are blocked.
        if (cb_remove_memorized_effect == null)
        {
            return;
        }
        cb_remove_memorized_effect(_key);
    }

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="_se_id"></param>
	public void PlaySe(int _se_id, Vector3 _position, float _volume)
	{
		var can_play_next = is_play_effect();
		if(!can_play_next){
			return;
		}
        // When an SE callback is set, it fully replaces the direct SoundManager call.
        if (cb_play_se != null)
        {
            cb_play_se(_se_id, _position, _volume);
            return;
        }
        SoundManager.Instance.PlaySE(_se_id, 0, false, _position, _volume);
    }

    /// <summary>
    /// 地面用のSEを再生する
    /// </summary>
    public void PlayGroundSe(int _ground_se_id, Vector3 _position, float _volume)
    {
        // Same raycast setup as PlayGroundEffect, but only the hit collider's ground type is used;
        // the SE plays at the unchanged position.
        var can_play_next = is_play_effect();
        if (!can_play_next)
        {
            return;
        }

        ray_position.x = _position.x;
        ray_position.y = _position.y + ADD_RAY_CAST;
        ray_position.z = _position.z;
        var collider = GroundEffectUtility.Raycast(ray_position).collider;

        // An SE id of 0 means the master has no sound for this ground type, so nothing plays.
        var se_id = MasterDataManager.groundSeData.FindSeId(_ground_se_id, GroundEffectUtility.GetGroundType(collider));
        if (se_id == 0)
        {
            return;
        }

        if (cb_play_se != null)
        {
            cb_play_se(se_id, _position, _volume);
            return;
        }
        SoundManager.Instance.PlaySE(se_id, 0, false, _position, _volume);
    }

	/// <summary>
	/// 音声再生
	/// </summary>
	/// <param name="_voice_id"></param>
    public void PlayVoice(int _voice_id)
    {
        // Voice skips the playable check and does nothing without a callback.
        if(cb_play_voice != null){
            cb_play_voice(_voice_id);
        }
    }


    /// <summary>
    /// カメラシェイク
    /// </summary>
    /// <param name="_shake_id"></param>
    public void ExecCameraShake(int _shake_id, Vector3 _position)
	{
        // The shake decision, such as which objects may shake the camera, belongs to the callback.
        if(cb_camera_shake != null){
            cb_camera_shake(_shake_id, _position);
        }
	}


	/// <summary>
	/// エフェクト発射
	/// </summary>
	/// <param name="_projectile_id"></param>
	public void EmitProjectile(int _projectile_id, Vector3 _position, Quaternion _rotation)
	{
        // Projectiles are forwarded without the playable check.
        if(cb_emit_projectile != null){
			cb_emit_projectile(_projectile_id, _position, _rotation);
        }
	}
}
