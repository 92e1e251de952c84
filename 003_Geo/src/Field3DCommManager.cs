/*
 * Connects the 3D field to the server in both directions. Incoming events are matched to static
 * recv_ handlers through a table of event codes; each handler checks the packet type, and often
 * the current field or init state, then forwards it to FieldPlayerManager, EnemyManager,
 * FieldManager or GameManager. Outgoing requests (own movement, actions, gathering, bullets,
 * collisions, shots) are built here and sent to the channel server. SetupCommReceiveEvent must run
 * before events arrive, and PreDeleteInstance removes the handlers again. Move sends are throttled
 * by a timer that Update advances and that both move and action sends reset.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Garnorex.Photon.Packet;
using Geo.Common;
using Geo.Common.Packet;
using Geo.Client;
using UnityEngine;


public partial class Field3DCommManager : SingletonDeletableMonoBehaviour<Field3DCommManager> {
	/// <summary>
	/// Minimum gap in seconds between unforced move sends. The timer starts again from zero after
	/// each send, so without _bForce at most about ten move packets go out per second.
	/// </summary>
	public const float PLAYER_MOVE_PACKET_INTERVAL = 0.1f;

	/// <summary>
	/// Seconds since the last move or player-action send. Update adds Time.deltaTime;
	/// SendPlayerMovePacket and SendPlayerAction set it back to zero, which blocks further move
	/// sends until the next Update has run.
	/// </summary>
	private float		elapsed_sended_player_move;

	/// <summary>
	/// When true, recv_player_damage drops damage-to-player events before the packet is read.
	/// </summary>
	private bool		b_disable_damage_comm = false;

	/// <summary>
	/// Stops register_comm_event_callback from adding the handler table to the communication layer
	/// more than once.
	/// </summary>
	private bool		is_registerd_comm_callback = false;

	/// <summary>
	/// Pairs one server event code with the handler run for it. The table below is walked both to
	/// register and to remove handlers, so both use the same pairs. The table is an instance field
	/// initializer, which may name only static methods, so every recv_ handler is static and
	/// reaches instance state through the singleton Instance.
	/// </summary>
	private class EventCodeAndRecvDelegate
	{
		public	Geo.Common.PacketCode.EventCode							Code;
		public	Geo.Client.Comm.StateListener.EventDelegate				RecvDelegate;
		public	EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode _code, Geo.Client.Comm.StateListener.EventDelegate _delegate )
		{
			Code = _code;
			RecvDelegate = _delegate;
		}
	}

	//	受信イベントを登録
	EventCodeAndRecvDelegate[]			array_event_code_delegates =
											new EventCodeAndRecvDelegate[]
											{
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.DamageToPlayer_100,		recv_player_damage ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.DamageToEnemy_101,		recv_enemy_damage ),

												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.Buff_104,					recv_buff ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.Dead_106,					recv_dead_event ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.FieldEntrantOther_24,		recv_other_entrant ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.FieldExit_7,				recv_field_exit ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.UseItemAnyone_16,			recv_item_use ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.Recovery_108,				recv_recovery ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.DropList_110,				recv_drop_rewards ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.LevelUpAnyone_109,		recv_levelup_player ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.DashStateRequest_116,		recv_dash_state_request ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.EatEnemySucceed_124,		recv_eat_success ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.RareMaterial_112,			recv_gather_pop_list ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.EquipChangeAnyone_14,		recv_equip_change_anyone ),

												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.TrapPop_118,				recv_trap_pop ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.TrapRemove_119,			recv_trap_remove ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.StealthField_121,			recv_stealth_field ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.AreaOfEffectPop_122,		recv_area_of_effect_pop ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.AreaOfEffectRemove_123,	recv_area_of_effect_remove ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.ChangeAbyssFactorAnyone_125,	recv_abyss_drive_change_anyone ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.AragamiBulletGet_126,		recv_aragami_bullet_get ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.BurstBegin_127,			recv_burst_begin ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.EnemyPartsBreak_128,		recv_enemy_parts_break ),
											
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.MotionEvent_102,			recv_motion_event ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.EnemyPop_4,				recv_enemy_pop ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.MoveEvent_90,				recv_move_event ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.ApcPop_130,				recv_apc_pop ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.LinkAid_133,				recv_link_aid ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.MoveEventCollection_001,	recv_move_collection ),
												new EventCodeAndRecvDelegate( Geo.Common.PacketCode.EventCode.LinkAidBlock_134,			recv_link_aid_block ),
											};
	/// <summary>
	/// Distance added along the horizontal movement direction when SendPlayerMovePacket pushes the
	/// sent position ahead of a moving player.
	/// </summary>
	float		expanded_move_pos_size = 350f;		//	移動位置の係数

	/// <summary>
	/// Last position actually sent. Starting at float.MaxValue makes the first unchanged-state
	/// comparison fail, so the first eligible call sends.
	/// </summary>
	Vector3		old_send_position = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );

	/// <summary>
	/// Real transform position at the last send, used as the start of the movement vector. It
	/// changes only when a packet goes out, so the direction covers all movement since that send.
	/// </summary>
	Vector3 old_position = new Vector3( float.MaxValue, float.MaxValue, float.MaxValue );
	/// <summary>
	/// Last sent rotation, muzzle and camera values, seeded with float.MaxValue for the same
	/// first-send reason.
	/// </summary>
	float old_rotation_y = float.MaxValue;
	float old_muzzle_dirention = float.MaxValue;
	float old_camera_rotation_y = float.MaxValue;

	void Awake ()
	{
		SetParent ("FieldManager");
	}

	void register_comm_event_callback()
	{
		if( is_registerd_comm_callback )
			return;

		is_registerd_comm_callback = true;

		//	Register Event
		foreach( EventCodeAndRecvDelegate data in array_event_code_delegates )
		{
			// Every handler is registered for ConnectionState.WorldEntered, the same state
			// PreDeleteInstance passes when removing them.
			Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.RegisterEventDelegate( Geo.Client.Comm.ConnectionState.WorldEntered, data.Code, data.RecvDelegate );
		}
	}

	public void SetupCommReceiveEvent()
	{
		// Calls after the first do nothing because of is_registerd_comm_callback.
		register_comm_event_callback();
	}


	void Update ()
	{
		// SendPlayerMovePacket relies on this step to move the timer off zero after a reset.
		elapsed_sended_player_move += Time.deltaTime;
	}

	public void	PreDeleteInstance()
	{
		// Removes each handler using the same state, code and delegate that were used to register
		// it.
		foreach( EventCodeAndRecvDelegate data in array_event_code_delegates )
		{
			Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.UnRegistEventDelegate( Geo.Client.Comm.ConnectionState.WorldEntered, data.Code, data.RecvDelegate );
		}
	}

	//========================================================
	/**
	 *	待機モーション更新
	 */
	static void		recv_motion_event( PacketBase _packet_base )
	{
		// Packets of any other type fail the as-cast and are ignored.
		MotionEvent event_data = _packet_base as MotionEvent;

		if( null == event_data )
			return;

		// Only other players and enemies are routed. Motion events for the own player, or for any
		// other object type, fall to default and are dropped.
		switch( event_data.OwnerFieldObjectId.objectType )
		{
			case Geo.Common.FieldObjectType.OTHER_PLAYER:
				SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveMotionEvent(_packet_base as MotionEvent);
				break;
			case Geo.Common.FieldObjectType.ENEMY:
				SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyAction(_packet_base as MotionEvent);
				break;
			default:
				break;
		}
	}

	//========================================================
	/**
	 *	フィールド上のオブジェクトの移動の受信
	 */
	static void		recv_move_event( PacketBase _packet_base )
	{
		//	CAST
		MoveEvent event_data = _packet_base as MoveEvent;

		if( event_data == null )
			return;
		
		
		//	CHECK TYPE
		switch( event_data.FieldObjectId.objectType )
		{
			// Own-player moves go to FieldPlayerManager through the IPlayerMoveEvent view of the
			// packet.
			case Geo.Common.FieldObjectType.OWN_PLAYER:
				{
					SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveMoveEvent( ( IPlayerMoveEvent )event_data );
					break;
				}
			// Enemy moves that arrive before FieldManager has finished initializing are dropped,
			// not queued.
			case Geo.Common.FieldObjectType.ENEMY:
				{
					//	初期化未完了のとき受信後の処理を行わない
					if( false == SingletonDeletableMonoBehaviour<FieldManager>.Instance.isFinishInitialize )
						return;

					SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyMoveEvent( event_data );
					break;
				}
			default:
				break;
		}
	}

	//========================================================
	/**
	 *	フィールド上のプレイヤーの移動更新情報を受信
	 */
	static void recv_move_collection( PacketBase _packet_base )
	{
		// One packet carries many moves. ForEach passes each entry's id, position array, rotation,
		// muzzle direction and camera rotation to the lambda.
		MoveEventCollection		_move_collection = _packet_base as MoveEventCollection;
		
		if( _move_collection == null )
			return;
		
		//	受信したデータを処理
		_move_collection.ForEach( ( id, pos, rot, muz, cam ) =>
		{

			// pos is read as a three-element x, y, z array, the same layout SendPlayerMovePacket
			// writes into MoveReq.Position.
			Vector3		position = new Vector3( pos[0], pos[1], pos[2] );

			SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveMoveEvent( id, position, rot, muz, cam );
		} );
	}

	//========================================================
	/**
	 *	Apcの出現情報を受信
	 */
	static void recv_apc_pop( PacketBase _packet_base )
	{
		// check_and_get_packet receives the expected event code, and a null result ends handling.
		ApcPopEvent event_data = check_and_get_packet<ApcPopEvent>( PacketCode.EventCode.ApcPop_130, _packet_base );

		if( null == event_data )
			return;

		//	出現した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;

		// Reached only when the packet's field id matches FieldManager.CurrentFieldId().
		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceivedApcPopEvent( event_data );
	}

	//========================================================
	/**
	 *	敵の出現情報を受信
	 */
	static void recv_enemy_pop( PacketBase _packet_base )
	{
		// Uses a plain cast instead of check_and_get_packet, so a packet of another type is
		// skipped without the code check.
		EnemyPopEvent popEvent = _packet_base as EnemyPopEvent;
		if( null == popEvent )
			return;

		//	出現した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( popEvent, popEvent.PacketCode ) )
			return;
		
		//	受信した敵の情報をキャッシュに追加
		SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyPopEvent(popEvent);
	}

	/// <summary>
	/// Forwarded to EnemyManager only once the packet has the expected type and field
	/// initialization has finished; requests that arrive earlier are dropped.
	/// </summary>
	static void recv_dash_state_request( PacketBase _packet_base )
	{
		DashStateRequestEvent event_data = check_and_get_packet<DashStateRequestEvent>( PacketCode.EventCode.DashStateRequest_116, _packet_base );

		if( null == event_data )
			return;

		if( false == SingletonDeletableMonoBehaviour<FieldManager>.Instance.isFinishInitialize )
			return;

		SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveDashStateRequestEvent( event_data );
	}

	static void recv_enemy_damage( PacketBase _packet_base )
	{
		DamageToEnemyEvent event_data = check_and_get_packet<DamageToEnemyEvent>( PacketCode.EventCode.DamageToEnemy_101, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyDamage( event_data );
	}

	/// <summary>
	/// Buffs are split by target: own-player buffs go to FieldPlayerManager, enemy buffs to
	/// EnemyManager's buff list, and any other object type is ignored.
	/// </summary>
	static void	recv_buff( PacketBase _packet_base )
	{
		BuffEvent event_data = check_and_get_packet<BuffEvent>( PacketCode.EventCode.Buff_104, _packet_base );

		if( null == event_data )
			return;

		//	バフの対象がプレイヤー
		if ( event_data.FieldObjectId.objectType == Geo.Common.FieldObjectType.OWN_PLAYER )
		{
			SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveBuffEvent( event_data );
		//	バフの対象がエネミー
		}else if ( event_data.FieldObjectId.objectType == Geo.Common.FieldObjectType.ENEMY)
		{
			SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyBuffList( event_data );
		}
	}

	static void	recv_enemy_parts_break( PacketBase _packet_base )
	{
		EnemyPartsBreakEvent event_data = check_and_get_packet<EnemyPartsBreakEvent>( PacketCode.EventCode.EnemyPartsBreak_128, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyPartsBreak( event_data );
	}

	/// <summary>
	/// The disable flag is checked first, so while damage is switched off the packet is not even
	/// parsed.
	/// </summary>
	static void recv_player_damage( PacketBase _packet_base )
	{
		//	ダメージのイベント停止
		if( true == SingletonDeletableMonoBehaviour<Field3DCommManager>.Instance.b_disable_damage_comm  )
			return;

		DamageToPlayerEvent event_data = check_and_get_packet<DamageToPlayerEvent>( PacketCode.EventCode.DamageToPlayer_100, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveDamageEvent( event_data );
	}

	static void	recv_drop_rewards( PacketBase _packet_base )
	{
		DropListEvent event_data = check_and_get_packet<DropListEvent>( PacketCode.EventCode.DropList_110, _packet_base );

		if( null == event_data )
			return;
		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveDropListEvent( event_data );
	}

	//	自分の位置情報送信
	public bool SendPlayerMovePacket( bool _bForce )
	{
		// Returns true only when a MoveReq is sent. The early returns before the timer reset leave
		// all state unchanged: no own player data, no controller, updates disabled, link aid
		// started, or too little time since the last send.
		FieldPlayerData fieldPlayerData = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.fieldOwnPlayerData;
		if( fieldPlayerData == null )
			return false;

		PlayerController player_controller = fieldPlayerData.playerController;
		if( null == player_controller )
			return false;

		if( false == player_controller.enabledUpdate )
			return false;
		
		if( player_controller.isStartLinkAid )
			return false;
		
		// Zero means a move or action was sent after the last Update. This holds even when _bForce
		// is true, so this method sends at most one packet per frame and none later in a frame
		// where an action was sent.
		if( elapsed_sended_player_move == 0.0f )
			return false;

		// Forcing skips only the interval check.
		if( false == _bForce )
		{
			if( elapsed_sended_player_move < PLAYER_MOVE_PACKET_INTERVAL )
				return false;
		}

		// The timer is reset before the unchanged-state test, so a skipped duplicate also restarts
		// the interval.
		elapsed_sended_player_move = 0.0f;
		
		Vector3		position = Vector3.zero;
		// position starts as the real transform position. test_org_position keeps that unchanged
		// copy for the movement vector and for old_position.
		Vector3		test_org_position = position = player_controller.transform.position;
				
		float rotation_y = player_controller.transform.rotation.eulerAngles.y;
		float muzzle_direction = player_controller.MuzzleDirection;
		float camera_rotation_y = player_controller.CameraRotationY;

		//	移動方向
		if( player_controller.moveState != PlayerController.MOVE_STATE.Stand )
		{
			//	移動ベクトル
			Vector3		d = test_org_position - old_position;
			// The vector is flattened before normalizing, so vertical motion does not tilt the
			// direction. For example, a move from (0,0,0) to (3,2,4) gives d = (0.6, 0, 0.8), and
			// with the factor of 350 the sent position is (213, 2, 284).
			d.y = 0.0f;
			// Unity's Normalize turns a near-zero vector into zero, so a moving state with no real
			// horizontal displacement sends the actual position.
			d.Normalize();

			//	指定の移動先の地点
			Vector3		expanded_d = expanded_move_pos_size * d;
			position += expanded_d;
		}

		//	移動していない場合は飛ばす
		if(	position == old_send_position
			 && rotation_y == old_rotation_y
			 && muzzle_direction == old_muzzle_dirention
			 && camera_rotation_y == old_camera_rotation_y
			)
		{
			// The send is skipped when the pushed-ahead position is equal under Unity's
			// approximate Vector3 equality and all three angles match exactly. In that case the
			// stored values stay as they were.
			return false;
		}

		//	前回の値を保存
		old_position = test_org_position;
		// These values are saved only on a real send, so later comparisons and movement vectors
		// always refer to the last transmitted state.
		old_send_position = position;
		old_rotation_y = rotation_y;
		old_muzzle_dirention = muzzle_direction;
		old_camera_rotation_y = camera_rotation_y;

		// Sent as a three-float array in x, y, z order, the layout recv_move_collection reads
		// back.
		float[] store_position = new float[]{ position.x, position.y, position.z };

		//	移動要求電文
		MoveReq req = new MoveReq();
		req.Position = store_position;
		req.Rotation = rotation_y;

		req.MuzzleDirection = muzzle_direction;
		req.CameraRotationY = camera_rotation_y;

		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Send( req, SERVER_TYPE.CHANNEL );

		return true;
	}

	//	プレイヤーの動作送信
	public static void SendPlayerAction( ActionControl.ActionSendingData _action_data, int _combo_count, bool _is_abyss_drive )
	{
		// The static entry points return when IsEntityInstance is false, before anything touches
		// Instance.
		if( false == IsEntityInstance )
			return;

		MotionReq req = new MotionReq();

		// Action and _combo_count are narrowed to byte. In an unchecked context a combo count of
		// 256 becomes 0.
		req.ActionIndex = ( byte )_action_data.Action;
		req.MotionId = _action_data.OptionalInteger;
		req.TargetObjectId = _action_data.TargetObjectId.Value;
		req.RotationY = _action_data.ActionRotateY;
		req.IsAbyssDrive = _is_abyss_drive;
		req.ComboCount = ( byte )_combo_count;
		req.CurrentPosition = _action_data.CurrentPosition;
		req.CurrentRotationAngleY = _action_data.CurrentRotationY;
		Instance.send_player_action( req );
		// Resetting the move timer makes SendPlayerMovePacket return false until the next Update
		// and restarts the 0.1 second interval from this action.
		Instance.elapsed_sended_player_move = 0.0f;

		//	チュートリアル向け
		if( SingletonMonoBehaviour<TutorialManager>.IsEntity )
		{
		 	// The tutorial hears about each sent action only while a TutorialManager exists.
		 	SingletonMonoBehaviour<TutorialManager>.Instance.CheckSendPlayerActionForTutorial( _action_data.Action );
		}
	}

	//	アラガミ移動支援
	public static void SendApcAction( FieldObjectId _apc_field_objectid, ActionControl.ActionSendingData _action_data, int _combo_count, bool _is_abyss_drive )
	{
		if( false == IsEntityInstance )
			return;

		MotionReq req = new MotionReq();

		// Same MotionReq fields as SendPlayerAction plus ApcFieldObjectId. Unlike it, this method
		// leaves the move timer and the tutorial check alone.
		req.ApcFieldObjectId = _apc_field_objectid;
		req.ActionIndex = ( byte )_action_data.Action;
		req.MotionId = _action_data.OptionalInteger;
		req.TargetObjectId = _action_data.TargetObjectId.Value;
		req.RotationY = _action_data.ActionRotateY;
		req.IsAbyssDrive = _is_abyss_drive;
		req.ComboCount = ( byte )_combo_count;
		req.CurrentPosition = _action_data.CurrentPosition;
		req.CurrentRotationAngleY = _action_data.CurrentRotationY;
		Instance.send_player_action( req );
	}

	void	send_player_action( MotionReq _req_packet )
	{
		// Used by SendPlayerAction and SendApcAction. The request always goes to the channel
		// server.
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Send( _req_packet, SERVER_TYPE.CHANNEL );
	}

	static void	recv_dead_event( PacketBase _packet_base )
	{
		DeadEvent event_data = check_and_get_packet<DeadEvent>( PacketCode.EventCode.Dead_106, _packet_base );

		if( null == event_data )
			return;

		//	プレイヤーが死亡
		if( event_data.Type == Geo.Common.FieldObjectType.OWN_PLAYER )
		{
			// Ids hold one object type per event. Player ids are turned into FieldObjectIds first,
			// enemy ids reach EnemyManager as plain ints, other types are ignored, and an empty
			// list does nothing.
			foreach( int player_id in event_data.Ids )
			{
				FieldObjectId id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId( player_id );
				SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveDeadEvent( id );
			}
		//	敵を倒した
		}else if ( event_data.Type == Geo.Common.FieldObjectType.ENEMY )
		{
			foreach( int enemy_id in event_data.Ids )
			{
				SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveEnemyDeadEvent( enemy_id );
			}
		}else
		{
		}
	}

	static void	recv_link_aid( PacketBase _packet_base )
	{
		LinkAidEvent event_data = check_and_get_packet<LinkAidEvent>( PacketCode.EventCode.LinkAid_133, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnLinkAidEvent( event_data );
	}

	static void	recv_link_aid_block( PacketBase _packet_base )
	{
		LinkAidBlockEvent event_data = check_and_get_packet<LinkAidBlockEvent>( PacketCode.EventCode.LinkAidBlock_134, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnLinkAidBlockEvent( event_data );
	}

	static void	recv_field_exit( PacketBase _packet_base )
	{
		// Same per-type split as recv_dead_event, but exits from any field other than the current
		// one are dropped first.
		FieldExitEvent event_data = check_and_get_packet<FieldExitEvent>( PacketCode.EventCode.FieldExit_7, _packet_base );

		if( null == event_data )
			return;

		//	フィールドから退場した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;
		
		if( event_data.Type == Geo.Common.FieldObjectType.OWN_PLAYER )
		{
			for( int i = 0; i < event_data.Ids.Length; ++i )
			{
				FieldObjectId id = Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId( event_data.Ids[i] );
				SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveFieldExitEvent( id );
			}
		}else if ( event_data.Type == Geo.Common.FieldObjectType.ENEMY )
		{
			for( int i = 0; i < event_data.Ids.Length; ++i )
			{
				SingletonDeletableMonoBehaviour<EnemyManager>.Instance.OnReceiveFieldExitEvent( event_data.Ids[i] );
			}
		}else
		{
		}
	}

	static void	recv_other_entrant( PacketBase _packet_base )
	{
		// Other players' entries are forwarded only when they concern the current field.
		FieldEntrantOtherEvent event_data = check_and_get_packet<FieldEntrantOtherEvent>( PacketCode.EventCode.FieldEntrantOther_24, _packet_base );

		if( null == event_data )
			return;

		//	フィールドに入場した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceivedFieldEntrantOtherEvent( event_data );
	}

	static void	recv_levelup_player( PacketBase _packet_base )
	{
		LevelUpAnyoneEvent event_data = check_and_get_packet<LevelUpAnyoneEvent>( PacketCode.EventCode.LevelUpAnyone_109, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveLevelupEvent( event_data );
	}

	static void recv_item_use( PacketBase _packet_base )
	{
		UseItemAnyoneEvent event_data = check_and_get_packet<UseItemAnyoneEvent>( PacketCode.EventCode.UseItemAnyone_16, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveUseItemEvent( event_data );
	}

	static void recv_recovery( PacketBase _packet_base )
	{
		RecoveryEvent event_data = check_and_get_packet<RecoveryEvent>( PacketCode.EventCode.Recovery_108, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveRecoveryEvent( event_data );
	}

	static void recv_eat_success( PacketBase _packet_base )
	{
		EatSuccessEvent event_data = check_and_get_packet<EatSuccessEvent>( PacketCode.EventCode.EatEnemySucceed_124, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveEatSuccess( event_data );
	}

	static void recv_gather_pop_list( PacketBase _packet_base )
	{
		// Gather point pop lists are handled by FieldManager, not FieldPlayerManager.
		GatherPopEvent event_data = check_and_get_packet<GatherPopEvent>( PacketCode.EventCode.RareMaterial_112, _packet_base );

		if(null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldManager>.Instance.OnReceiveGatherPopEvent( event_data );
	}

	//	希少素材入手
	public static void SendGatherRequest( int _gather_point_id )
	{
		if( false == IsEntityInstance )
			return;
		
		// The instance method does the work, so the guard above must run before Instance is used.
		Instance.send_gather_req( _gather_point_id );
	}

	void send_gather_req( int _gather_point_id )
	{
		GatherItemReq	gather_item_req = new GatherItemReq( );
		gather_item_req.gatherPointID = _gather_point_id;

		// The reply is matched by GatherItem and handed to recv_gather_res along with its
		// result.
		ReqResTimeoutTask.Create( gather_item_req, PacketCode.ResponseCode.GatherItem, recv_gather_res );
	}

	static void	recv_gather_res( ReqResTimeoutResult _result, PacketBase _packet_base )
	{
		// ReqResTimeoutTask calls this with its result. check_and_get_responce_packet receives
		// that result together with the packet, and a null return ends handling.
		GatherItemRes	gather_item_res = check_and_get_responce_packet<GatherItemRes>(_result, _packet_base );

		if(null == gather_item_res )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveGatherItemResponse( gather_item_res );
	}

	//	装備変更通知受信
	static void recv_equip_change_anyone( PacketBase _packet_base )
	{
		EquipChangeAnyoneEvent event_data = check_and_get_packet<EquipChangeAnyoneEvent>( PacketCode.EventCode.EquipChangeAnyone_14, _packet_base );

		if( null == event_data )
			return;
		
		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveEquipChangeEvent( event_data );
	}

	//	トラップ出現
	static void recv_trap_pop( PacketBase _packet_base )
	{
		// Traps that pop in other fields are dropped by the field check below.
		TrapPopEvent event_data = check_and_get_packet<TrapPopEvent>(PacketCode.EventCode.TrapPop_118,_packet_base );

		if( null == event_data )
			return;

		//	出現した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;

		SingletonDeletableMonoBehaviour<FieldManager>.Instance.OnReceiveTrapPopEvent( event_data );
	}
	
	//	トラップ削除
	static void recv_trap_remove( PacketBase _packet_base )
	{
		TrapRemoveEvent event_data = check_and_get_packet<TrapRemoveEvent>( PacketCode.EventCode.TrapRemove_119,_packet_base );

		if( null == event_data )
			return;

		//	出現した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;

		// One FieldManager call per trap id; an empty TrapIds array removes nothing.
		for( int count = 0 ; count < event_data.TrapIds.Length ; ++count )
			SingletonDeletableMonoBehaviour<FieldManager>.Instance.OnReceiveTrapRemoveEvent( event_data.TrapIds[count] );
	}

	static void recv_stealth_field( PacketBase _packet_base )
	{
		StealthFieldEvent event_data = check_and_get_packet<StealthFieldEvent>( PacketCode.EventCode.StealthField_121, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveStealthFieldEvent( event_data );
	}

	static void recv_area_of_effect_pop( PacketBase _packet_base )
	{
		// Area-of-effect pops, like their removals below, are checked against the current field
		// before FieldManager sees them.
		AOEPopEvent event_data = check_and_get_packet<AOEPopEvent>( PacketCode.EventCode.AreaOfEffectPop_122, _packet_base );

		if( null == event_data )
			return;

		//	出現した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;

		SingletonDeletableMonoBehaviour<FieldManager>.Instance.OnReceiveAOEPopEvent( event_data );
	}

	static void recv_area_of_effect_remove( PacketBase _packet_base )
	{
		AOERemoveEvent event_data = check_and_get_packet<AOERemoveEvent>( PacketCode.EventCode.AreaOfEffectRemove_123, _packet_base );

		if( null == event_data )
			return;

		//	出現した場所が現在のフィールド以外なら無視
		if( false == is_valid_current_field_id_event( event_data, event_data.PacketCode ) )
			return;

		// One FieldManager call per AOE id; an empty AOEIds array does nothing.
		for( int count = 0 ; count < event_data.AOEIds.Length ; ++count )
			SingletonDeletableMonoBehaviour<FieldManager>.Instance.OnReceiveAOERemoveEvent( event_data.AOEIds[count] );
	}

	/// <summary>
	/// Public, unlike the other handlers, but it follows the same check-and-forward pattern.
	/// </summary>
	public static void	recv_abyss_drive_change_anyone( PacketBase _packet_base )
	{
		ChangeAbyssFactorAnyoneEvent event_data = check_and_get_packet<ChangeAbyssFactorAnyoneEvent>( PacketCode.EventCode.ChangeAbyssFactorAnyone_125, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveChangeAbyssFactorEvent( event_data );
	}

	static void recv_aragami_bullet_get( PacketBase _packet_base )
	{
		AragamiBulletGetEvent event_data = check_and_get_packet<AragamiBulletGetEvent>( PacketCode.EventCode.AragamiBulletGet_126, _packet_base );

		if( null == event_data )
			return;

		// Acquired bullets go to GameManager's aragamiBulletController instead of a field manager.
		SingletonMonoBehaviour<GameManager>.Instance.aragamiBulletController.SetAragamiBullet( event_data );
	}

	static void recv_burst_begin( PacketBase _packet_base )
	{
		BurstBeginEvent event_data = check_and_get_packet<BurstBeginEvent>( PacketCode.EventCode.BurstBegin_127, _packet_base );

		if( null == event_data )
			return;

		SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.OnReceiveBurstBeginEvent(event_data);
	}

	public static void SendAragamiBulletShot( int _aragami_bullet_id, FieldObjectId _target_object_id, bool _is_pass_shot)
	{
		if( false == IsEntityInstance )
			return;

		// The instance method builds AragamiBulletShotReq from the three arguments and sends it to
		// the channel server.
		Instance.send_aragami_bullet_shot( _aragami_bullet_id, _target_object_id, _is_pass_shot);
	}

	void send_aragami_bullet_shot( int _aragami_bullet_id, FieldObjectId _target_object_id, bool _is_pass_shot)
	{
		var req = new AragamiBulletShotReq(_aragami_bullet_id, _target_object_id, _is_pass_shot);
		
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Send(req, SERVER_TYPE.CHANNEL );
	}

	public void SendCollideHit( FieldObjectCollided _collided )
	{
		// Returns without sending when _collided is null or the scene manager is not idle.
		if( null == _collided )
			return;

		if( false == SingletonMonoBehaviour<SceneManager>.Instance.isIdle )
		{
			return;
		}

		// Stamps _collided with local-time ticks from DateTime.Now, in 100-nanosecond units, just
		// before it is wrapped in the request.
		_collided.Timestamp = System.DateTime.Now.Ticks;

		var req = new CollidedFieldObjectReq(_collided);
		
		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Send(req, SERVER_TYPE.CHANNEL );
	}

	public void SendShotBullet( ShotType _type, short _request_shot_id, int _master_id )
	{
		// Sends without the IsEntityInstance or scene-idle checks that other senders in this class
		// use; the shot id is a short.
		ShotBulletReq req = new ShotBulletReq( );
		req.RequestType = _type;
		req.ShotUniqueId = _request_shot_id;
		req.ShotMasterId = _master_id;

		Singleton<Geo.Client.Comm.CommunicationBehaviour>.Instance.Send( req, SERVER_TYPE.CHANNEL );
	}

	#region redirect
	/// <summary>
	/// Returns false for a null packet or for one whose FieldId differs from
	/// FieldManager.CurrentFieldId(). The pop, exit, entrant, trap and AOE handlers use it to drop
	/// events from other fields.
	/// </summary>
	static bool is_valid_current_field_id_event( IPopObjectPacket _packet, PacketCode.EventCode _code )
	{
		if( null == _packet )
			return false;

		//	出現した場所が現在のフィールド以外なら無視
		if( _packet.FieldId != FieldManager.CurrentFieldId() )
			return false;

		return true;
	}

	static string search_caller_method_name()
	{
		System.Diagnostics.StackFrame	frame = new StackFrame( 2 );
		System.Reflection.MethodBase	method_info = frame.GetMethod();

		return method_info.Name;
	}

	[Conditional( "SERIOUS_ENEMY_ACTION_ID" )]
	static void serious_enemy_action_id( MotionEvent _event )
	{
	}
	#endregion
}
