/*
 * Owns the live projectiles of one owner transform, creating them and stepping them each frame.
 * Player shots enter through EmitProjectilePlayer and enemy shots through EmitProjectileEnemy;
 * both build a ProjectileMelee, initialize it against this controller and keep it in
 * list_projectile. The projectiles call back into this controller: EmitProjectileDerive spawns
 * their derived shots, OnHit forwards damaging hits to the callback set by SetHitCallback, and
 * RemoveProjectile drops them. UpdateTransform must be called each frame; it advances each
 * projectile in the list and removes the ones that report they are finished.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;

public class ProjectileController : IPlayerOperationUnit, IProjectileController
{
    /// <summary>
    /// Receives each damaging hit forwarded by OnHit; while it is null, hits are dropped without
    /// effect.
    /// </summary>
    OnHitProjectile hit_callback = null;
    //===============================================
    // 弾のダメージ計算を行うか
    //===============================================
    bool is_enable_damage_calculate = false;

    /// <summary>
    /// Live projectiles. Entries are added by emit_player and emit_enemy and leave only through
    /// RemoveProjectile.
    /// </summary>
    List<ProjectileMelee> list_projectile = new List<ProjectileMelee>();

    /// <summary>
    /// Handed to each projectile this controller creates, as its owner_root.
    /// </summary>
    Transform owner_root;
    /// <summary>
    /// Scratch list that UpdateTransform reuses each frame to collect finished projectiles.
    /// </summary>
    List<ProjectileMelee> list_remove_melee = new List<ProjectileMelee>();

    public ProjectileController(Transform _owner_root)
    {
        owner_root = _owner_root;
 
    }

    /// <summary>
    /// Static, so the counter is shared by every controller instance; only create_unique_id changes
    /// it.
    /// </summary>
    static short current_used_unique_id = 0;

    //--------------------------------------------------
    public OperationUnitType OperationUnitType
    {
        get { return OperationUnitType.ProjectileController; }
    }
    //--------------------------------------------------
    public bool IsPublic
    {
        get { return true; }
    }
    //--------------------------------------------------
    public void SetReferences()
    {
    }

    public void SetEnableDamageCalculate(bool _enable)
    {
        is_enable_damage_calculate = _enable;
    }

    public void SetHitCallback(OnHitProjectile _hit_callback)
    {
        hit_callback = _hit_callback;
    }

    /// <summary>
    /// Called by a projectile when a hit should deal damage. The id handed to the callback depends
    /// on the owner: player shots pass playerShotUniqueId and enemy shots pass enemyActionUniqueId,
    /// so the callback can tie the hit back to the shot or action that made it.
    /// </summary>
    public void OnHit(ProjectileMelee _call_projectile,int _projectile_id, HitVolumeInfo _hit_info, Vector3 _hit_position, Vector3 _direction)
    {
        if (_call_projectile == null) return;

        short unique_id = _call_projectile.ownerType == ProjectileMelee.OwnerType.Player ? _call_projectile.playerShotUniqueId : _call_projectile.enemyActionUniqueId;
        if (hit_callback != null)
        {
            hit_callback(_projectile_id, _hit_info, _hit_position,_call_projectile.isAbyssDrive, unique_id, _call_projectile.playerAttackCalculator, _direction);
        }
    }

    /// <summary>
    /// Spawns a child of a live projectile. The base supplies the edit id, owner type, target, ids,
    /// calculator and scale, so the child inherits them and only the priority, position and
    /// rotation are new. A base with owner type Invalid spawns nothing.
    /// </summary>
    public void EmitProjectileDerive(EditProjectilePriority _priority, ProjectileMelee _base_projectile,
        Vector3 _pos, Quaternion _rot, FieldObjectId _object_id)
    {
        if (_base_projectile == null) return;

        //派生したのでこのスクリプトクラスだとどっちの派生かわかんないので一応IDを調べる
        int edit_id = _base_projectile.editId;
        ProjectileMelee.OwnerType type = _base_projectile.ownerType;
        switch (type)
        {
            case ProjectileMelee.OwnerType.Player:
                this.emit_player(_priority, edit_id, _pos, _rot, _base_projectile.isAbyssDrive, _base_projectile.targetTransform, _object_id, _base_projectile.playerShotUniqueId, _base_projectile.playerAttackCalculator);
                break;

            case ProjectileMelee.OwnerType.Enemy:
                this.emit_enemy(_priority, edit_id, _pos, _rot, _base_projectile.enemyActionUniqueId, _base_projectile.targetTransform, _base_projectile.Scale, _base_projectile.enmyPopId,_object_id);
                break;
        }
    }

    /// <summary>
    /// Fires a root player projectile from edit data. Returns false when no edit master exists for
    /// the id; otherwise returns the result of emit_player.
    /// </summary>
    public bool EmitProjectilePlayer(int _edit_projectile_id, Vector3 _position, Quaternion _rotation,
        bool _is_abyss_drive, FieldObjectId _target_enemy, FieldObjectId _target_player, PlayerAttackStatus _attack_status,FieldObjectId _object_id)
    {
        PlayerProjectileEditMaster edit_master = MasterDataManager.editProjectileData.GetPlayerData(_edit_projectile_id);
        if (edit_master == null) return false;

        // Stays 0 when damage calculation is disabled, so only controllers with it enabled draw
        // ids and send the shot packet.
        short edit_unique_id = 0;
        PlayerProjectileAttackDamageCalculator calculator = null;
        if (this.is_enable_damage_calculate)
        {
            edit_unique_id = ProjectileController.create_unique_id();

            if( SingletonDeletableMonoBehaviour<Field3DCommManager>.IsEntityInstance)
            {
                SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendShotBullet(Geo.Common.Packet.ShotType.Projectile, edit_unique_id, _edit_projectile_id);
            }
        }

        // The calculator is built whether or not damage calculation is enabled.
        calculator = new PlayerProjectileAttackDamageCalculator(edit_master.FormType,_attack_status);

        Transform target = null;
        // Enemy-targeted shots resolve the locked-on enemy and keep a null target if none is
        // found. Any other target type looks the target up among the field players.
        if (edit_master.TargetType == EditProjectileTarget.Enemy)
        {
            LockonTarget lockon_target = LockonTargetManager.FindTarget(_target_enemy);
            if (null != lockon_target)
            {
                target = lockon_target.transform;
            }
        }
        else
        {
            target = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.FindPlayerTarget(_target_player);
        }

        return this.emit_player(EditProjectilePriority.Root, _edit_projectile_id, _position, _rotation, _is_abyss_drive, target, _object_id, edit_unique_id, calculator);
    }

    /// <summary>
    /// Example: after a call returns 32700, the next call increments to 32701, which exceeds the
    /// limit, so the counter resets and that call returns 0; the call after it returns 1.
    /// </summary>
    static short create_unique_id()
    {
        ProjectileController.current_used_unique_id++;
        if (ProjectileController.current_used_unique_id > 32700)
        {
            ProjectileController.current_used_unique_id = 0;
        }
        return ProjectileController.current_used_unique_id;
    }

    bool emit_player(EditProjectilePriority _priority,
        int _edit_projectile_id, Vector3 _position, Quaternion _rotation, bool _is_abyss_drive,
        Transform _target_transform, FieldObjectId _object_id, short _edit_unique_id, PlayerProjectileAttackDamageCalculator _calculator)
    {
        ProjectileMelee melee = new ProjectileMelee(owner_root, _is_abyss_drive, _edit_unique_id, _calculator);
        bool result = melee.Initialize(_edit_projectile_id,_priority, this, _position, _rotation,_target_transform, 1.0f,_object_id);

        // Only projectiles whose Initialize succeeded are kept and updated.
        if (result == true)
        {
            list_projectile.Add(melee);
        }
        return result;
    }

    public void EmitProjectileEnemy(int _edit_projectile_id, Vector3 _position, Quaternion _rotation,
        short _action_unique_id, Transform _target_transform, float _scale, int _pop_id, FieldObjectId _object_id)
    {
        this.emit_enemy(EditProjectilePriority.Root, _edit_projectile_id, _position, _rotation, _action_unique_id, _target_transform, _scale,_pop_id,_object_id);
    }

    void emit_enemy(EditProjectilePriority _priority,
        int _edit_projectile_id, Vector3 _position, Quaternion _rotation, short _action_unique_id,
        Transform _target_transform, float _scale, int _pop_id, FieldObjectId _object_id)
    {
        // Enemy projectiles use the enemy constructor and the scale passed in, whereas emit_player
        // always initializes with scale 1.0.
        ProjectileMelee melee = new ProjectileMelee(owner_root, _action_unique_id, _pop_id);
        melee.Initialize(_edit_projectile_id, _priority, this, _position, _rotation, _target_transform, _scale, _object_id);

        list_projectile.Add(melee);
    }

    /// <summary>
    /// Must run once per frame. Projectiles derived during this pass are appended to
    /// list_projectile, and because Count is re-read on each iteration, they are updated in the
    /// same pass.
    /// </summary>
    public void UpdateTransform()
    {
        list_remove_melee.Clear();
        for (int i = 0; i < list_projectile.Count; i++)
        {
            ProjectileMelee melee = list_projectile[i];
            bool is_alive = melee.UpdateProjectile();
            if( false == is_alive)
            {
                list_remove_melee.Add(melee);
            }
        }

        //削除予定リストから一気に削除（最後の1個抜いた時に要素数が変わるとまずいので）
        for (int i = 0; i < list_remove_melee.Count; i++)
        {
            RemoveProjectile(list_remove_melee[i]);
        }
        list_remove_melee.Clear();
    }

    /// <summary>
    /// Called both from UpdateTransform and by a projectile on itself when a hit makes it
    /// disappear. If the target is not in the list, the list is left unchanged, but Destroy still
    /// runs on the target.
    /// </summary>
    public void RemoveProjectile(ProjectileMelee _remove_target)
    {
        if (_remove_target == null) return;

        list_projectile.Remove(_remove_target);
        _remove_target.Destroy();
    }
}
