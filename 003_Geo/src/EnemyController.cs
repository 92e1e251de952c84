/*
 * Drives one enemy's client-side presence. It takes spawn, relogin, movement and action requests,
 * passes them to an EnemyStateHandler, and keeps the model, hit volume, lock-on targets, buffs and
 * shadow in step. Spawn data can arrive before Start has created the state handler, so OnPopEvent
 * and InitRelogin either apply it through init_pop_state or park it in the reserve fields, and
 * Start replays those once. Each frame Update advances the state handler, turns any pending
 * move_info into rotate or move requests, caches the puppeteer's delta move and updates the
 * shadow. LateUpdate then moves projectiles and the hit volume. Ground placement casts a downward
 * ray from above the point, filtered to the layers this object's layer collides with.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Geo;
using Geo.Common;
using UnityEngine;

/// <summary>
/// Setup order matters. AttachAnimationWrapper must run before Start, because Start builds the
/// state handler from the puppeteer and registers callbacks on it. SetCreationId should also come
/// first, so that enemy_unique_setting sees masterId. SetLayerMask needs the CharacterController
/// that Awake adds.
/// </summary>
public class EnemyController:MonoBehaviour
{
	# region コライダー位置調整の定義
	// [memo] CharacterControllerが球であることを前提に処理値を求めているので、コライダー変更の際は調整の対象になる
	private static readonly float ADD_POSITIO0N_Y=500f;	// このオフセット高さからRayを飛ばす（CCの中央よりやや上。頂点からではない。特にRideableを底辺にするには、ある程度高い位置から飛ばさないとならない。）
	/// <summary>
	/// Name of a direct child, found with FindChild in Awake. Its HitVolumeCreator supplies the hit
	/// volume.
	/// </summary>
	private const string path_hit_volume_creator="hit_volume";
	/// <summary>
	/// Direct child found with transform.Find in OnPopEvent. Its LockonTargetCreater builds the
	/// lock-on targets.
	/// </summary>
	private const string PATH_LOCKON_TARGET="lockon_target";
	/// <summary>
	/// Searched recursively by GetCollisionPos, which falls back to the root position when no child
	/// has this name.
	/// </summary>
	private const string PATH_COLLISION_POS="Center_point";
	# endregion

	# region クラス定数
	/// <summary>
	/// Degrees. When the remaining yaw to a move destination is within ±15, update_path_positions
	/// snaps the rotation instead of requesting a turn action.
	/// </summary>
	private const float DONT_ROTATE_MIN_ANGLE=15.0f;
	private const float GROUNDED_VERTICAL_SPEED_METER_SEC=1000.0f;
	/// <summary>
	/// DamagePosition shifts the point sideways by a random amount in the range -75 to 75.
	/// </summary>
	private const float RIGHT_DIST_RANGE_CM=75.0f;
	/// <summary>
	/// Value stored in dic_superimpose_buff when an effect is stopped. SetSuperimposeBuffEffect
	/// reads any 0 as "no effect running".
	/// </summary>
	private const int INVALID_EFFECT_ID=0;
	/// <summary>
	/// Cast to EnemyActionID and returned by CurrentState while the state handler does not exist
	/// yet.
	/// </summary>
	private const int ERROR_STATE_HANDLER_IS_NULL=-1;
	/// <summary>
	/// Keys for dic_superimpose_buff. Each value picks its own effect name and its bone and offset
	/// from buff_effect_data.
	/// </summary>
	public enum SuperimposeBuffType:int{
		Venom=0,
		SealGod=1,
		DecreaseDefense=2,
	}
	# endregion
	# region メンバ
	Puppeteer puppeteer = null;
	FieldObjectId field_object_id=FieldObjectId.InvalidFieldObjectId;
	/// <summary>
	/// Created in Start and null before that. Request methods either return early or, for spawn
	/// data, use the reserve fields until it exists.
	/// </summary>
	private EnemyStateHandler state_handler=null;
	EnemyID master_id;
	int pop_id;
	int pop_group_id;
	/// <summary>
	/// These three ids are written only by SetCreationId.
	/// </summary>
	public EnemyID masterId{get{
			return master_id;
		}}
	public int popId{get{
			return pop_id;
		}}
	public int popGroupId{get{
			return pop_group_id;
		}}
	/// <summary>
	/// Reads the puppeteer, so it needs AttachAnimationWrapper to have run first.
	/// </summary>
	public bool isDisablePushBack{get{ // サーバから送られてくるイベント防止フラグを参照する。
			return puppeteer.IsDisablePushBack;
		}
	}
	/// <summary>
	/// The reserve fields hold pop parameters received before Start. is_reserve tells Start to
	/// replay them once through init_pop_state and then clear the flag.
	/// </summary>
	Vector3 reserve_pop_position=Vector3.zero;
	bool is_reserve=false;
	float reserve_pop_rot_y=0f;
	Geo.Common.Enemy.EnemyPartsId[] reserve_array_broken_parts;
	Geo.Common.Packet.ModifiedBuff[] reserve_array_buff;
	CreateEnemyState reserve_create_state;
	//---------------------------------------------------------
	// 座標更新
	# region 座標更新
	CharacterController chara_ctrl;
	/// <summary>
	/// Maps a part index to its damage bone. A null value means the part has no usable bone, and
	/// DamagePosition then uses the root position.
	/// </summary>
	Dictionary<int,Transform> dic_damage_bone=new Dictionary<int, Transform>();
	/// <summary>
	/// Filled by SetLayerMask. While it is still 0, the ground rays match no layer and positions
	/// are returned unchanged.
	/// </summary>
	LayerMask layerMask;
	float current_move_speed_psec;
	# endregion
	//---------------------------------------------------------
	// 頭のフラグ制御
	# region 頭のフラグ制御
	public FieldObjectId ownFieldObjectId{
		get{
			return field_object_id;
		}
	}
	# endregion
	//---------------------------------------------------------
	// 壊れたモデルを表示する
	# region 壊れたモデルを表示する
	private Dictionary<string, EnemyPartBreakMeshes> dictionary_part_break_meshes;
	/// <summary>
	/// Broken part ids stored as byte values. The hit-volume coroutine replays them onto a volume
	/// registered later, and GetResistanceData checks them.
	/// </summary>
	List<int> list_break_parts=new List<int>();
	/// <summary>
	/// Name-to-transform cache, filled once on the first FindChildTransform call.
	/// </summary>
	private Dictionary<string, Transform> dic_child_transform=new Dictionary<string, Transform>();

	# endregion
	//---------------------------------------------------------
	// モデル縮尺
	# region モデル縮尺
	public float modelScale{ get; private set;}
	# endregion
	public EnemyCollisionParameter collisionParameter{ get; private set;}
	//---------------------------------------------------------
	// 体力
	# region 体力
	public float hpRate{ get; private set;}
	public bool isDeadByHp{ get { return hpRate <= 0f; } }
	public Geo.Common.GameParameter.MinimapEnemyStateType minimapEnemyStateType{
		get;
		private set;
	}
	public bool reqRingAnime{get;set;}
	/// <summary>
	/// Runs in Awake and on every pop, so each spawn starts asleep on the minimap with full health.
	/// </summary>
	private void init_for_minimap(){
		minimapEnemyStateType=GameParameter.MinimapEnemyStateType.Sleep;
		hpRate=1f;
	}
	public void SetUIStatus(float _hp_rate,Geo.Common.GameParameter.MinimapEnemyStateType _minimap_state){
		// The rate is clamped into 0..1, so 1.3 becomes 1 and -0.2 becomes 0.
		hpRate=Mathf.Clamp(_hp_rate,0f,1f);
		minimapEnemyStateType=_minimap_state;
		// 消滅状態の場合は、体力を0にする
		if(hpRate>0f && GameParameter.MinimapEnemyStateType.Missing==minimapEnemyStateType){
			hpRate=0f;
		}
	}
	# endregion
	//---------------------------------------------------------
	// ロックオン対象
	# region ロックオン対象
	public float Radius{
		get {
			return chara_ctrl.radius;
		}
	}
	/// <summary>
	/// The root position raised by half the controller height. For a height of 200, the point sits
	/// 100 above the transform's origin.
	/// </summary>
	public Vector3 lockonPosition{
		get {
			var localv = transform.position;
			localv.y += chara_ctrl.height * 0.5f;
			return localv;
		}
	}
	public Transform lockonTransform{
		get {
			return transform;
		}
	}
	# endregion
	/// <summary>
	/// Set true by the Dead or Pop spawn states, or by the first RequestMoveAction or successful
	/// RequestAction. An Alive spawn that is not continuous resets it to false. While false, melee
	/// and projectile hits are ignored and lock-on targets stay in Standby.
	/// </summary>
	bool is_already_done_first_action=false;
	public bool isFinishVisibleInisialize{get{
			// 「接近」「拘束」の一回目以外の処理が行われた状態
			return is_already_done_first_action;
		}}
	LockonTarget[] array_lockon_target;
	# endregion

	// ---------------------------------------
	// プロパティ
	public Geo.Common.Enemy.EnemySize Size{ get { return masterId.size; } }
	/// <summary>
	/// Stores the ids, then reads the enemy master for model scale and resistance data. If no
	/// master entry exists, neither is changed. Buff effect data is always fetched by species. The
	/// part-bone map is filled only when part-break data exists for the species.
	/// </summary>
	public void SetCreationId(EnemyID _master,int _pop,int _group_id){
		master_id=_master;
		pop_id=_pop;
		pop_group_id=_group_id;
		var master = MasterDataManager.enemyData.GetData(masterId.enemyServerId);
		if(master!=null){
			modelScale=master.enemyModelSize;
			transform.localScale = new Vector3(modelScale, modelScale, modelScale);
			resistance_data=master.resistanceData;
		}
		// バフ効果
		buff_effect_data = MasterDataManager.enemyBuffEffectData.GetData(masterId.GetSpecies());
		// 壊れるパーツのデータを取得しておく
		var array_parts = MasterDataManager.enemyPartBreakData.GetSpeciesAllData(masterId.GetSpecies());
		if(null==array_parts){
			return;
		}
		// A part with an empty bone name maps to null. A name with no matching child also maps to
		// null, because FindChildTransform returns null for it. When two entries share a
		// partsIndex, the later one wins.
		for(int i=0;i<array_parts.Length;++i){
			var data=array_parts[i];
			string path=data.damageBoneName;
			if(string.IsNullOrEmpty(path)){
				dic_damage_bone[data.partsIndex]=null;
			}else{
				var damage_bone=FindChildTransform(path);
				dic_damage_bone[data.partsIndex]=damage_bone;
			}
		}
	}

	/// <summary>
	/// Builds a mask of every layer that the controller's layer collides with. For example, if
	/// layer 8 ignores layers 2 and 9, all bits are set except bits 2 and 9. The `&amp; 0x1f` keeps
	/// the shift within 0..31.
	/// </summary>
	public void SetLayerMask(){
		layerMask=0;
		for(int i=0;i<32;++i){
			var ignored=Physics.GetIgnoreLayerCollision(chara_ctrl.gameObject.layer,i);
			if(ignored){
				continue;
			}
			layerMask|=0x01 << (i&0x1f);
		}
	}
	HitVolumeContainer hit_volume;
	IEnumerator register_hit_routin=null;
	/// <summary>
	/// Polls the creator once per frame until it yields a hit volume. It then scales the volume by
	/// modelScale, registers it with FieldManager when one exists, and applies parts that broke
	/// before registration. At the end it clears register_hit_routin to mark itself finished.
	/// </summary>
	IEnumerator register_hit_volume(){
		if(null == hit_volume_creator){
			register_hit_routin=null;
			yield break;
		}
		while(false == hit_volume_creator.TryGetHitVolume(ref hit_volume)){
			yield return null;
		}
		hit_volume.SetLossyScale(modelScale);
		if(SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance){
			SingletonDeletableMonoBehaviour<FieldManager>.Instance.RegisterHitVolume(hit_volume_creator.transform,popId,false);
		}
		// 現在個体の当たり判定状態に反映する
		if(null!=list_break_parts){
			for(int i=0;i<list_break_parts.Count;++i){
				var break_id=(Geo.Common.Enemy.EnemyPartsId)(byte)list_break_parts[i];
				hit_volume.OnPartsBreak(break_id);
			}
		}
		register_hit_routin=null;
	}
	/// <summary>
	/// A single attempt that does not wait. It does not scale, register or replay breaks the way
	/// register_hit_volume does.
	/// </summary>
	public void RegisterHitVolume(){
		if(null==hit_volume_creator){
			return;
		}
		hit_volume_creator.TryGetHitVolume(ref hit_volume);
	}
	HitVolumeCreator hit_volume_creator;
	EnemyColorChanger color_changer;
	/// <summary>
	/// Unity stops coroutines when the object is deactivated. Restarting the same enumerator
	/// resumes registration where it paused, and only if it had not finished yet.
	/// </summary>
	void OnEnable(){
		if(null!=register_hit_routin){
			StartCoroutine(register_hit_routin);
		}
	}
	EnemyBuffManager buff_manager;
	EnemyResistanceMaster resistance_data;
	EnemyBuffEffectMaster buff_effect_data;
	EnemyShadowController shadow_controller;
	ProjectileController projectile_controller;
	Transform collision_pos;
	// &強制停止
	bool b_is_dont_move=false;
	/// <summary>
	/// While set, non-forced RequestState, RequestAction and RequestLoopState return true without
	/// changing state, and DBG_RequestChangeState does nothing.
	/// </summary>
	public void SetDontMove(bool _bis_dont_move){
		b_is_dont_move=_bis_dont_move;
	}
	/// <summary>
	/// Awake moved the hit volume creator under EnemyManager, so it no longer belongs to this
	/// object and has to be unregistered and destroyed separately before the manager removes this
	/// enemy.
	/// </summary>
	public void DestroyOwn(){
		if(null!=hit_volume_creator){
			if(SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance){
				SingletonDeletableMonoBehaviour<FieldManager>.Instance.RemoveHitVolume(popId,false);
			}
			Destroy(hit_volume_creator.gameObject);
		}
		SingletonDeletableMonoBehaviour<EnemyManager>.Instance.RemoveListAndDestroy(this);
	}
	public void OnPopEvent(Vector3 _v_pos,float _rot_y,Geo.Common.Enemy.EnemyPartsId[] _broken_parts_ids,CreateEnemyState _create_state,FieldObjectId _object_id,Geo.Common.Packet.ModifiedBuff[] _a_buff)
	{
		field_object_id=_object_id;
		init_for_minimap();
		if(null!=state_handler){
			// If the state handler exists the pop is applied now. Otherwise the parameters wait in
			// the reserve fields for Start.
			init_pop_state(_create_state,_v_pos,_rot_y,_broken_parts_ids,_a_buff,false);
		}else{
			reserve_pop_param(_create_state,_v_pos,_rot_y,_broken_parts_ids,_a_buff);
		}
		// 当たり判定初期化
		register_hit_routin = register_hit_volume();
		StartCoroutine(register_hit_routin);
		// Dead spawns get no lock-on targets.
		if(_create_state!=CreateEnemyState.Dead){
			var lockon_transform=transform.Find(PATH_LOCKON_TARGET);
			if(null!=lockon_transform){
				var creater=lockon_transform.GetComponent<LockonTargetCreater>();
				if(null!=creater){
					creater.InitalizeSetting(_object_id,true,on_create_lockon_target);
				}
			}
		}
	}
	/// <summary>
	/// The mode follows the same rule as SetVisibleInitialize: Dot once the first action has run,
	/// Standby before then.
	/// </summary>
	private void on_create_lockon_target(LockonTarget[] _a_target){
		if(null==_a_target){
			// ロックオン用のコライダーが無い場合活かす。
			return;
		}
		array_lockon_target=_a_target;
		for(int i=0;i<array_lockon_target.Length;++i){
			var target=array_lockon_target[i];
			if(null==target){
				continue;
			}
			LockonTarget.LockOnMode mode=isFinishVisibleInisialize
				?LockonTarget.LockOnMode.Dot
					:LockonTarget.LockOnMode.Standby;
			target.ChangeTargetMode(mode);
		}
	}
	/// <summary>
	/// Caches the named child once it is found. While it is missing, each call searches again and
	/// returns the root position.
	/// </summary>
	public Vector3 GetCollisionPos(){
		if(null!=collision_pos){
			return collision_pos.transform.position;
		}
		if(transform!=null){
			collision_pos=TransformExtention.FindChildTransformRecursive(transform,PATH_COLLISION_POS);
			if(null!=collision_pos){
				return collision_pos.transform.position;
			}
			return transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Applies spawn state after the handler exists. Broken parts are applied with immediate set,
	/// so they show no toast or effect. Rotation and ground-snapped position are set without the
	/// controller's collision. The switch then chooses the state. _is_continuous_action keeps an
	/// Alive enemy's running action from being reset.
	/// </summary>
	void init_pop_state(CreateEnemyState _create_state,Vector3 _position,float _rot_y,Geo.Common.Enemy.EnemyPartsId[] _broken_parts_ids,Geo.Common.Packet.ModifiedBuff[] _a_buff,bool _is_continuous_action){
		if(null==state_handler){ // AIが初期化されていなければ処理しない
			return;
		}
		// 状態に依存しない更新
		// 壊滅しているパーツから表示を消す
		if(null!=_broken_parts_ids && _broken_parts_ids.Length>0){
			for(int i=0;i<_broken_parts_ids.Length;++i){
				var parts_id=_broken_parts_ids[i];
				PartBreak(parts_id,true);
			}
		}
		// バフを反映
		if(null!=_a_buff){
			buff_manager.Affect(_a_buff);
		}
		// 最初に遅延なしで実行する処理
		SetRotateY_Degree(_rot_y);
		// With _is_collide false the position is set directly, so the controller's collision
		// cannot block the spawn point.
		SetRaycastPosition(_position,false,true);
		switch(_create_state){
		// Dead spawns go straight to the dead idle loop with zero health and a Missing minimap
		// state.
		case CreateEnemyState.Dead:
			is_already_done_first_action = true;
			// 死亡中の個体として処理する
			hpRate=0.0f;
			state_handler.ExecForceChangeState(GameParameter.EnemyActionID.IdleDead);
			SetActRequestParam(new EnemyActRequestParam(EnemyActRequestCmd.Force_Death_Loop));
			SetUIStatus(0f,GameParameter.MinimapEnemyStateType.Missing);

			break;
		// Pop spawns start the spawn task with meshes hidden. Sizes above Normal also raise
		// reqRingAnime.
		case CreateEnemyState.Pop:
			is_already_done_first_action = true;
			state_handler.ExecForceChangeState(GameParameter.EnemyActionID.SpawnTask);
			SetVisible(false);
			if((int)Size>(int)Geo.Common.Enemy.EnemySize.Normal){
				reqRingAnime=true;
			}
			break;
		// A fresh Alive spawn is hidden, its task cancelled and its buffs stopped. Visibility and
		// buffs return with the first RequestMoveAction or successful RequestAction.
		case CreateEnemyState.Alive:
			if(state_handler!=null && false == _is_continuous_action){// 途中動作中の場合は、強制変更を行わない。特にIdle系の動作に戻すと挙動が変になるので、継続する。
				is_already_done_first_action=false;
				state_handler.CancelTask();
				buff_manager.StopAllBuff();
				SetVisibleInitialize(false);
			}
			break;
		}
	}
	/// <summary>
	/// ゲーム開始と同時にスポーンした場合は、データの取得が初期化より先に行われてしまう
	/// 初期化前の場合は保留する。
	/// </summary>
	/// <param name="_v_pos">V position.</param>
	/// <param name="_rot_y">Rot y.</param>
	/// <param name="_broken_parts_ids">Broken parts identifiers.</param>
	/// <param name="_create_state">Create state.</param>
	void reserve_pop_param(CreateEnemyState _create_state,Vector3 _v_pos,float _rot_y,Geo.Common.Enemy.EnemyPartsId[] _broken_parts_ids,Geo.Common.Packet.ModifiedBuff[] _a_buff){
		// Only one pending pop is kept, and a later call overwrites the earlier one.
		reserve_create_state=_create_state;
		reserve_pop_position=_v_pos;
		reserve_pop_rot_y=_rot_y;
		reserve_array_broken_parts=_broken_parts_ids;
		reserve_array_buff=_a_buff;
		is_reserve=true;
	}
	/// <summary>
	/// Relogin resync. A dead flag maps to the Dead state and anything else to Alive. Before Start
	/// the values are reserved, which also means any running action is treated as not continuous.
	/// </summary>
	public void InitRelogin(Vector3 _position,float _rot_y,Geo.Common.Enemy.EnemyPartsId[] _broken_parts_ids,bool _is_dead,Geo.Common.Packet.BuffEvent _buff_event,short _action_unique_id)
	{
		Geo.Common.Packet.ModifiedBuff[] a_buff = null;
		if (_buff_event != null) {
			a_buff = _buff_event.ToArray ();
		}
		if(_is_dead){
			hpRate=0f;
		}
		var param=_is_dead?CreateEnemyState.Dead:CreateEnemyState.Alive;
		if(null==state_handler){
			// 初回生成より先に呼ばれるパターンがある
			reserve_pop_param(param,_position,_rot_y,_broken_parts_ids,a_buff);
		}else{
			// If the server's action id equals the handler's current one, the enemy is mid-action.
			// init_pop_state then skips the Alive reset so that action keeps playing.
			var is_continus=_action_unique_id==state_handler.currentActionUniqueId;
			init_pop_state(param,_position,_rot_y,_broken_parts_ids,a_buff,is_continus);
		}
	}
	public void RequestMoveEventPacket(ref Vector3 _vPos,float _rotY)
	{
		var pos = chara_ctrl.transform.position;
	}

	/// <summary>
	/// A pending move set by RequestMoveAction and consumed by update_path_positions. A successful
	/// RequestAction discards it.
	/// </summary>
	MoveInfo move_info=null;
	/// <summary>
	/// On the first call it reveals the enemy, reactivates buffs and places it at the server's
	/// current position and rotation. Every call replaces any pending move with the new one.
	/// </summary>
	public void RequestMoveAction(
		GameParameter.EnemyActionID _enemy_action_id
		,Geo.Common.Enemy.EnemyAlertLevel _alert_level
		,Vector3Bridge _current_position
		, float _current_rotation
		, float _move_time
		, Vector3Bridge _destination
		, float _end_rotation
		, float _turn_time
		, short _action_unique_id
		)
	{
		if (false == is_already_done_first_action) {
			SetVisibleInitialize(true);
			buff_manager.ReActiveBuff();
			is_already_done_first_action=true;
			transform.position=_current_position.Value;
			SetRotateY_Degree(_current_rotation);
		}
		move_info=new MoveInfo(
			 _enemy_action_id
			, _current_position
			, _current_rotation
			, _destination
			, _end_rotation
			, _turn_time
			, _move_time
			, _action_unique_id);
	}
	/// <summary>
	/// Runs only when the state handler is free. It resets yaw to the move's starting rotation and
	/// measures the remaining turn. If the turn is within 15°, it snaps the yaw and requests a move
	/// when the squared distance exceeds 0.1. Otherwise it forces a rotate action and rebuilds
	/// move_info so the next pass starts at the destination rotation. Example: a start of 0 and an
	/// end of 90 give a turn of 90, so a rotate is requested. The next free pass starts at 90 and
	/// moves.
	/// </summary>
	void update_path_positions(){
		if(!state_handler.IsFree()){
			return;
		}

		if(null==move_info){
			return;
		}
		SetRotateY_Degree(move_info.CurrentRotation);
		var rot_y=CorrectAngle.WithSign(move_info.DestinationRotation-transform.rotation.eulerAngles.y);
		var target_v_pos=move_info.DestinationPosition.Value;
		// 振り向きが必要か判定
		if(System.Math.Abs(rot_y)<=DONT_ROTATE_MIN_ANGLE){
			// 角度修正
			SetRotateY_Degree(move_info.DestinationRotation);
			// 距離修正
			if(0.1f<(target_v_pos-transform.position).sqrMagnitude){
				var param=EnemyStateParam.CreateActionParam(
					move_info.ActionID
					, move_info.CurrentPosition.Value
					, move_info.CurrentRotation
					, target_v_pos
					, target_v_pos
					,0f
					,FieldObjectId.InvalidFieldObjectId
					,move_info.ActionUniqueId
					,move_info.MoveTime
					);
				param.SetRemovePathPoint(true);
				state_handler.RequestChangeState(param,false);
			}
			// The move is consumed whether or not a move request was needed.
			move_info=null;
		}else{
			// 振り向く状況なら
			var param=EnemyStateParam.CreateRotateParam(
			move_info.RotateActionID, rot_y, move_info.ActionUniqueId);
			// Rotation requests are forced, unlike the move request above.
			state_handler.RequestChangeState(param,true);
			// 徐々に修正
			if(0.1f<(target_v_pos-transform.position).sqrMagnitude){
				// Both the current and end rotations are set to the destination rotation, so the
				// next pass measures a turn of 0 and takes the move branch.
				move_info=new MoveInfo(
					move_info.ActionID
					, move_info.CurrentPosition // このポジションはもしかしたら更新が必要かもしれない。
					, move_info.DestinationRotation
					, move_info.DestinationPosition
					, move_info.DestinationRotation
					, move_info.TurnTime
					, move_info.MoveTime
					, move_info.ActionUniqueId);
			}else{
				// 移動距離の修正は放棄する。
				move_info=null;
			}
		}

	}
	bool b_is_staying_grounded=true;
	public bool isStayingGrounded{
		get{
			return b_is_staying_grounded;
		}
		set{
			b_is_staying_grounded=value;
		}
	}
	// モデルのアニメーションを取得
	public bool AttachAnimationWrapper(Puppeteer _puppeteer){
		if(null==_puppeteer)
		{
			return false;
		}
		puppeteer=_puppeteer;
		return true;
	}
	public void SetCollision(EnemyID _enemy_id){
	}
	/// <summary>
	/// Awake builds the per-enemy helpers, part meshes and hit volume creator. Start depends on
	/// these, and OnPopEvent can use them before Start has run.
	/// </summary>
	void Awake(){
		chara_ctrl= gameObject.AddComponent<CharacterController>();

		buff_manager=new EnemyBuffManager(this);
		AreaShadowReceiver.SetupAreaShadowSettings(gameObject);
		var sm_r_arr=transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		dictionary_part_break_meshes=EnemyPartBreakMeshes.CreateDictionaryMeshes(sm_r_arr);
		// 各パーツを初期化する
		foreach(var value in dictionary_part_break_meshes){
			var script=value.Value;
			script.Init();
		}
		list_break_parts.Clear();
		init_for_minimap();
		// 色変え
		color_changer=new EnemyColorChanger(this);
		// 当たり判定生成器の登録
		var creator=gameObject.transform.FindChild(path_hit_volume_creator);
		if(null!=creator){
			hit_volume_creator=creator.GetComponent<HitVolumeCreator>();
			if(null!=hit_volume_creator && SingletonDeletableMonoBehaviour<EnemyManager>.IsEntityInstance){
				// Re-parented under the enemy manager and reset to the world origin, so the hit
				// volume's transform is driven by its own update rather than by this object's
				// hierarchy.
				EnemyManager.AttachChild(hit_volume_creator.transform);
				hit_volume_creator.transform.position=Vector3.zero;
				hit_volume_creator.transform.rotation=Quaternion.identity;
			}
		}
		// 大外の座標を扱う
		collisionParameter = new EnemyCollisionParameter(this);
		// 影の初期化
		shadow_controller=new EnemyShadowController(this);
		projectile_controller=new ProjectileController(transform);
		projectile_controller.SetHitCallback(on_hit_projectile);
	}

	/// <summary>
	/// Builds the state handler, hooks the puppeteer's hit, collision and projectile callbacks,
	/// runs species setup, and then replays any pop that arrived before this point.
	/// </summary>
	void Start()
	{
		state_handler=new EnemyStateHandler(this,puppeteer);
		// 攻撃飛翔体
		puppeteer.SetHitCallback(on_hit_melee_attack);
		puppeteer.SetCollisionEvent(on_collision_event);
		puppeteer.SetEmitProjectileCallback(on_emit_projectile);


		enemy_unique_setting();
		if(is_reserve){
			init_pop_state(reserve_create_state ,reserve_pop_position,reserve_pop_rot_y ,reserve_array_broken_parts   ,reserve_array_buff,false);
			is_reserve=false;
		}
	}
	/// <summary>
	/// Species-specific setup, skipped when no master id has been set.
	/// </summary>
	private void enemy_unique_setting(){
		if(null==masterId){
			return;
		}
		var species=masterId.GetSpecies();
		// 個別設定の生成
		switch(species){
		case 4001:// 超・海龍
			LL_001_UniqueSettings.Setting(this);
			break;
		}
	}
	/// <summary>
	/// The handler updates before update_path_positions, so the IsFree check sees this frame's
	/// state.
	/// </summary>
	void Update()
	{
		// ステート
		state_handler.Update();
		// 移動処理
		update_path_positions();

		current_move_delta_pos=puppeteer.DeltaMove;
		// 影位置
		shadow_controller.Update();
	}
	/// <summary>
	/// Projectiles and the hit volume follow the bones after animation has been applied for the
	/// frame.
	/// </summary>
	void LateUpdate(){
		if(null!=projectile_controller){
			projectile_controller.UpdateTransform();
		}
		if(null!=hit_volume){
			hit_volume.UpdateTransform();
		}
	}
	/// <summary>
	/// 指定座標を補正してから移動し、接触したらスキップする。（Slideを推奨）
	/// </summary>
	/// <param name="_position">Position.</param>
	public void SetRaycastPosition(Vector3 _position,bool _is_collide,bool _is_ground){
		// レイで地面を検索して位置を補正する
		var clamped_p=RaycastPosition(_position,_is_ground);
		if(_is_collide){
			// 挙動が危ない すり抜け可能がされているので
			// 移動前に位置を補正してから
			var delta_pos=clamped_p - transform.position;
			chara_ctrl.Move(delta_pos);
		}else{
			transform.position=clamped_p;
		}
	}
	RaycastHit ray_hit_info;
	/// <summary>
	/// Returns the input unchanged when _is_ground is false or the ray hits nothing. On a hit it
	/// returns the ground point. The hit is kept in ray_hit_info, and the check flag is set even on
	/// a miss, so UpdateShadowPosition reuses this result.
	/// </summary>
	public Vector3 RaycastPosition(Vector3 _position,bool _is_ground){
		if(false == _is_ground){
			return _position;
		}
		const float RAY_LEN=1500f;
		var rayStart = _position + Vector3.up * ADD_POSITIO0N_Y;
		// Always 500 + 1500 = 2000, whatever the point's height.
		float dist = rayStart.y - (_position.y - RAY_LEN);
		if(Physics.Raycast(rayStart, Vector3.down, out ray_hit_info, dist, layerMask.value)){
			_position=ray_hit_info.point;
		}
		is_already_ground_check=true;
		return _position;
	}
	Vector3 current_move_delta_pos=Vector3.zero;
	/// <summary>
	/// Returns the puppeteer delta cached by the last Update.
	/// </summary>
	public void CurrentMoveDeltaPos(out Vector3 _out_delta_pos){
		_out_delta_pos=current_move_delta_pos;
	}
	void OnDestroy()
	{
		state_handler=null;
		chara_ctrl=null;
	}
	public GameParameter.EnemyActionID CurrentState(){
		return (null!=state_handler)?state_handler.CurrentState():(GameParameter.EnemyActionID)ERROR_STATE_HANDLER_IS_NULL;
	}
	/// <summary>
	/// Calls to this method are removed from builds that do not define GEO_DEBUG.
	/// </summary>
	[System.Diagnostics.Conditional("GEO_DEBUG")]
	public void DBG_RequestChangeState(GameParameter.EnemyActionID _action_id,Vector3 _target_position){
		if(b_is_dont_move){
			return;
		}
		if(null==state_handler){
			return ;
		}
		var param = EnemyStateParam.CreateBasicParam(_action_id,_target_position);
		state_handler.RequestChangeState(param,false);
	}
	/// <summary>
	/// Unlike RequestState, _is_force is passed on to the handler as well as bypassing the
	/// don't-move flag.
	/// </summary>
	public bool RequestLoopState(GameParameter.EnemyActionID _action_id,Vector3 _target,float _loop_time,bool _is_force){
		if(b_is_dont_move){
			if(false==_is_force){
				return true;
			}
		}
		if(null==state_handler){
			return false;
		}
		var param = EnemyStateParam.CreateBasicParamWithTime(_action_id,_target,_loop_time);
		var result=state_handler.RequestChangeState(param,_is_force);
		return result;
	}
	/// <summary>
	/// Returns false when the species has no mesh entry for the part. Otherwise it switches to the
	/// broken mesh and records the part. The hit volume is updated now if it exists; if not,
	/// register_hit_volume replays the record later.
	/// </summary>
	public bool PartBreak(Geo.Common.Enemy.EnemyPartsId _parts_id,bool _immediate_change){
		var species=masterId.GetSpecies();
		var key=EnemyPartBreakMeshes.GetKey(species,_parts_id);
		if(false == dictionary_part_break_meshes.ContainsKey(key)){
			return false;
		}
		dictionary_part_break_meshes[key].PartBreak();
		list_break_parts.Add((byte)_parts_id);
		// 当たり判定の更新
		if(null!=hit_volume){
			hit_volume.OnPartsBreak(_parts_id);
		}
		if(false == _immediate_change){
		// トーストメッセージ
			var toast_message=Singleton<TextDataManager>.Instance.GetToastMessage(WordsAndText.ToastMessageID.EnemyPartsBreak);
			var enemy_name=Singleton<TextDataManager>.Instance.GetCategorizeTextData(WordsAndTextCategory.Enemy,species);
			var parts_name = MasterDataManager.enemyPartBreakData.GetPartsTextName(species, _parts_id);
			// The toast template receives the enemy name and the part name as format arguments 0
			// and 1.
			string toast=string.Format(toast_message,enemy_name,parts_name);
			SingletonMonoBehaviour<UIToastMessage>.Instance.AddToast(toast);
		// エフェクト
			play_effect_parts_break(species,_parts_id);
		}
		return true;
	}
	/// <summary>
	/// Plays the break effect at the part's effect bone, scaled by modelScale. Nothing plays when
	/// the bone name is empty or no child has that name.
	/// </summary>
	private void play_effect_parts_break(int _species_id,Geo.Common.Enemy.EnemyPartsId _parts_id){
		// エフェクト
		string effect_name="ef_ht_partbroken";
		if(string.IsNullOrEmpty(effect_name)){
			return;
		}
		// ボーンを取得して、そこから
		string bone_path=MasterDataManager.enemyPartBreakData.GetPartsEffectBoneName(_species_id,_parts_id);
		if(string.IsNullOrEmpty(bone_path)){
			return;
		}
		var eff_bone=FindChildTransform(bone_path);
		if(eff_bone==null){
			return;
		}
		var eff_offset=Vector3.zero;
		var id=SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( effect_name, eff_bone, eff_offset,false,modelScale);
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
	}
	// 行動変更
	public bool RequestState(GameParameter.EnemyActionID _action_id, Vector3 _target_pos, FieldObjectId _target_object_id, bool _bforce,short _action_unique_id,float _loop_time){
		if(b_is_dont_move){
			if(false==_bforce){
				return true;
			}
		}
		if(null == state_handler){
			return false;
		}
		var param = EnemyStateParam.CreateBasicParam(_action_id,_target_pos,_target_object_id,_action_unique_id,_loop_time);
		var result=state_handler.RequestChangeState(param,false);
		return result;
	}
	//--------------------------------------------------
	// 動作制御
	//--------------------------------------------------
	//　移動
	public bool RequestAction(GameParameter.EnemyActionID _action_id,Vector3 _current_pos,float _current_rotation, Vector3 _target_pos ,Vector3 _destination, float _target_rot_y, FieldObjectId _target_object_id, bool _bforce ,short _action_unique_id,float _loop_time){
		if(b_is_dont_move){
			if(false==_bforce){
				return true;
			}
		}
		if(null == state_handler){
			return false;
		}
		var param = EnemyStateParam.CreateActionParam(_action_id,_current_pos,_current_rotation,_target_pos,_destination ,_target_rot_y,_target_object_id,_action_unique_id,_loop_time);
		var result=state_handler.RequestChangeState(param,false);
		if(result){
			move_info=null;
			// 初動処理が無い場合は、ここで初期化する
			if(false == is_already_done_first_action){
				SetVisibleInitialize(true);
				is_already_done_first_action=true;
				buff_manager.ReActiveBuff();
				transform.position=_current_pos;
				SetRotateY_Degree(_current_rotation);
			}
		}
		return result;
	}
	//　イベント行動リクエスト
	public void SetActRequestParam(EnemyActRequestParam _actReqCmdParam)
	{
		if(state_handler != null && _actReqCmdParam != null)
			state_handler.SetActRequestParam(_actReqCmdParam);
	}
	/// <summary>
	/// 度指定で回転させます。
	/// </summary>
	public void RotationY_Degree(float _degree){
		if (_degree != 0.0f) {
			transform.Rotate (_degree * Vector3.up);
		}
	}
	/// <summary>
	/// Turns by the difference from the current yaw. From 350 to 10 the call rotates by -340, which
	/// ends at the same heading as +20.
	/// </summary>
	public void SetRotateY_Degree(float _to_y_rot_degree){
		RotationY_Degree (_to_y_rot_degree - transform.rotation.eulerAngles.y);
	}
	//--------------------------------------------------
	/// <summary>
	/// 見えるか表示するかのフラグ制御
	/// </summary>
	/// <param name="_visible"></param>
	SkinnedMeshRenderer[] meshes_all;
	/// <summary>
	/// Renderers, including those on inactive children, are gathered on the first call only.
	/// Renderers added afterwards are not toggled.
	/// </summary>
	public void SetVisible(bool _visible){
		if(null==meshes_all){
			meshes_all=transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		}
		if(null==meshes_all){
			return;
		}
		for(int i=0;i<meshes_all.Length;++i){
			var mesh=meshes_all[i];
			mesh.enabled=_visible;
		}
	}
	/// <summary>
	/// Switches meshes and shadow together and sets lock-on targets to Dot when visible or Standby
	/// when hidden.
	/// </summary>
	public void SetVisibleInitialize(bool _is_visible){
		SetVisible(_is_visible);
		if(null!=shadow_controller){
			shadow_controller.SetVisible(_is_visible);
		}
		// ロックオンのモードを設定する
		if(null!=array_lockon_target){
			for(int i=0;i<array_lockon_target.Length;++i){
				var target=array_lockon_target[i];
				if(null==target){
					continue;
				}
				LockonTarget.LockOnMode mode=_is_visible?LockonTarget.LockOnMode.Dot:LockonTarget.LockOnMode.Standby;
				target.ChangeTargetMode(mode);
			}
		}
	}
	public void SetColor(Color _color){
		color_changer.SetColor(_color);
	}
	bool is_already_ground_check=false;
	/// <summary>
	/// Forces the next UpdateShadowPosition to cast a fresh ray instead of reusing the last ground
	/// hit.
	/// </summary>
	public void ResetGroundCheckFlag(){
		is_already_ground_check=false;
		ray_hit_info=new RaycastHit();
	}
	/// <summary>
	/// Reuses the hit from RaycastPosition when one exists this cycle. Otherwise it casts its own
	/// 1500-long ray from 500 above. The height is clamped at 0: at y 120 over ground at 100 it
	/// passes 20, and below the ground it passes 0.
	/// </summary>
	public void UpdateShadowPosition(){
		// Rayの結果を使う
		if(false==is_already_ground_check){
			var rayStart = transform.position + Vector3.up * ADD_POSITIO0N_Y;
			Physics.Raycast(rayStart, Vector3.down, out ray_hit_info, 1500f, layerMask.value);
			is_already_ground_check=true;
		}
		// 地面からの高さを算出して渡す
		var height=Mathf.Max(0f,transform.position.y-ray_hit_info.point.y);
		shadow_controller.OnGroundCheck(height);
	}
	/// <summary>
	/// 名前でパスから探して返す。
	/// </summary>
	/// <returns>The child transform.</returns>
	/// <param name="_name">Name.</param>
	public Transform FindChildTransform(string _name){
		// 初回のみ全ての子孫を取得しておく
		if(dic_child_transform.Count==0){
			var children=transform.GetComponentsInChildren<Transform>(true);
			foreach(var trans in children){
				if(false == dic_child_transform.ContainsKey(trans.gameObject.name)){
					dic_child_transform.Add(trans.gameObject.name,trans);
				}
			}
		}
		// 名前を探して返す。
		if(false == dic_child_transform.ContainsKey(_name)){
			return null;
		}
		return dic_child_transform[_name];
	}
	/// <summary>
	/// Forces the dead idle state if needed, then queues the vanish request.
	/// </summary>
	public bool SetVanishState(){
		if(this.CurrentState()!=GameParameter.EnemyActionID.IdleDead)
		{
			state_handler.ExecForceChangeState(GameParameter.EnemyActionID.IdleDead);
		}
		var param = new EnemyActRequestParam(EnemyActRequestCmd.Death_Vanish);
        if (param == null)
        {
			return false;
		}
        SetActRequestParam(param);
        return true;
	}
	/// <summary>
	/// Starts at the part's bone, or at the root when the bone is null, or at zero when the part id
	/// is unknown. It then moves back along the camera direction by a quarter of the radius and
	/// shifts sideways at random. With a radius of 100 the pull-back is 25.
	/// </summary>
	public Vector3 DamagePosition(int _part_id){
		var result=Vector3.zero;
		Transform bone;
		if(!dic_damage_bone.TryGetValue(_part_id,out bone)){
			// 敵のパーツ情報が古い可能性があるので、例外にしない。
		}else if(null==bone){
			result=transform.position;
		}else{
			result=bone.position;
		}

		Vector3 rot;
		SingletonMonoBehaviour<GameManager>.Instance.playerCamera.LastRotCameraDirection(out rot);
		result-= rot*Radius*0.5f/2.0f;
		var right=Vector3.Cross(rot,Vector3.up);
		// Maps the random value r to 150r - 75. For example, 0.5 gives 0 and 1 gives 75.
		var dist=Neumann.RandomAsFloat*RIGHT_DIST_RANGE_CM*2.0f-RIGHT_DIST_RANGE_CM;
		result+=right*dist;
		return result;
	}
	# region 攻撃飛翔体
	// 攻撃飛翔体生成イベント
	private void on_emit_projectile(int _shot_id,Vector3 _position,Quaternion _rotation){
		if(null==state_handler){
			return;
		}
		var shot_data=MasterDataManager.enemyShotData.GetData(_shot_id);
		if(null==shot_data){
			return ;
		}
		var edit_projectile_id=shot_data.UseEditProjectileId;
		var target_id=state_handler.currentTargetId;
		var target_t=SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.FindPlayerTarget(target_id);
		// ここはサーバ位置の情報
		switch(shot_data.ShotType){
		case EnemyShotType.UseServerPosition:
			// 敵の現在位置からターゲットの現在位置へ向く回転を取得
			var target_position=state_handler.currentTargetPosition;
			var dist=target_position-_position;
			var correct_rotation=Quaternion.LookRotation(dist);
			// ホーミングの制限に合わせて現在の回転を修正する
			_rotation=revise_shot_rotation(_rotation,correct_rotation,shot_data.MaxRevise);
			break;
		// When the target player cannot be found, the animation's rotation is used unchanged.
		case EnemyShotType.UseTargetTransformPosition:
			if(null!=target_t){
			// ターゲットに向く回転を取得
				var target_dist=target_t.position-_position;
				var target_rotation=Quaternion.LookRotation(target_dist);
				_rotation=revise_shot_rotation(_rotation,target_rotation,shot_data.MaxRevise);
				break;
			}
			break;
		}
		var action_unique_id=state_handler.currentActionUniqueId;
		projectile_controller.EmitProjectileEnemy(edit_projectile_id,_position,_rotation,action_unique_id,target_t,modelScale,popId,field_object_id);
	}
	/// <summary>
	/// Euler angles are first folded into -180..180. X is clamped to within ±limit.x of the current
	/// pitch. Y moves along the shortest arc, clamped to ±limit.y. Z and any axis with a limit of 0
	/// or less keep the current value. Example: current y 170, target -170, limit 10. DeltaAngle
	/// gives 20, so 190 is clamped to 180.
	/// </summary>
	private Quaternion revise_shot_rotation(Quaternion _base_rotation,Quaternion _target_rotation,Vector2 _limit){
		var curr_rot=_base_rotation.eulerAngles;
		var targ_rot=_target_rotation.eulerAngles;
		if(curr_rot.x>180f){
			curr_rot.x-=360f;
		}
		if(curr_rot.y>180f){
			curr_rot.y-=360f;
		}
		if(curr_rot.z>180f){
			curr_rot.z-=360f;
		}
		if(targ_rot.x>180f){
			targ_rot.x-=360f;
		}
		if(targ_rot.y>180f){
			targ_rot.y-=360f;
		}
		if(targ_rot.z>180f){
			targ_rot.z-=360f;
		}
		var base_rot=curr_rot;
		if(_limit.x>0f){
			float max_x=curr_rot.x+_limit.x;
			float min_x=curr_rot.x-_limit.x;
			float valid_x=Mathf.Clamp(targ_rot.x,min_x,max_x);
			base_rot.x=valid_x;
		}
		if(_limit.y>0f){
			float max_y=curr_rot.y+_limit.y;
			float min_y=curr_rot.y-_limit.y;
			float valid_y=Mathf.Clamp(curr_rot.y+Mathf.DeltaAngle(curr_rot.y,targ_rot.y),min_y,max_y);
			base_rot.y=valid_y;
		}
		return Quaternion.Euler(base_rot);
	}
	// 攻撃飛翔体当たり判定発生イベント
	private void on_hit_projectile(int _projectile_id,HitVolumeInfo _hit_info,Vector3 _hit_pos,bool _is_abyss_drive,short _action_unique_id,PlayerProjectileAttackDamageCalculator _attack_status,Vector3 _direction){
		if(false==isFinishVisibleInisialize)
		{
			return;
		}
		if(null==_hit_info){
			return;
		}
		if(false==_hit_info.isPlayer){
			return;
		}
		// プレイヤーの操作ユニットを取得
		var fid=FieldObjectId.CreateFieldObjectIdFromPlayerId(_hit_info.Id);
		var player=SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(fid);
		if (null == player) {
			return;
		}
		// 他人なら処理しない。
		if (player.isOtherPlayer) {
			return;
		}
		var control=player.GetOperationUnit<IPlayerHitCollisionController>(OperationUnitType.PlayerHitCollisionController);
		control.ReceiveHitProjectile(_action_unique_id,masterId.enemyServerId,popId, _projectile_id, _direction);
	}
	# endregion 攻撃飛翔体
	# region 攻撃用当たり判定時用イベント
	/// <summary>
	/// Uses the same filters as projectile hits, but takes the action id from the state handler's
	/// current action.
	/// </summary>
	private void on_hit_melee_attack(Vector3 _point,AttackCollisionInfo _attack_info, HitVolumeInfo _hit_info) {
		if(false==isFinishVisibleInisialize)
		{
			return;
		}
		if(null==_hit_info){
			return;
		}
		if(false==_hit_info.isPlayer){
			return;
		}
		var fid=FieldObjectId.CreateFieldObjectIdFromPlayerId(_hit_info.Id);
		var player=SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(fid);
		if(null==player||player.isOtherPlayer){
			return;
		}
		short action_id=state_handler.currentActionUniqueId;
		var ope=player.GetOperationUnit<IPlayerHitCollisionController>(OperationUnitType.PlayerHitCollisionController);
		ope.ReceiveHitMelee(action_id,masterId.enemyServerId,popId,_attack_info,_point);
	}
	/// <summary>
	/// Switches attack collision on or off in the hit volume. It does nothing until the volume is
	/// registered.
	/// </summary>
	void on_collision_event(CollisionTimelineEventAttribute _attribute,bool _is_active){
		if(null==hit_volume){
			// 死んでフィールドから消滅した可能性があるので、処理しない。
			return;
		}
		hit_volume.OnCollisionEvent(_attribute,_is_active);
	}
	# endregion 攻撃用当たり判定時用イベント

	# region 【個体識別】モンスター状態を通知する状態を設定する
	/// <summary>
	/// Needs the state handler, so it can only be called after Start.
	/// </summary>
	public void SetAngerState(EnemyAngerVoltage _voltage){
		state_handler.SettingAngerVoltage(_voltage);
	}
	# endregion 【個体識別】モンスター状態を通知する状態を設定する
	# region バフ機構
	/// <summary>
	/// バフの情報から解析して影響を変化させる。
	/// </summary>
	/// <param name="_dict_buff">Dict buff.</param>
	public void DivideBuff(Geo.Common.Packet.ModifiedBuff[] _dict_buff){
		buff_manager.Affect(_dict_buff);
	}
	/// <summary>
	/// 行動終了に伴う状態変化終了時の実行
	/// </summary>
	public void StopAllBuff(){
		if(null==buff_manager){
			return ;
		}
		buff_manager.StopAllBuff();
	}
	# endregion バフ機構
	/// <summary>
	/// Maps each overlay type to its running effect id. An absent key and INVALID_EFFECT_ID both
	/// mean none is running.
	/// </summary>
	Dictionary<SuperimposeBuffType,int> dic_superimpose_buff=new Dictionary<SuperimposeBuffType, int>();
	/// <summary>
	/// Acts only when the request differs from the current state: start when none is running, stop
	/// when one is. Repeated starts or stops do nothing. It does nothing without buff effect data
	/// for the species.
	/// </summary>
	public void SetSuperimposeBuffEffect(SuperimposeBuffType _type,bool _is_start){
		if(null==buff_effect_data){
			return;
		}
		int effect_id;
		dic_superimpose_buff.TryGetValue(_type,out effect_id);
		bool is_generated=false;
		if(0!=effect_id){
			is_generated=true;
		}
		if(is_generated==_is_start){
			// 生成と非生成が食い違っている場合だけ動く。
			return;
		}
		if(_is_start){
			// 生成始動
			string effect_name=string.Empty;
			string bone_name=string.Empty;
			Vector3 offset=Vector3.zero;
			switch(_type){
			case SuperimposeBuffType.Venom:
				effect_name="ef_i_venom_enemy";
				bone_name=buff_effect_data.jointVenom ;
				offset=buff_effect_data.offsetVenom;
				break;
			case SuperimposeBuffType.SealGod:
				effect_name="ef_i_houshin_enemy";
				bone_name=buff_effect_data.jointSealgod;
				offset=buff_effect_data.offsetSealgod;
				break;
			case SuperimposeBuffType.DecreaseDefense:
				effect_name="ef_i_antibody_enemy";
				bone_name=buff_effect_data.jointDecreaseDefense ;
				offset=buff_effect_data.offsetDecreaseDefense;
				break;
			}
			if(string.IsNullOrEmpty(effect_name)){
				return;
			}
			Transform parent = transform;
			if(!string.IsNullOrEmpty(bone_name)){
				parent=FindChildTransform(bone_name);
			}
			var id=SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( effect_name, parent, offset,false,modelScale);
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(id);
			dic_superimpose_buff[_type]=id;
		}else{
			// 生成停止
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Stop(effect_id);
			dic_superimpose_buff[_type]=INVALID_EFFECT_ID;
		}
	}
	/// <summary>
	/// The larger of the controller's radius and height.
	/// </summary>
	private float scale_from_chara_control{ get {
			return (chara_ctrl.radius<chara_ctrl.height)?chara_ctrl.height:chara_ctrl.radius;
		}}
	// ---------------------------------------
	// 位置取得（コライダー外側用）
	public Vector3 GetDamagePartPosition(short _part_id){
		// すべてこの位置を基準にしてください。
		return transform.position;
	}
	/// <summary>
	/// 部位単位でダメージ判定を持つかのチェック
	/// </summary>
	/// <returns><c>true</c>, if enable damage was checked, <c>false</c> otherwise.</returns>
	/// <param name="_parts_id">Parts identifier.</param>
	/// <param name="_type">Type.</param>
	public bool CheckEnableDamage(Geo.Common.Enemy.EnemyPartsId _parts_id ,EnemyResistancePartsMaster.AttackType _type){
		if(null!=resistance_data){
			// データあり
			var data=resistance_data.GetData(_parts_id);
			if(null!=data){
				switch(_type){
				case EnemyResistancePartsMaster.AttackType.Blade:
					return data.enableBladeDamage;
				case EnemyResistancePartsMaster.AttackType.Guns:
					return data.enableBulletDamage;
				case EnemyResistancePartsMaster.AttackType.Eat:
					return data.enableEatingDamage;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns null before Start, before an id is set, or when the part has no resistance entry.
	/// Otherwise it combines the part data with its broken flag, anger, size, buffs and current
	/// state.
	/// </summary>
	public EnemyResistanceStatus GetResistanceData(Geo.Common.Enemy.EnemyPartsId _parts_id){
		if(null==state_handler || null==masterId){
			return null;
		}
		if(null==resistance_data){
			return null;
		}
		var resistance=resistance_data.GetData(_parts_id);
		if(null==resistance){
			return null;
		}
		// Casting the id to byte matches how PartBreak stores it, so the lookup compares equal
		// values.
		bool is_broken=list_break_parts.Contains((byte)_parts_id);
		return new EnemyResistanceStatus(resistance,is_broken,state_handler.currentAngerVoltage,masterId.size,buff_manager,state_handler.CurrentState());
	}
	# region デバッグ用表示サービス
	/// <summary>
	/// Debug hooks whose calls are compiled out unless their symbol is defined.
	/// </summary>
	[System.Diagnostics.Conditional("DBG_ENABLE")]
	private void destroy_dbg_svrpos_sphere(){
	}
	[System.Diagnostics.Conditional("DBG_ENABLE")]
	private void set_move_action_to_sphere(ref Vector3 _pos){
	}
	[System.Diagnostics.Conditional("DBG_ENABLE")]
	private void update_moveto_sphere_rotate(float _delta_rot){
	}
	[System.Diagnostics.Conditional("DBG_ENABLE")]
	private void set_dbg_sphere_color(Color32 _color){
	}
	[System.Diagnostics.Conditional("DBG_ENABLE")]
	public void set_charctrl_pos_sphere(ref Vector3 _pos , float _rotate_y){
	}
	[System.Diagnostics.Conditional("DBG_ENABLE")]
	public void set_dbg_sphere_pos(ref Vector3 _pos,float _fRotYDegree){
	}
	[System.Diagnostics.Conditional("CHECK_VALID_MOVE_INFO")]
	private void check_valid_move_info(Geo.Common.Packet.DashStateRequestEvent _event){
	}
	/// <summary>
	/// 0 once Start has created the state handler, and -1 before that.
	/// </summary>
	public int CurrentPartIndex{
		get {
			return (state_handler!=null)?0:-1;
		}
	}
	void move_and_revise(){
	}
	[System.Diagnostics.Conditional("CHECK_MOVE_VEC")]
	void check_move_vec(Vector3 _v_move){
	}
	[System.Diagnostics.Conditional("LOG_DETAIL_RENEW_ACTION")]
	private void log_detail_renew_action_recalc_rot(float _rel_rot_deg,Geo.Common.Packet.DashStateRequestEvent _event){
	}
	[System.Diagnostics.Conditional("LOG_DETAIL_RENEW_ACTION")]
	private void log_detail_renew_action_angle_y(string _log,float _degree ){
	}
	[System.Diagnostics.Conditional("LOG_DETAIL_RENEW_ACTION")]
	private void log_detail_renew_action_degree_subdeg(string _log,float _degree,float _subt_degree ){
	}
	[System.Diagnostics.Conditional("SERIOUS_MOVE_CHCKING")]
	private void serious_move_checking(){
	}
	# endregion デバッグ用表示サービス

	[System.Diagnostics.Conditional("DEBUG_DISP_PATH_POSITIONS")]
	private void debug_disp_path_positions(){
		if(false == isEnablePathDisp){
			return;
		}
	}
	/// <summary>
	/// Always false, so the path display exits at once even when its symbol is defined.
	/// </summary>
	static bool isEnablePathDisp{get{
			return false;
		}}
}
