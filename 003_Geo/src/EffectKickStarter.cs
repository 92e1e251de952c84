/*
 * Fires one timed event from an EffectTimeLine. The timeline polls KickAndCheck with its current
 * time, and once that time reaches the parameter's event time, kick_effect computes a position and
 * rotation and routes the event to the matching timeline method: sound, ground effect, screen,
 * trail or normal effect, memorized-effect removal, voice, camera shake or projectile. Positions
 * are either offsets from the root in world space or offsets meant for a bone, scaled by the
 * timeline's modelScale.
 */
using UnityEngine;

/// <summary>
/// エフェクトを開始させる為のクラス
/// </summary>
public class EffectKickStarter
{
    /// <summary>
    /// 所属しているタイムライン
    /// </summary>
    private EffectTimeLine own_timeline;

    /// <summary>
    /// エフェクト情報の参照先
    /// </summary>
    private EffectParameter effect_data;

    /// <summary>
    /// エフェクトがアタッチされるボーンの参照先
    /// </summary>
    private Transform target_bone;

    /// <summary>
    /// 自分自身のルート位置
    /// </summary>
    private Transform own_root;

    /// <summary>
    /// トレイルグラデーションID
    /// </summary>
    private int trail_gradation_id = -1;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="_effect_data">Effect data.</param>
    public EffectKickStarter(EffectTimeLine _own_tl,EffectParameter _effect_data, Transform _own_root, Transform _target_bone, int _trail_gradation_id)
    {
        // With null data nothing is stored, so KickAndCheck returns false on every call.
        if (_effect_data == null)
        {
            return;
        }

        this.own_timeline = _own_tl;
        this.effect_data = _effect_data;
        this.target_bone = _target_bone;
        this.own_root = _own_root;
        this.trail_gradation_id = _trail_gradation_id;
    }

    /// <summary>
    /// 発動チェック
    /// </summary>
    public bool KickAndCheck(float _time)
    {
        if (this.effect_data == null)
        {
            return false;
        }

        // The check is inclusive, and nothing here records that the event has fired, so any later
        // call with a time at or past eventTime fires it again.
        if (_time < this.effect_data.eventTime)
        {
            return false;
        }

        //エフェクト発動
        this.kick_effect();

        return true;
    }

    /// <summary>
    /// エフェクト発動
    /// </summary>
    void kick_effect()
    {
        // エフェクト発動場所取得
        Vector3 effect_pos = (effect_data.isAttachToBone) ? effect_data.position * own_timeline.modelScale : own_root.localRotation * effect_data.position * own_timeline.modelScale + own_root.position;
        // The non-bone rotation adds Euler angles of the data and the root, as EffectHandle does
        // for anchors.
        Quaternion effect_rot = (effect_data.isAttachToBone) ? effect_data.rotation : Quaternion.Euler(effect_data.rotation.eulerAngles + own_root.rotation.eulerAngles);
        
        //発動エフェクトタイプによって挙動を子分け
        switch (effect_data.effectType)
        {
            case EffectParameter.EffectType.SoundEffect:
                {
                    // For bone-attached sounds, the root's world position, not the bone's, is
                    // added to the scaled offset.
                    own_timeline.PlaySe(effect_data.subID, effect_data.isAttachToBone ? own_root.position + effect_pos : effect_pos, effect_data.seVolume);
                }
                break;

            case EffectParameter.EffectType.GroundSoundEffect:
                {
                    own_timeline.PlayGroundSe(effect_data.subID, effect_data.isAttachToBone ? own_root.position + effect_pos : effect_pos, effect_data.seVolume);
                }
                break;

            case EffectParameter.EffectType.GroundEffect:
                {
                    Vector3 target_pos = effect_data.isAttachToBone ? own_root.position + effect_pos : effect_pos;
                    // Receives both the raw bone-relative offset and a world-space target
                    // position.
                    own_timeline.PlayGroundEffect(effect_data.subID, target_bone, effect_pos, target_pos, effect_rot);
                }
                break;

            case EffectParameter.EffectType.Default:
            case EffectParameter.EffectType.EffectMemorize:
                // A screen effect takes precedence over a trail, and a trail over a normal effect.
                if (effect_data.isScreenEffect)
                {
                    own_timeline.PlayScreenEffect(effect_data.effectID, effect_data.subID, effect_pos);
                }
                else if (effect_data.isTrail)
                {
                    own_timeline.PlayTrailEffect(effect_data.effectID, effect_data.subID, target_bone, effect_pos, trail_gradation_id);
                }
                else
                {
                    own_timeline.PlayEffect(effect_data.effectID, effect_data.subID, target_bone, effect_pos, effect_rot);
                }
                break;

            case EffectParameter.EffectType.EffectRemove:
                {
                    own_timeline.RemoveMemorizeEffect(effect_data.subID);
                }
                break;

            case EffectParameter.EffectType.Voice:
                {
                    own_timeline.PlayVoice(effect_data.voiceMasterId);
                }
                break;

            case EffectParameter.EffectType.Aoe:
                // No action is taken for this type here.
                break;

            case EffectParameter.EffectType.CameraShake:
                {
                    // Camera shake recomputes its position from the bone's own transform. If the
                    // bone is null, the scaled offset from above is kept.
                    if (effect_data.isAttachToBone)
                    {
                        if (target_bone != null)
                        {
                            effect_pos = target_bone.localRotation * effect_data.position * own_timeline.modelScale + target_bone.position;
                        }
                    }
                    else
                    {
                        effect_pos = own_root.localRotation * effect_data.position * own_timeline.modelScale + own_root.position;
                    }
                    own_timeline.ExecCameraShake(effect_data.subID, effect_pos);
                }
                break;

            case EffectParameter.EffectType.PlayerProjectile:
            case EffectParameter.EffectType.EnemyProjectile:
                {
                    // Both projectile kinds share one path and use the root-based pose computed
                    // above.
                    own_timeline.EmitProjectile(effect_data.subID, effect_pos, effect_rot);
                }
                break;
        }
    }
}
