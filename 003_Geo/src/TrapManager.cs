/*
 * Keeps the traps placed in the field alive. TrapManager maps each trap item type to an effect
 * name, sound id and loop flag, creates one TrapObject per Play call from trap master data, ticks
 * them all in Update, and drops any that have stopped playing. Each TrapObject spawns its effect,
 * an optional sound and a sphere trigger, reports hits on enemies or on the local player as
 * collision packets, and ends itself once its master lifeTime has passed. Removal always goes
 * through Destroy first, and the list entry is dropped on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapManager
{

    /// <summary>
    /// Only trap types with an entry here can be placed. Play returns false for any other type,
    /// None included.
    /// </summary>
    Dictionary<ItemTrapType, TrapEffectParameter> dic_trap_effect_param = new Dictionary<ItemTrapType, TrapEffectParameter>() {};

    public TrapManager()
    {
        dic_trap_effect_param.Clear();

        dic_trap_effect_param.Add(ItemTrapType.Venom, new TrapEffectParameter("ef_i_venomtrap_Set", 0, true));
        dic_trap_effect_param.Add(ItemTrapType.Hold, new TrapEffectParameter("ef_i_holdtrap_Set", 0, true));
        dic_trap_effect_param.Add(ItemTrapType.Bind, new TrapEffectParameter("ef_i_houshintrap_Set", 0, true));
        dic_trap_effect_param.Add(ItemTrapType.RestoreBall, new TrapEffectParameter("ef_i_healingball", 0, true));
        dic_trap_effect_param.Add(ItemTrapType.RestorePost, new TrapEffectParameter("ef_i_healpillar", 0, true));
        // StunGrenade is the only entry with looping off, so TrapObject.Destroy leaves its effect
        // in place instead of removing it.
        dic_trap_effect_param.Add(ItemTrapType.StunGrenade, new TrapEffectParameter("ef_i_stangrenade", 0, false));
        dic_trap_effect_param.Add(ItemTrapType.BurstBall, new TrapEffectParameter("ef_i_burstball", 0, true));
        dic_trap_effect_param.Add(ItemTrapType.BurstPost, new TrapEffectParameter("ef_i_burstpillar", 0, true));
    }

    /// <summary>
    /// Preloads the SE of each entry with a nonzero sound id. Zero means no sound, which matches
    /// TrapObject playing a sound only for ids above 0.
    /// </summary>
    public void LoadSE()
    {
        foreach (TrapEffectParameter param in dic_trap_effect_param.Values)
        {
            if (0 == param.soundID)
            {
                continue;
            }

            SingletonMonoBehaviour<SoundManager>.Instance.LoadResource(SoundManager.SoundType.SE, param.soundID);
        }
    }

    class TrapEffectParameter
    {
        public TrapEffectParameter(string _effect_name, int _sound_id, bool _is_loop_effect)
        {
            effectName = _effect_name;
            soundID = _sound_id;
            isLoopEffect = _is_loop_effect;
        }

        public string effectName { get; private set; }
        public int soundID { get; private set; }
        public bool isLoopEffect { get; private set; }
    }

    #region Update

    List<TrapObject> list_trap = new List<TrapObject>();

    /// <summary>
    /// Scratch list reused every frame. It collects finished traps during the tick so they can be
    /// removed afterwards.
    /// </summary>
    List<TrapObject> list_remove_trap = new List<TrapObject>();

    public void Update()
    {
        if( 0 >= list_trap.Count ){
            return;
        }

        // A trap's own Update may end it when its lifetime runs out. Finished traps are collected
        // and removed only after this loop, because removing them while indexing forward would
        // skip the next trap.
        for( int i=0; i<list_trap.Count; ++i ){
            TrapObject trap = list_trap[ i ];

            trap.Update();

            // 罠の動作が終了を確認して削除.
            if( false == trap.isPlaying ){
                list_remove_trap.Add( trap );
            }
        }

        if( 0 >= list_remove_trap.Count ){
            return;
        }
        for( int i=0; i<list_remove_trap.Count; ++i ){
            TrapObject trap = list_remove_trap[ i ];
            list_trap.Remove (trap );
        }
        // Cleared so the next frame does not try to remove the same traps again.
        list_remove_trap.Clear();
    }

    #endregion

    #region TrapCalc

    /// <summary>
    /// Returns false and creates nothing when the master id is unknown or its trap type has no
    /// entry here. Duplicate pop ids are accepted, and Remove then acts on the first one added.
    /// </summary>
    public bool Play( int _trap_pop_id, int _trap_master_id, Vector3 _position, float _rotation_y, Geo.Common.FieldObjectId _owner_id )
    {
        TrapMasterData trap_master = Singleton<TrapMasterDataManager>.Instance.Find(_trap_master_id);
        if( null == trap_master ){
            return false;
        }

        TrapEffectParameter effect_param;
        if( false == dic_trap_effect_param.TryGetValue(trap_master.itemTrapType, out effect_param ) ){
            return false;
        }

        TrapObject trap = new TrapObject(_trap_pop_id,
                                         _position,
                                         _rotation_y, 
                                         _owner_id, 
                                         trap_master,
                                         effect_param.effectName, 
                                         effect_param.soundID,
                                         effect_param.isLoopEffect );
        list_trap.Add(trap);
        return true;
    }

    public bool Remove( int _trap_pop_id )
    {
        // Only stops the trap. It stays in list_trap until the next Update sees isPlaying false.
        TrapObject trap = list_trap.Find((TrapObject _trap) => { return _trap.trapPopId == _trap_pop_id; });
        if( null == trap ){
            return false;
        }

        trap.Destroy();
        return true;
    }

    // 回復罠が存在するかどうか
    public bool IsExistRestoreTrap()
    {
        // A trap counts here while it is still in the list, which includes one already destroyed
        // but not yet dropped by Update.
        TrapObject trap = list_trap.Find ((TrapObject _trap) => { return _trap.ItemTrapType == ItemTrapType.RestoreBall || _trap.ItemTrapType == ItemTrapType.RestorePost; } );
        return (null != trap);
    }

    // 全ての罠を消去
    public void RemoveAll()
    {
        // Every trap is destroyed, but the list is emptied only over the next Update.
        foreach( TrapObject trap in list_trap )
        {
            trap.Destroy();
        }
    }
    #endregion
}

public class TrapObject
{
    /// <summary>
    /// DERAY_FRAME of 1 with the counter starting at 0: the first Update raises the counter to 1,
    /// and the second sees 1 &lt;= 1 and clears is_first_frame. Until then, the owner does not
    /// trigger its own player-targeting trap.
    /// </summary>
    const int DERAY_FRAME = 1;
    int deray_count_frame = 0;

    //------------------------------
    public bool isPlaying{ get; private set; }
    public ItemTrapType ItemTrapType
    {
        // Returns None when no master was given, as happens when the constructor exits early.
        get { return (null != trap_master) ? trap_master.itemTrapType : ItemTrapType.None; }
    }
    public int trapPopId{ get; private set; }

    float current_time = 0.0f;

    TrapMasterData trap_master = null;

    // 生成したエフェクト.
    int effect_id = 0;

    // 当たり判定.
    LocationCollision collision = null;

    bool is_first_frame = true; // 最初のフレームかどうか

    Geo.Common.FieldObjectId owner_id = Geo.Common.FieldObjectId.InvalidFieldObjectId;

    /// <summary>
    /// Enemy ids already reported by this trap, so each enemy is hit at most once per trap.
    /// </summary>
    List<int> list_hit_ids = new List<int>();

    bool is_loop_effect;

    public TrapObject(int _trap_object_id, Vector3 _position,float _rotation_y, Geo.Common.FieldObjectId _owner_id, TrapMasterData _master, string _effect_name, int _se_id ,bool _is_loop_effect)
    {
        // With a null master, nothing is spawned and isPlaying stays false, so the manager drops
        // the trap on its next Update.
        if( null == _master ){
            return;
        }

        trap_master = _master;
        is_loop_effect = _is_loop_effect;

        Quaternion rotation = Quaternion.Euler(0, _rotation_y, 0);

        // This local shadows the field of the same name. Its value is stored into the field near
        // the end of the constructor, and Destroy uses that field.
        int effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(_effect_name, null, _position, rotation, false, 1f);

        SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(effect_id);

        // Only positive sound ids play. With the current table all ids are 0, so no SE plays here.
        if( 0 < _se_id ){
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(_se_id, 0, false, _position );
        }

        owner_id = _owner_id;

        bool is_skip_collision = false;
        // Enemy-targeting traps owned by another player get no trigger at all, so their enemy hits
        // are sent only by the client whose player owns the trap.
        if( true == _owner_id.isPlayerId ){
            // 自分じゃないかどうか
            if( _owner_id.toPlayerId != SingletonMonoBehaviour<GameManager>.Instance.controlPlayerId ){
                if( TrapTargetType.Enemy == trap_master.targetType ){
                    is_skip_collision = true;
                }
            }
        }

        if( false == is_skip_collision ){
            // A sphere trigger sized by the master Radius, at the trap's position and rotation.
            // on_trigger_enter receives every entry.
            LocationCollisionParameter param = new LocationCollisionParameter(LocationColliderType.Sphere, _master.Radius, 0, 0);

            GameObject hit_object = new GameObject();
            collision = hit_object.AddComponent<LocationCollision>();
            collision.EmitCollision(on_trigger_enter, param, _position, Quaternion.Euler(new Vector3(0, _rotation_y, 0)));
        }

        current_time = 0.0f;

        trapPopId = _trap_object_id;

        this.effect_id = effect_id;

        isPlaying = true;
    }

    void on_trigger_enter(Collider _collider, Vector3 _position)
    {
        if( null == trap_master ){
            return;
        }

        // Colliders that do not map to a hit volume are ignored.
        HitVolumeInfo hit_volume = SingletonDeletableMonoBehaviour<FieldManager>.Instance.CheckHitVolume(_collider.transform);
        if (null == hit_volume)
        {
            return;
        }

        // トドメを刺した直後なら、衝突させない.
        if (false == hit_volume.isPlayer && SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance && !SingletonDeletableMonoBehaviour<EnemyManager>.Instance.IsCanHit(hit_volume.Id))
        {
            return;
        }

        switch (trap_master.targetType)
        {
            case TrapTargetType.Enemy:
                {
                    if( true == hit_volume.isPlayer ){
                        return;
                    }

                    // 既に当たったIDなら何もしない.
                    if( true == list_hit_ids.Contains(hit_volume.Id) ){
                        return;
                    }

                    // Beyond having a collider, the trap must be owned by a player controlled on
                    // this client and not by another player or an APC, or no enemy hit is sent.
                    if( false == owner_id.isPlayerId ){
                        return;
                    }

                    PlayerController target = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(owner_id);
                    if( null == target ){
                        return;
                    }
                    if( true == target.isOtherPlayerOrApc ){
                        return;
                    }

                    Geo.Common.Packet.FieldObjectCollided collide_data = new Geo.Common.Packet.FieldObjectCollided();
                    collide_data.Type = Geo.Common.Packet.CollidedType.InformHit;

                    collide_data.FromFieldObjectType = Geo.Common.FieldObjectType.Trap;
                    collide_data.FromFieldObjectIdParameter = trapPopId;

                    collide_data.ToFieldObjectType = Geo.Common.FieldObjectType.Enemy;
                    collide_data.ToFieldObjectIdParameter = hit_volume.Id;

                    collide_data.EnemyPartsId = hit_volume.partsId;

                    SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(collide_data);

                    // Recorded after sending, so later entries of the same enemy id are skipped by
                    // the Contains check above.
                    list_hit_ids.Add(hit_volume.Id);
                }
                break;

            case TrapTargetType.Player:
                {
                    // Player-targeting traps report only hits on the local player. Unlike enemy
                    // hits, repeated entries are not filtered by id.
                    if( false == hit_volume.isPlayer ){
                        return;
                    }

                    Geo.Common.FieldObjectId target_id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(hit_volume.Id);
                    PlayerController target = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(target_id);
                    if( null == target ){
                        return;
                    }
                    if( true == target.isOtherPlayerOrApc ){
                        return;
                    }

                    // 投げたプレイヤーかつ、生成時は処理をスキップ.
                    if( owner_id.toPlayerId == target.PlayerId && true == is_first_frame ){
                        return;
                    }

                    Geo.Common.Packet.FieldObjectCollided collide_data = new Geo.Common.Packet.FieldObjectCollided();
                    collide_data.Type = Geo.Common.Packet.CollidedType.InformHit;

                    collide_data.FromFieldObjectType = Geo.Common.FieldObjectType.Trap;
                    collide_data.FromFieldObjectIdParameter = trapPopId;

                    collide_data.ToFieldObjectType = Geo.Common.FieldObjectType.Player;
                    // The hit volume's id is a player id, so it is converted to a field object id
                    // before being sent.
                    collide_data.ToFieldObjectIdParameter = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(hit_volume.Id).Value;

                    SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.SendCollideHit(collide_data);
                }
                break;
        }
    }

    public void Update()
    {
        if( false == isPlaying ){
            return;
        }

        // Updates the owner-skip counter (see DERAY_FRAME) before the lifetime check, so the count
        // advances every frame the trap plays.
        if( true == is_first_frame ){
            if( DERAY_FRAME <= deray_count_frame ){
                is_first_frame = false;
            } else {
                ++deray_count_frame;
            }
        }

        // Adds the frame time in seconds. Once the total reaches the master lifeTime, Destroy
        // runs; for example, a lifeTime of 5 at 60 fps ends after about 300 frames.
        current_time += Time.deltaTime;
        if( current_time < trap_master.lifeTime ){
            return;
        }

        Destroy();
    }

    /// <summary>
    /// Destroys the trigger object and, for looping effects only, removes the effect. Setting
    /// isPlaying to false is what makes the manager drop the trap and makes Update return early.
    /// </summary>
    public void Destroy()
    {
        if( null != collision ){
            GameObject.Destroy(collision.gameObject);
        }
        if( true == is_loop_effect ){
            SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove(effect_id);
        }
        isPlaying = false;
    }
}
