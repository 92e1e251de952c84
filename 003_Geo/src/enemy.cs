/*
 * Represents one enemy and spawns its model through AsyncEnemyCreator, then attaches and
 * configures an EnemyController when the model arrives. Until the controller exists, spawn
 * position, rotation, broken parts, state and buffs are kept in fields. Move and buff requests
 * update those fields, and create_enemy_callback hands them to OnPopEvent. SetDead runs a
 * two-stage death, and Destroy unregisters the enemy and removes its object. The remaining classes
 * hold action data. EnemyActionData maps action ids to EnemyTaskData, each task holds ordered
 * EnemyActionPartData, and effect timelines are merged upward as parts and tasks are added.
 * FixAnimationNames gives each part an animation id and collects the name sets.
 */
using UnityEngine;
using System.Collections;
using Geo.Common;
using Geo.Common.Enemy;
using System.Collections.Generic;
using Geo.Common.GameParameter;
using Geo.Common.Packet;

/**
 * @class  Enemy
 * @brief  敵のクラス(Assetからの読込スクリプト)
 */
public class Enemy
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Enemy( EnemyID _enemy_id, int _pop_id, int _group_id, FieldObjectId _field_object_id )
	{
		// Only stores ids; nothing is loaded until Create.
		enemyId = _enemy_id;
		popId = _pop_id;
        groupId = _group_id;
		fieldObjectId = _field_object_id;
	}

	/// 敵データ取得
	public EnemyID enemyId{ get; private set; }
	/// 敵ポップID取得
	public int popId { get; private set; }
    public int groupId { get; private set; }
	public FieldObjectId fieldObjectId { get; private set; }
    public bool isDestroyed { get; private set; }

	/// <summary>
	/// 敵を生成します
	/// </summary>
	/// <returns>生成を開始できたらtrue</returns>
    public bool Create( Vector3 _position, float _rotation_y, EnemyPartsId[] _broken_parts_ids, CreateEnemyState _create_state, ResourceHolderManager _resource_holder_manager, BuffEvent _buff )
    {
        // Kept because the model may arrive later; create_enemy_callback passes these to
        // OnPopEvent.
        this.position = _position;
        this.rotation_y = _rotation_y;
        this.broken_parts_ids = _broken_parts_ids;
        this.create_state = _create_state;
        if( null != _buff )
        {
            // A null buff leaves the empty array from the field initializer.
            this.a_buff_event = _buff.ToArray();
        }

        // False when AsyncEnemyCreator rejects the request (for example pop id 0 or no model
        // path); when the model is cached, the callback has already run by the time this returns.
        return AsyncEnemyCreator.Create(this.enemyId, this.create_enemy_callback, this.popId, this.groupId, _resource_holder_manager );
    }

    /** @brief 敵を移動 */
    public void RequestMove( Vector3 _position,  float _rotation_y )
    {
        // Before the controller exists, a move request only replaces the spawn position and
        // rotation, so the enemy appears at the latest requested place.
        if( null == enemy_controller )
        {
            this.position = _position;
            this.rotation_y = _rotation_y;
            return;
        }

        enemy_controller.RequestMoveEventPacket( ref _position, _rotation_y );
    }

    public void RequestMoveAction( DashStateRequestEvent _dash_state_request_event )
    {
        if( null == enemy_controller )
        {
            return;
        }

        var __action_id = _dash_state_request_event.EnemyActionId;
        // The packet arrays are read as x, y, z at indexes 0 to 2, so each needs at least three
        // elements.
        var __start_position = new Vector3Bridge( _dash_state_request_event.CurrentPosition[0], _dash_state_request_event.CurrentPosition[1], _dash_state_request_event.CurrentPosition[2] );
        float __start_rotation_angle = _dash_state_request_event.CurrentRotationAngleY;
        var __end_position = new Vector3Bridge( _dash_state_request_event.Destination[0], _dash_state_request_event.Destination[1], _dash_state_request_event.Destination[2] );
        float __end_rotation_angle = _dash_state_request_event.EndRotationAngleY;
        var __move_time_sec = (float)_dash_state_request_event.MoveTimeSec;
        var __rotation_time_sec = (float)_dash_state_request_event.RotationTimeSec;
        var __alert_level = _dash_state_request_event.AlertLevel;
        var __action_unique_id = _dash_state_request_event.ActionUniqueId;

        enemy_controller.RequestMoveAction(
            __action_id, __alert_level, __start_position, __start_rotation_angle, __move_time_sec, __end_position, __end_rotation_angle, __rotation_time_sec, __action_unique_id );
    }

    /** @brief バフ効果をエネミーに流す */
    internal void DivideBuff( ModifiedBuff[] _dict_buff )
    {
        // Stored even when a controller exists, so a spawn still pending starts with the most
        // recent buffs.
        this.a_buff_event = _dict_buff;

        if( null == enemy_controller )
        {
            return;
        }

        enemy_controller.DivideBuff( _dict_buff );
    }

    /**
     * @brief  敵の死亡処理を行う
     * @param  _state : ExitStateなどの差分
     */
    public void SetDead( EnemyManager.DeadState _state )
    {
        switch( _state )
        {
        case EnemyManager.DeadState.Dead_1st:
            if( null == enemy_controller )
            {
                // An enemy that dies before its model loads is recorded as Dead, and that state is
                // passed to OnPopEvent when the model arrives.
                this.create_state = CreateEnemyState.Dead;
            }
            else
            {
                // Visibility is initialized first if it has not finished, before the death motion
                // is requested.
                if( !enemy_controller.isFinishVisibleInisialize )
                {
                    enemy_controller.SetVisibleInitialize( true );
                }

                enemy_controller.RequestState( EnemyActionID.DEAD,			// モーションの指定.
                                               Vector3.zero,				// 指定位置.
                                               FieldObjectId.InvalidFieldObjectId,		// 衝突フィールドオブジェクトID
                                               false, 0, -1f );	           // 移動フラグがOffの場合にモーションのブレンド時間の指定.


                //敵死亡のタイミングでヒットチェック、攻撃候補から除外する
                //PlayerのcurrentTarget関連を設定変更せずにhittarget選定だけ回避すれば良いので敵本体では扱わせない
                enemy_controller.SetUIStatus( 0.0f, MinimapEnemyStateType.Dead );

                // Removed so lock-on can no longer select the dead enemy.
                LockonTargetManager.RemoveTarget( fieldObjectId );
            }

            break;
        case EnemyManager.DeadState.Exit_2nd:
            if( null == enemy_controller )
            {
                // Without a controller, Destroy marks isDestroyed so a model that arrives later is
                // discarded in create_enemy_callback.
                this.Destroy(false);
            }
            else
            {
                // With a controller, the object is not destroyed here; it is put into the vanish
                // state instead.
                enemy_controller.SetVanishState();
            }
            break;
        }

        // Runs for every stage value, including one that matches no case.
        SingletonMonoBehaviour<TutorialManager>.Instance.OnEnemyDead( _state, groupId );

    }

    private void create_enemy_callback( GameObject _game_obj, Puppeteer _puppeteer, EnemyID _enemy_id, int _pop_id, int _group_id )
    {
        if( null == _game_obj || null == _game_obj )
        {
            return;
        }

        if( null == _puppeteer )
        {
            return;
        }

        // Handles a Destroy that happened while loading: the new instance is removed at once and
        // no controller is created.
        if (this.isDestroyed)
        {
            UnityEngine.Object.DestroyImmediate( _game_obj ); // Destroyしなくても大丈夫だと思いたい。
            return;
        }

        // Activates the object that AsyncEnemyCreator left inactive.
        _game_obj.SetActive( true );

        // Parented under the EnemyManager object.
        _game_obj.transform.parent = SingletonDeletableMonoBehaviour<EnemyManager>.Instance.transform;
        enemy_controller = _game_obj.AddComponent<EnemyController>();

        if( null == enemy_controller )
        {
			UnityEngine.Object.DestroyImmediate( _game_obj ); // Destroyしなくても大丈夫だと思いたい。
            return;
        }

        // 当たり判定情報を一回リストに突っ込むように変更 at 2014/07/15
        SingletonDeletableMonoBehaviour<EnemyManager>.Instance.RegisterCollisionParameter( enemy_controller.collisionParameter );

        // Connects the Puppeteer from the creator with the controller's animation.
        enemy_controller.AttachAnimationWrapper(_puppeteer);  //puppeteerとAnimationのアタッチ

        // These ids come back through AsyncEnemyCreator unchanged, so they match this enemy's own
        // ids.
        enemy_controller.SetCreationId( _enemy_id, _pop_id, _group_id );

        var __character_controller = _game_obj.GetComponent<CharacterController>();
        bool __result = EnemyManager.InitCharacterControllerAndGameObject( __character_controller, _enemy_id, enemy_controller );

        // ダミーイベント情報作成
        enemy_controller.OnPopEvent( position, rotation_y, broken_parts_ids, create_state, fieldObjectId, a_buff_event );

        // Set after OnPopEvent.
        enemy_controller.SetCollision( _enemy_id );

        // ミニマップでの敵情報更新(コントローラ側の_eventで取得するので後に)
        SingletonMonoBehaviour<UIBtlMinimap>.Instance.SetEnemy( enemy_controller );
    }

    /** @brief  敵を破棄 */
    public void Destroy( bool _is_immediate )
    {
        // Set before the null check so a creation still in progress is discarded when its callback
        // arrives.
        isDestroyed = true;
        if( null == enemy_controller )
        {
            return;
        }

        // Reverses the registrations made in create_enemy_callback and in the lock-on manager.
        SingletonDeletableMonoBehaviour<EnemyManager>.Instance.UnRegisterCollistionParameter( enemy_controller.collisionParameter ); // 当たり判定情報削除.

        LockonTargetManager.RemoveTarget( fieldObjectId );

        if( _is_immediate )
        {
            UnityEngine.Object.DestroyImmediate( enemy_controller.gameObject );
        }
        else
        {
            UnityEngine.Object.Destroy( enemy_controller.gameObject );
        }

        // Cleared so later calls take their no-controller paths.
        enemy_controller = null;
    }

    /** @brief エネミー本体 */
    public EnemyController enemyController
    {
        get{ return enemy_controller; }
    }

    /** @brief エネミーコントローラ実体 */
    EnemyController enemy_controller = null;

    /// <summary>
    /// Never assigned in this class; Create forwards its manager straight to AsyncEnemyCreator.
    /// </summary>
    ResourceHolderManager	resource_holder_manager = null;

    /** @brief  定義されたモデルのゲームオブジェクト */
    GameObject game_object = null;

    Vector3 position;
    float rotation_y;
    EnemyPartsId[] broken_parts_ids;
    CreateEnemyState create_state;
    ModifiedBuff[] a_buff_event = new ModifiedBuff[ 0 ];
}// class Enemy

public class EnemyActionData
{
    /// <summary>
    /// Compared with == and hashed as the action id's int value through DicComparer.
    /// </summary>
    private Dictionary<EnemyActionID, EnemyTaskData> dic_task_data = new Dictionary<EnemyActionID, EnemyTaskData>( new DicComparer() );

    /// <summary>
    /// Union of every task's name sets, filled by FixAnimationNames.
    /// </summary>
    HashSet<EnemyAnimationNameSet> hash_animation_name_set = new HashSet<EnemyAnimationNameSet>();
    /// <summary>
    /// Accumulates the effect timelines of every task accepted by AddTaskData.
    /// </summary>
    EffectTimeLineResource effect_time_line_resource = new EffectTimeLineResource();
    /// 敵データ取得
    public EnemyID enemyID { get; private set; }

    public EffectTimeLineResource effectTimeLineResource
    {
        get { return effect_time_line_resource; }
    }

    private class DicComparer : IEqualityComparer<EnemyActionID>
    {
        public bool Equals( EnemyActionID _a, EnemyActionID _b )
        {
            return _a == _b;
        }

        public int GetHashCode( EnemyActionID _type )
        {
            // Equal ids cast to equal ints, so equal keys always share a hash.
            return (int)_type;
        }
    }

	public EnemyActionData(EnemyID _enemyID)
	{
        this.enemyID = _enemyID;
    }

    public EnemyTaskData GetTaskData( EnemyActionID _actionID )
    {
        EnemyTaskData __task_data;
        // Returns null for an action with no task.
        if( dic_task_data.TryGetValue( _actionID, out __task_data ) )
        {
            return __task_data;
        }

        return null;
    }

    public void AddTaskData( EnemyActionID _enemy_action_id, EnemyTaskData _enemy_task_data )
    {
        if( null == _enemy_task_data )
        {
            return;
        }

        // A duplicate action id keeps the first task; the second is dropped and its effects are
        // not merged.
        if( dic_task_data.ContainsKey( _enemy_action_id ) )
        {
            var __value = 0;
            if( null != this.enemyID )
            {
                __value = this.enemyID.GetSpecies();
            }
            return;
        }

        dic_task_data.Add( _enemy_action_id, _enemy_task_data );
        effect_time_line_resource.Merge( _enemy_task_data.effectTimeLineResource );
    }

    /// <summary>
    /// Run after all AddTaskData calls; the first loop numbers each task's parts, and the second
    /// collects their name sets.
    /// </summary>
    public void FixAnimationNames()
    {
        foreach( var _task_data in this.dic_task_data )
        {
            _task_data.Value.FixPartAnimationNameForPlay(_task_data.Key);
        }

        foreach( var _task_data in this.dic_task_data )
        {
            var __animation_name_sets = _task_data.Value.GetAllAnimationNameSet();
            foreach( var _set in __animation_name_sets )
            {
                // EnemyAnimationNameSet does not override Equals, so duplicates are removed only
                // when they are the same instance.
                this.hash_animation_name_set.Add(_set);
            }
        }
    }

    public EnemyAnimationNameSet[] GetAllAnimationNameSet()
    {
        // Copies into a new array in the set's enumeration order.
        var __return = new EnemyAnimationNameSet[this.hash_animation_name_set.Count];
        this.hash_animation_name_set.CopyTo(__return);
        return __return;
    }
}// class EnemyActionData

public class EnemyTaskData
{
    List<EnemyActionPartData> list_part = new List<EnemyActionPartData>();
    EffectTimeLineResource effect_time_line_resource = new EffectTimeLineResource();

    public EnemyTaskData()
    {
    }

    public EnemyActionPartData[] actionDataSets
    {
        // A new array each time, so callers cannot change the part list through it.
        get{ return this.list_part.ToArray(); }
    }

    public EffectTimeLineResource effectTimeLineResource
    {
        get { return effect_time_line_resource; }
    }

    public void AddPartData( EnemyActionPartData _part )
    {
        this.list_part.Add( _part );

        // The part's effect timeline is merged when the part is added.
        this.effect_time_line_resource.Merge( _part.effectTimeLineResource );
    }

    /**
     * パーツ順にソートする
     */
    public void SortByType()
    {
        // Ascending by the part type's int value; this changes which part number each part
        // receives in FixPartAnimationNameForPlay.
        this.list_part.Sort( ( a, b ) => { return (int)a.partType - (int)b.partType; } );
    }

    public EnemyAnimationNameSet[] GetAllAnimationNameSet()
    {
        var __hash_set = new HashSet<EnemyAnimationNameSet>();

        foreach( var _action_part_data in this.list_part )
        {
            // Parts whose animation name is null or empty are left out.
            if( string.IsNullOrEmpty(_action_part_data.animationNameSet.animationNameResource) )
            {
                continue;
            }

            __hash_set.Add(_action_part_data.animationNameSet);
        }

        var __return = new EnemyAnimationNameSet[__hash_set.Count];
        __hash_set.CopyTo(__return);
        return __return;
    }

    /**
     * @fn  FixPartAnimationNameForPlay( EnemyActionID _action_id )
     * @brief パーツ番号を加えたアニメーションIDを、_action_idに対するタスクとして各パーツに設定する。
     * @param _action_id
     */
    public void FixPartAnimationNameForPlay( EnemyActionID _action_id )
    {
        // The list index becomes the part number, so after sorting the first part gets 0, the
        // second gets 1, and so on.
        for( int i = 0; i < this.list_part.Count; ++i )
        {
            var _part = this.list_part[i];
            _part.animationNameSet.SetAnimationID( _action_id, i );
        }
    }
}

public class EnemyActionPartData
{
    List<EffectParameter> list_effect = new List<EffectParameter>();
    EffectTimeLineResource effect_time_line_resource = new EffectTimeLineResource();

    public EnemyActionPartData( string _animationName, EnemyActionPartType _type, float _buffer, bool _is_use_base_rig, bool _enable_push_back, float[] _animation_move )
    {
        this.animationNameSet = new EnemyAnimationNameSet(_animationName, _is_use_base_rig);
        this.partType    = _type;
        this.bufferValue = _buffer;
        this.enablePushBack = _enable_push_back;

		// Only arrays with at least three entries set the move; otherwise animationMove stays
		// Vector3.zero.
		if( _animation_move != null )
		if( _animation_move.Length > 2 )
		{
			this.animationMove = new Vector3( _animation_move[0], _animation_move[1], _animation_move[2] );
		}
    }

    /// AnimationNameSet
    public EnemyAnimationNameSet animationNameSet { get; private set; }
    /// EnemyPart
    public EnemyActionPartType partType { get; private set; }
    /// BufferValue
    public float bufferValue { get; private set; }
    /// 攻撃が当たった際の衝突予測が有効か
    public bool enablePushBack { get; private set; }
    /// animationMove
    public Vector3 animationMove { get; private set; }
    public Vector3 AnimationMoveIgnoreDown
    {
        get
        {
            // Keeps y only when it is positive: (1, 2, 3) stays the same, while (1, -2, 3) becomes
            // (1, 0, 3).
            return 0f < this.animationMove.y ? this.animationMove : new Vector3( this.animationMove.x, 0f, this.animationMove.z );
        }
    }
    /// EffectParameters
    public EffectParameter[] effectSets
    {
        get{ return this.list_effect.ToArray(); }
    }

    public EffectTimeLineResource effectTimeLineResource
    {
        get { return this.effect_time_line_resource; }
    }

    /// CollisionParameters
    public CollisionTimeLineMaster[] collisionData { get; private set; }
    /**
     * @brief  当たり判定タイムラインを設定する。
     * @param  _data 出力された当たり判定
     */
    public void SetCollisionData( CollisionTimeLineExportData[] _data )
    {
        if( null == _data )
        {
            return;
        }

        // A null array leaves collisionData as it was, which is null if it was never set;
        // otherwise each exported entry is wrapped in its own CollisionTimeLineMaster.
        this.collisionData = new CollisionTimeLineMaster[_data.Length];
        for( int i = 0; i < _data.Length; ++i )
        {
            this.collisionData[i] = new CollisionTimeLineMaster( _data[i] );
        }
    }

    /**
     * @brief  エフェクト情報を加える。
     * @param  _effect エフェクトタイムラインのデータ
     */
    public void AddEffectData( EffectParameter _effect )
    {
        list_effect.Add( _effect );

        // Each effect is also registered with this part's timeline resource, which AddPartData
        // merges into its task.
        effect_time_line_resource.RegisterEffectParameter( _effect );
    }

    /**
     *  エフェクト情報を時間でソートする
     */
    public void SortEffectData()
    {
        // Orders effects by ascending eventTime; only the list order changes.
        this.list_effect.Sort( (EffectParameter a, EffectParameter b)=> { return a.eventTime.CompareTo( b.eventTime ); } );
    }
}// class EnemyActionPartData

/// <summary>
/// Has no Equals or GetHashCode override, so hash sets compare these by reference.
/// </summary>
public class EnemyAnimationNameSet
{
    public EnemyAnimationNameSet( string _animationName, bool _isUseBaseRig )
    {
        this.animationNameResource = _animationName;
        this.isUseBaseRig = _isUseBaseRig;
    }

    public string animationNameResource { get; private set; }
    /// IDで実際に再生する名前
    public int animationID { get; private set; }

    public bool isUseBaseRig { get; private set; }

    public void SetAnimationID( EnemyActionID _action_id, int _part_number )
    {
        // The id combines the action and the part's index within its task.
        this.animationID = EnemyAnimationIDUtility.CalcID( _action_id, _part_number );
    }
}
