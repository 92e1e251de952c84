/*
 * Runs one projectile from spawn to removal. Initialize loads its master data, creates a
 * GameObject carrying a ProjectileCollision, places it, starts its effect and sound, and fires
 * Sametime derivations. Each frame, UpdateProjectile (called by the owning ProjectileController)
 * resets the hit memory on an interval, ages the projectile, fires timed derivations and moves it
 * through BulletMoveCalculator. The collision component calls on_hit_collision, which finds the
 * contact point, filters repeat and unhittable targets, fires hit derivations and reports damage
 * to the controller. Derivations return through the controller as new projectiles, and Destroy
 * releases the GameObject and any looping effect once the controller drops the projectile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;

public class ProjectileMelee
{
    public enum OwnerType
    {
        Invalid,
        Player,
        Enemy
    }

    /// <summary>
    /// Events that can trigger derived projectiles; check_enable_derive maps each edit condition
    /// onto one or more of these.
    /// </summary>
    enum DeriveEvent
    {
        HitPlayer = 0,
        HitEnemy,
        HitField,
        LifeOver,
        Sametime,
        Elapsed0p2,
        Elapsed0p5,
        Elapsed1p0,
        Elapsed2p0,
        Elapsed3p0,
        Elapsed5p0,
        Elapsed10p0,
    }

    /// <summary>
    /// The next timed event still to fire. UpdateProjectile advances it through the Elapsed stages
    /// one at a time and parks it at LifeOver after the 10 second stage.
    /// </summary>
    DeriveEvent current_target_elapsed = DeriveEvent.Elapsed0p2;

    const float ELAPSED_0_2 = 0.2f;
    const float ELAPSED_0_5 = 0.5f;
    const float ELAPSED_1_0 = 1.0f;
    const float ELAPSED_2_0 = 2.0f;
    const float ELAPSED_3_0 = 3.0f;
    const float ELAPSED_5_0 = 5.0f;
    const float ELAPSED_10_0 = 10.0f;


    //生成元
    Transform owner_root;
    //種類
    OwnerType owner_type;
    //ターゲット基準点
    public Transform targetTransform { get; private set; }
    //基本情報
    IProjectileMaster projectile_master;
    //編集マスター
    DerivedProjectileItem[] a_derive_item;
    //操作者のid
    public int editId { get; private set; }
    public EditProjectilePriority editPriority { get; private set; }

    //スケール
    public float Scale { get; private set; }

    //アビスドライブ発動中の生成か
    public bool isAbyssDrive { get; private set; }
    //------------------------------
    //挙動に必要なパラメーター
    Transform control_transform;
    /// <summary>
    /// Detects overlaps and calls on_hit_collision. It is created in Initialize, so it is null
    /// before then.
    /// </summary>
    ProjectileCollision collision;
    /// <summary>
    /// Position before the latest move; on_hit_collision casts its ray from here.
    /// </summary>
    Vector3 old_pos = Vector3.zero;
    /// <summary>
    /// Last step, taken as the move result minus the previous position. When it is zero, hits use
    /// the current position and forward axis.
    /// </summary>
    Vector3 delta_move = Vector3.zero;
    Ray calc_ray = new Ray();
    int generated_effect_id;
    /// <summary>
    /// Starts true, so Destroy removes the effect; Initialize overwrites it only when the master
    /// names an effect.
    /// </summary>
    bool is_loop_effect = true;
    //生成時の位置と回転
    Vector3 begin_position = Vector3.zero;
    Quaternion begin_rotation = Quaternion.identity;
    //生成元からの相対位置と回転
    Vector3 begin_offset_pos = Vector3.zero;
    Quaternion begin_offset_rot = Quaternion.identity;
    //すでに当たった相手のID
    List<int> list_already_hit_id = new List<int>();
    FieldObjectId object_id;
    ProjectileController projectile_controller;
    float elapsed_time = 0.0f;
    /// <summary>
    /// Time since the hit memory was last cleared, compared against the master's HitDurantionTime.
    /// </summary>
    float elapsed_hit_duration = 0.0f;

    //ダメージ計算用のクラス
    PlayerProjectileAttackDamageCalculator damage_calulator;

    //射撃時に払い出された攻撃ユニークキー
    public short playerShotUniqueId = 0;
    //エネミーの攻撃ユニークキー
    public short enemyActionUniqueId = 0;
    //エネミー出現ID
    public int enmyPopId = 0;

    public PlayerProjectileAttackDamageCalculator playerAttackCalculator
    {
        get { return this.damage_calulator; }
    }

    /// <summary>
    /// 他攻撃者自分の分しか生成できない.プレイヤー用
    /// </summary>
	public ProjectileMelee(Transform _owner_root, bool _is_abyss_drive, short _edit_unique_id, PlayerProjectileAttackDamageCalculator _calculator)
    {
        // Player projectiles keep the shot id and calculator so that OnHit can hand them to the
        // hit callback; the enemy ids stay 0.
        this.owner_root = _owner_root;
        this.owner_type = OwnerType.Player;
        this.isAbyssDrive = _is_abyss_drive;
        this.playerShotUniqueId = _edit_unique_id;
        this.damage_calulator = _calculator;

    }
    //他が使うときは基礎情報から初期化できるように単体の情報を使う
    public ProjectileMelee(Transform _owner_root,short _action_unique_id, int _pop_id)
    {
        this.owner_root = _owner_root;
        
        this.owner_type = OwnerType.Enemy;
        this.enemyActionUniqueId = _action_unique_id;
        this.enmyPopId = _pop_id;

        // Pre-recording the pop id means that, at the start, a hit volume whose Id equals this
        // enemy's pop id counts as already hit.
        this.list_already_hit_id.Add(_pop_id);
    }
    //--------------------------------------------------
    public OwnerType ownerType { get { return this.owner_type; } }

	//--------------------------------------------------
    public bool Initialize(int _edit_id, EditProjectilePriority _priority,
        ProjectileController _owner, Vector3 _position, Quaternion _rotation, Transform _target,float _scale, FieldObjectId _object_id)
    {
        // Returns false without creating any GameObject when the owner type is Invalid or either
        // master lookup fails; the GameObject is made only after projectile_master is found.
        this.editId = _edit_id;
        this.editPriority = _priority;
        this.projectile_controller = _owner;

        DerivedProjectileItem item = null;

        switch (this.owner_type)
        {
            case OwnerType.Player:
                {
                    PlayerProjectileEditMaster edit_master = MasterDataManager.editProjectileData.GetPlayerData(_edit_id);
                    if (edit_master == null) return false;

                    // Both the derive items and the projectile to fire are chosen by priority, so
                    // a derived projectile reads the branch of the shared edit data that matches
                    // its own priority.
                    this.a_derive_item = edit_master.GetDeriveData(_priority);
                    item = edit_master.GetProjectile(_priority);

                    this.projectile_master = MasterDataManager.projectileData.GetPlayerProjectileData(item.projectileId);
                }
                break;
            case OwnerType.Enemy:
                {
                    EnemyProjectileEditMaster edit_master = MasterDataManager.editProjectileData.GetEnemyData(_edit_id);
                    if (edit_master == null) return false;

                    this.a_derive_item = edit_master.GetDeriveData(_priority);
                    item = edit_master.GetProjectile(_priority);

                    this.projectile_master = MasterDataManager.projectileData.GetEnemyProjectileData(item.projectileId);
                }
                break;
            default:
                return false;
        }

        

        if (this.projectile_master == null) return false;

        this.targetTransform = _target;
        this.Scale = _scale;

        this.object_id = _object_id;

        GameObject obj = new GameObject();
        this.collision = obj.AddComponent<ProjectileCollision>();
        this.collision.SetParameter(this.projectile_master, this.on_hit_collision, this.Scale);

        this.control_transform = obj.transform;

        //派生弾ならオフセットで計算する
        if (item.ownPriority != EditProjectilePriority.Root)
        {
            // Derived shots shift the spawn point by the offset expressed in the spawn rotation's
            // frame, then turn by the offset rotation applied locally. Example: a rotation of 90
            // degrees about y turns an offset of (0,0,1) into (1,0,0), which is added to the
            // position.
            Vector3 derive_offset_pos =  item.deriveOffestPos;
            derive_offset_pos = _rotation * derive_offset_pos;

            _position += derive_offset_pos;
            _rotation *= item.deriveOffsetRotate;
        }

        // old_pos starts at the spawn point, so the first delta_move is measured from there.
        this.old_pos =  this.control_transform.position = _position;
        this.control_transform.rotation = _rotation;

        this.begin_position = _position;
        this.begin_rotation = _rotation;

        // Without an owner root, the offsets stay at zero and identity.
        if (null != this.owner_root)
        {
            // The offset from the owner is rotated by the inverse of the owner's yaw, so it is
            // expressed in a frame aligned with the owner's heading. Only eulerAngles.y is used,
            // so the owner's pitch and roll have no effect.
            this.begin_offset_pos = this.begin_position - this.owner_root.position;

            float rx = 0f;
            Vector3 oe = owner_root.transform.rotation.eulerAngles;
            Quaternion bq = Quaternion.Euler(rx, -oe.y, 0);

            this.begin_offset_pos = bq * begin_offset_pos;


            
            

            // Likewise, the owner's yaw is subtracted from the spawn rotation's y Euler angle,
            // leaving x and z unchanged.
            Vector3 eu = this.begin_rotation.eulerAngles;
            eu.y -= this.owner_root.transform.rotation.eulerAngles.y;
            this.begin_offset_rot = Quaternion.Euler(eu);
        }


        //最初の位置、移動を構成
        this.update_transform(0, 0);
        //エフェクトの描画設定や音設定　ほかで活用するので今は固定の弾だけ許容すること
        bool is_success_effect = true;
        string attach_effect = this.projectile_master.EffectName;
        if (false == string.IsNullOrEmpty(attach_effect))
        {
            // The effect is attached to control_transform, so it moves with the projectile.
            generated_effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(_object_id,
                attach_effect, this.control_transform, Vector3.zero, false, this.Scale));

            // Only looping effects are removed in Destroy; this flag records which kind the
            // generated effect is.
            this.is_loop_effect = SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsLoopEffect(generated_effect_id);

            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(generated_effect_id);

            is_success_effect = SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsRenderer(generated_effect_id);
        }

        // The sound plays when no effect was named or when the effect reports a renderer. An SeId
        // of 0 means no sound.
        if (is_success_effect)
        {
            int se_id = this.projectile_master.SeId;
            if (se_id != 0)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(this.projectile_master.SeId, 0, false, this.begin_position);
            }
        }
        
        //最初はその場所に配置してすぐ０なのを派生させる
        this.emit_derive(DeriveEvent.Sametime, this.control_transform.position);


        // The Sametime derivations above pass through the controller while this projectile is not
        // yet in its list, so those children are stored ahead of it.
        return true;
    }

    /// <summary>
    /// Order matters here. Field hits are handled before the enemy check and the repeat filter, so
    /// field contacts are never recorded. Target hits are recorded before the damage flags are
    /// read, so a volume that takes no damage still counts as hit.
    /// </summary>
    void on_hit_collision(Collider _hit_obj)
    {
        if (null == _hit_obj) return;

        if (FieldManager.IsEntityInstance == false) return;
        //当たった相手のコライダーから当たった場所を逆算して探す
        Vector3 hit_position = this.control_transform.position;

        // The contact point is refined by casting from old_pos along the last step, with a length
        // of the step plus the collision's frontThickness, against the struck collider only; if
        // the cast misses, the current position is kept. Example: a step of 0.3 with
        // frontThickness 0.1 casts 0.4 from old_pos.
        Vector3 direction = control_transform.forward;
        if (this.delta_move != Vector3.zero)
        {
            float dist = this.delta_move.magnitude;
            calc_ray.origin  = this.old_pos;
            direction = delta_move.normalized;
            calc_ray.direction = direction;
            RaycastHit info;
            if (_hit_obj.Raycast(calc_ray, out info, (dist + this.collision.frontThickness)))
            {
                hit_position = info.point;
            }
        }
        // A null result means the collider belongs to no hit volume, and it is treated as field
        // geometry.
        HitVolumeInfo hit_volume_info = FieldManager.Instance.CheckHitVolume(_hit_obj.transform);

        //フィールドオブジェクトに当たった場合
        if (null == hit_volume_info)
        {
            this.emit_derive(DeriveEvent.HitField, hit_position);

            //削除できるなら自分を削除や当たり判定を無効化
            if (projectile_master.IsDissapearHitField)
            {
                // Derivations from the field hit are emitted before removal, while
                // control_transform still exists.
                this.projectile_controller.RemoveProjectile( this);
            }
            return;
        }
		
		//エネミー当たり判定の場合は、攻撃可能かをチェックする.当たった相手が残死の場合も可能
		if ((hit_volume_info.isPlayer == false)
        	&&	SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance )
		{
			// Enemies that cannot be hit are left unrecorded, so they can be struck later once
			// IsCanHit allows it.
			if (EnemyManager.Instance.IsCanHit(hit_volume_info.Id) == false)
			{
				//攻撃非対象なので処理は行わない
				return;
			}
		}

        //すでに当たった判定だったら無視する
        if (this.list_already_hit_id.Contains(hit_volume_info.Id)) return;


        //当たった記録を残す
        this.list_already_hit_id.Add(hit_volume_info.Id);

        // Hit derivations fire for any player or enemy contact, even when the master disables
        // damage against that side.
        bool hit = false;
        bool dissppear = false;
        //ヒット対象を埋める
        if (hit_volume_info.isPlayer)
        {
            hit = projectile_master.IsEnableHitPlayer;
            dissppear = projectile_master.IsDissapearHitPlayer;
            this.emit_derive(DeriveEvent.HitPlayer, hit_position);
        }
        else
        {
            hit = projectile_master.IsEnableHitEnemy;
            dissppear = projectile_master.IsDissapearHitEnemy;
            this.emit_derive(DeriveEvent.HitEnemy, hit_position);
        }

        //response function
        if (hit)
        {
            //直おの方向から衝撃を受けたこと
            Vector3 vec = direction;
            // The direction is flattened onto the horizontal plane. Purely vertical travel leaves
            // a zero vector, because Unity's Normalize yields zero for a near-zero vector.
            vec.y = 0f;
            vec.Normalize();

            this.projectile_controller.OnHit(this, projectile_master.ID, hit_volume_info, hit_position, vec);
        }

        // Removal goes through the controller, which also calls Destroy, so nothing of this
        // projectile is used after that call.
        if (dissppear)
        {
            this.projectile_controller.RemoveProjectile( this);
            return;
        }
    }

    //-----------------------------------------------------
    public bool UpdateProjectile()
    {
        // Returns false when the object was never set up or its GameObject has been destroyed; the
        // controller then removes it.
        if (null == this.control_transform || null == this.collision) return false;

        //------------------------------
        //ヒット情報の維持
        //------------------------------
        if (this.elapsed_hit_duration > this.projectile_master.HitDurantionTime)
        {
            // Clearing the list and resetting the collision lets each target be struck again once
            // per interval. Subtracting rather than zeroing keeps the overshoot. Example: an
            // interval of 0.5 with 0.52 accumulated leaves 0.02.
            this.list_already_hit_id.Clear();
            this.collision.ResetHit();
            this.elapsed_hit_duration -= this.projectile_master.HitDurantionTime;
        }
        // The reset check runs before this frame's time is added, so it acts on the total up to
        // the previous frame.
        float delta = Time.deltaTime;
        this.elapsed_hit_duration += delta;

        //------------------------------
        //経過時間
        //------------------------------
        this.elapsed_time += delta;
        // At the end of its lifetime, the projectile fires LifeOver derivations and returns false
        // without moving; the controller then destroys it.
        if (this.elapsed_time >= this.projectile_master.LifeTimeSec)
        {
            //生存時間が終了したら削除
            this.emit_derive(DeriveEvent.LifeOver, this.control_transform.position);
            return false;
        }
        
        // At most one timed stage fires per frame. Example: if elapsed_time jumps from 0.1 to 0.6
        // in one frame, the 0.2 stage fires now and the 0.5 stage fires on the next frame, at that
        // later frame's position.
        switch (this.current_target_elapsed)
        {
            case DeriveEvent.Elapsed0p2:
                if (this.elapsed_time >= ELAPSED_0_2)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.Elapsed0p5;
                }
                break;
            case DeriveEvent.Elapsed0p5:
                if (this.elapsed_time >= ELAPSED_0_5)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.Elapsed1p0;
                }
                break;
            case DeriveEvent.Elapsed1p0:
                if (this.elapsed_time >= ELAPSED_1_0)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.Elapsed2p0;
                }
                break;
            case DeriveEvent.Elapsed2p0:
                if (this.elapsed_time >= ELAPSED_2_0)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.Elapsed3p0;
                }
                break;
            case DeriveEvent.Elapsed3p0:
                if (this.elapsed_time >= ELAPSED_3_0)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.Elapsed5p0;

                }
                break;
            case DeriveEvent.Elapsed5p0:
                if (this.elapsed_time >= ELAPSED_5_0)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.Elapsed10p0;
                }
                break;
            case DeriveEvent.Elapsed10p0:
                if (this.elapsed_time >= ELAPSED_10_0)
                {
                    this.emit_derive(current_target_elapsed, this.control_transform.position);
                    this.current_target_elapsed = DeriveEvent.LifeOver;
                }
                break;
            // LifeOver serves here as the finished marker; the actual LifeOver event comes from
            // the lifetime check above.
            case DeriveEvent.LifeOver:
                break;
            default:
                // Any other value restarts the chain at the 0.2 stage.
                current_target_elapsed = DeriveEvent.Elapsed0p2;
                break;

        }

        this.update_transform(this.elapsed_time, delta);

        return true;
    }

    void update_transform(float _elapsed_time, float _delta_time)
    {
        //ターゲット基準
        Vector3 target_position = this.control_transform.position;

        // With no target, the current position is passed as the target point.
        if (null != targetTransform)
        {
            target_position = targetTransform.position;
        }

        // BulletMoveCalculator receives the spawn pose and the owner-relative offsets together
        // with the current pose and times. Initialize calls this with zero times to place the
        // projectile.
        BulletMoveResult result = BulletMoveCalculator.Move(this.projectile_master.BallisticType, this.projectile_master.SpeedCmPerSec,
           this.begin_position,
           this.begin_rotation, 
           this.control_transform.position, 
           this.control_transform.rotation,
           _elapsed_time, _delta_time, target_position,
           this.owner_root, this.begin_offset_pos, this.begin_offset_rot
          );

        // delta_move and old_pos are taken from the pose before this result is applied.
        this.delta_move = result.position -  this.control_transform.position;
        this.old_pos = this.control_transform.position;

        //当たり判定用のコンポーネントに反映
        this.collision.SetTransform(result);
    }

    //具現化した派生弾の総火器
    void emit_derive(DeriveEvent _event, Vector3 _hit_position)
    {
        // Null or empty derive data means no derivations for any event.
        if (this.a_derive_item == null || this.a_derive_item.Length == 0) return;

        for (int i = 0; i < this.a_derive_item.Length; i++)
        {
            DerivedProjectileItem item = this.a_derive_item[i];
            if (ProjectileMelee.check_enable_derive(item.deriveCondition, _event))
            {
                // Each matching item spawns one child at the given position with this projectile's
                // current rotation; the controller copies the owner, ids, target and scale from
                // this projectile.
                this.projectile_controller.EmitProjectileDerive(item.ownPriority, this, _hit_position, this.control_transform.rotation, object_id);
            }
        }
    }


    /// <summary>
    /// True when the edit condition covers the event. Single conditions match one event,
    /// HitSomething matches any of the three hit events, the paired conditions match either of
    /// their two events, and any other condition returns false.
    /// </summary>
    static bool check_enable_derive(EditDeriveCondition _condition, DeriveEvent _event)
    {

        switch (_condition)
        {
            case EditDeriveCondition.HitPlayer:
                if (_event == DeriveEvent.HitPlayer) return true;
                break;
            case EditDeriveCondition.HitEnemy:
                if (_event == DeriveEvent.HitEnemy) return true;
                break;
            case EditDeriveCondition.HitField:
                if (_event == DeriveEvent.HitField) return true;
                break;
            case EditDeriveCondition.HitSomething:
                if (_event == DeriveEvent.HitPlayer || _event == DeriveEvent.HitEnemy || _event == DeriveEvent.HitField) return true;
                break;
            case EditDeriveCondition.LifeOver:
                if (_event == DeriveEvent.LifeOver) return true;
                break;
            case EditDeriveCondition.Sametime:
                if (_event == DeriveEvent.Sametime) return true;
                break;
            case EditDeriveCondition.After0p2:
                if (_event == DeriveEvent.Elapsed0p2) return true;
                break;
            case EditDeriveCondition.After0p5:
                if (_event == DeriveEvent.Elapsed0p5) return true;
                break;
            case EditDeriveCondition.After1p0:
                if (_event == DeriveEvent.Elapsed1p0) return true;
                break;
            case EditDeriveCondition.After2p0:
                if (_event == DeriveEvent.Elapsed2p0) return true;
                break;
            case EditDeriveCondition.After3p0:
                if (_event == DeriveEvent.Elapsed3p0) return true;
                break;
            case EditDeriveCondition.After5p0:
                if (_event == DeriveEvent.Elapsed5p0) return true;
                break;
            case EditDeriveCondition.After10p0:
                if (_event == DeriveEvent.Elapsed10p0) return true;
                break;
            case EditDeriveCondition.HitFieldOrEnemy:
                if (_event == DeriveEvent.HitField || _event == DeriveEvent.HitEnemy) return true;
                break;
            case EditDeriveCondition.HitFieldOrPlayer:
                if (_event == DeriveEvent.HitField || _event == DeriveEvent.HitPlayer) return true;
                break;
            case EditDeriveCondition.HitEnemyOrPlayer:
                if (_event == DeriveEvent.HitEnemy || _event == DeriveEvent.HitPlayer) return true;
                break;
            default:break;
        }
        return false;
    }

    /// <summary>
    /// Called by RemoveProjectile. Non-looping effects are not removed here. The GameObject holds
    /// the collision component, so destroying it ends the collision callbacks.
    /// </summary>
    public void Destroy()
    {
        if (this.is_loop_effect)
        {
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(generated_effect_id);
        }
        

        if ((null != control_transform))
        {
            UnityEngine.Object.Destroy(control_transform.gameObject);
        }
    }
}
