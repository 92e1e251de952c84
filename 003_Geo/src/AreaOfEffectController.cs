/*
 * Runs one area-of-effect instance from its warm-up effect through one or more damage windows,
 * then reports itself finished so its owner can drop it. The constructor looks up the master data
 * and places the area. It then uses the milliseconds elapsed since activation to start in the
 * warm-up (Begin) state, jump straight into a later window (Attack), or end at once. Each frame
 * Update counts life_span_sec down: expiry moves Begin to Attack, and each Attack expiry either
 * reopens the collision for another window or tears everything down. During a window the collision
 * calls back on contact, and a hit on the local player is reported once per window.
 */
using Geo.Common;
using UnityEngine;
using System.Collections.Generic;

public class AreaOfEffectController
{
	const int INVALID_EFFECT_ID = -1;

	public readonly int AOEId;

	/// <summary>
	/// Seconds left in the current state; reset from master timings on each state change and
	/// counted down by Update.
	/// </summary>
	float life_span_sec;
	AreaOfEffectMaster master;
	Vector3 position;
	Quaternion rotate;
	State aoe_state;
	LocationCollision aoe_collision;
	/// <summary>
	/// Windows already completed; the area ends when this reaches master.NumOfActive.
	/// </summary>
	int current_emit_count;
	/// <summary>
	/// Hit-volume ids already reported in the current window; cleared when a new window opens, so
	/// each player is hit at most once per window.
	/// </summary>
	List<int> list_hit_target = new List<int>();
	/// <summary>
	/// Id of the effect currently held, or INVALID_EFFECT_ID when none is held.
	/// </summary>
	int effect_id = INVALID_EFFECT_ID;

	int user_object_id;
	
	//ステート(エフェクトの再生開始から終了まで)
	enum State
	{
		Begin,	//再生開始
		Attack,	//アクティブになった判定
		End,	//再生終了
	};

	public AreaOfEffectController( int _aoe_id, int _master_id, Vector3 _v1, Vector3 _v2, int _time_from_activated_miri_sec, int _user_object_id )
	{
		AOEId = _aoe_id;
		user_object_id = _user_object_id;

		master = MasterDataManager.areaOfEffectData.Find( _master_id );
		// Without master data there is nothing to place or time, so the instance starts ended and
		// the manager drops it on its next Update.
		if( master == null )
		{
			aoe_state = State.End;
			return;
		}

		//コリジョンパラメータによる場所情報を保持
		switch( master.collisionParameter.colliderType )
		{
			//スフィア
			case LocationColliderType.Sphere:
			//ライン
			case LocationColliderType.Line:
			//カプセル
			case LocationColliderType.Capsule:
			//ピラー
			case LocationColliderType.Pillar:
				position = _v1;
				// _v2 is used as a facing direction; effects use only the yaw of this rotation,
				// while the collision receives the full rotation.
				rotate = Quaternion.LookRotation( _v2 );
				break;
			//セクター:未実装
			default:
				// Any other collider type starts ended without playing anything.
				aoe_state = State.End;
				return;
		}

		//経過ミリ秒を秒に変換
		float t_time_from_activated_sec = _time_from_activated_miri_sec / 1000f;

		//発動までの残り時間(秒)を算出
		life_span_sec = master.SecToActivate - t_time_from_activated_sec;

		//経過時間が発動までの秒数をオーバーしていれば、すぐに発動する
		if( life_span_sec <= 0.0f )
		{
			//アクティブか終了かを判定
			life_span_sec = master.ActiveSpanSec + life_span_sec;
			// Worked example with SecToActivate 1, ActiveSpanSec 2 and 4000 ms elapsed: remaining
			// is -3, then 2+(-3)=-1. The loop runs only when the value is still not positive, and
			// stops once every window is counted.
			current_emit_count = 0;
			// Continuing the example: the first pass counts one finished window and leaves
			// 2+(-1)=1 second of the second window. With NumOfActive 2 the area resumes in Attack
			// with 1 s left; with NumOfActive 1 it ends.
			while(life_span_sec <= 0 && current_emit_count < master.NumOfActive)
			{
				//1回アクティブにしたかのカウントを加算
				current_emit_count++;

				//残り時間Minusした分に後発したAOEのActivateSpanSecがあてがわれる
				life_span_sec = master.ActiveSpanSec + life_span_sec;
			}

			//起動回数が登録されている起動回数以上であれば終了
			if( current_emit_count >= master.NumOfActive )
			{
				aoe_state = State.End;
				return;
			}

			//判定発動ステートに変更
			aoe_state = State.Attack;
		}
		else
		{
			// Still inside the warm-up, so life_span_sec keeps the remaining delay: for example,
			// SecToActivate 1.5 with 500 ms elapsed leaves 1.0 s.
			aoe_state = State.Begin;
		}

		//エフェクトを再生
		play_effect();
	}

	/// <summary>
	/// アニメーション終了
	/// </summary>
	public bool isEnd
	{
		get
		{
			return aoe_state == State.End;
		}
	}

	/// <summary>
	/// Only Begin and Attack have a running timer; an ended area does nothing here.
	/// </summary>
	public void Update()
	{
		switch( aoe_state )
		{
			case State.Begin:
			case State.Attack:
				update_life_time();
				break;
			default:
				break;
		}
	}

	void update_life_time()
	{
		life_span_sec -= Time.deltaTime;
		if( life_span_sec <= 0 )
		{
			switch( aoe_state )
			{
				case State.Begin:
					// The warm-up effect is removed before change_state plays the window effect
					// and creates the collision.
					remove_effect();
					change_state( State.Attack );
					break;

				case State.Attack:
					//判定を1回行ったものとして数え、規定回数に達していなければ再稼働させる
					current_emit_count++;
					if( current_emit_count >= master.NumOfActive)
					{
						// Last window done: collision and effect are released here, so the manager
						// can drop the ended instance without calling FinalizeAOE.
						destroy_collision();
						remove_effect();
						change_state( State.End );
					}
					else
					{
						// A new window starts at the full ActiveSpanSec; any time overshot below
						// zero this frame is not carried over.
						life_span_sec = master.ActiveSpanSec;
						// Clearing the list and refreshing the collision let players already hit
						// be hit again in the new window.
						list_hit_target.Clear();
						aoe_collision.RefleshCollision();
					}
					break;

				case State.End:
					break;
			}
		}
	}

	void set_next_state()
	{
		State next_state = ++aoe_state;
		change_state( next_state );
	}
	/// <summary>
	/// Sets the state and resets life_span_sec from master data; entering End returns before
	/// play_effect, so nothing new is spawned.
	/// </summary>
	void change_state( State _next_state )
	{
		aoe_state = _next_state;
		switch( _next_state )
		{
			case State.Begin:
				life_span_sec = master.SecToActivate;
				break;
			case State.Attack:
				life_span_sec = master.ActiveSpanSec;
				break;
			default:
				return;
		}

		//エフェクトを再生
		play_effect();
	}
	void create_collision()
	{
		if( master == null )
			return;

		//ロケーションコリジョンのインスタンスを作成
		GameObject obj = new GameObject();
		// The collision lives on its own new GameObject, which destroy_collision later destroys.
		aoe_collision = obj.AddComponent<LocationCollision>();
		// on_collision_enter is handed over as the hit callback for this collision.
		aoe_collision.EmitCollision( this.on_collision_enter, master.collisionParameter, position, rotate );
	}

    /// <summary>
    /// コリジョンが衝突した時のイベントハンドルを行う
    /// </summary>
    /// <param name="_collider">衝突した対象</param>
    /// <param name="_aoe_pos">衝突した時のエリアオブエフェクトの座標</param>
    void on_collision_enter(Collider _collider, Vector3 _aoe_pos)
    {
        if (null == _collider) { return; }
        //すでにフィールド終了時にはマネージャだけ持っていっている可能性がある
        if (!SingletonDeletableMonoBehaviour<FieldManager>.IsEntityInstance) { return; }

        // Only colliders that the field manager maps to a player hit volume continue; everything
        // else is ignored.
        HitVolumeInfo t_hit_volume_info = FieldManager.Instance.CheckHitVolume(_collider.transform);
        if (null == t_hit_volume_info) { return; }
        if (!t_hit_volume_info.isPlayer) { return; }

        // Repeated contacts from the same player within one window are ignored.
        if (list_hit_target.Contains(t_hit_volume_info.Id))
        {
            return;
        }
        list_hit_target.Add(t_hit_volume_info.Id);

        //HitVolumeInfoのIDはプレイヤーID。FieldObjectIdと互換性があるので変換する
        FieldObjectId t_field_object_id = FieldObjectId.CreateFieldObjectIdFromPlayerId(t_hit_volume_info.Id);
        PlayerController t_player_controller = FieldPlayerManager.Instance.PlayerControllerFromFieldObjectId(t_field_object_id);
        // Hits apply only to a player controller that exists and belongs to this client; remote
        // players are skipped on the next line.
        if (null == t_player_controller) { return; }

        //リモートプレイヤー
        if (t_player_controller.isOtherPlayer == true) { return; }

        //PopIDからEnemyIDを変換し、それをAOEを取りに行ったコードと合せる
        int t_enemy_id = EnemyManager.Instance.EnemyIdFromPopId(this.user_object_id);
        // user_object_id holds the caster's pop id, which is converted to an enemy id before the
        // hit is reported with this area's id and master id.
        IPlayerHitCollisionController t_player_hit_collision_controller = t_player_controller.GetOperationUnit<IPlayerHitCollisionController>(OperationUnitType.PlayerHitCollisionController);
        t_player_hit_collision_controller.ReceiveHitAOE(t_enemy_id, this.AOEId, this.master.MasterId, _aoe_pos);
    }

	void play_effect()
	{
		string t_effect_name;
		float t_rotation;
		switch( aoe_state )
		{
			case State.Begin:
				t_effect_name = master.ActivateEffectName;
				// During warm-up only Line areas rotate their effect; other shapes play it
				// unrotated.
				if( master.collisionParameter.colliderType == LocationColliderType.Line )
				{
					t_rotation = rotate.eulerAngles.y;
				}
				else
				{
					t_rotation = 0;
				}
				break;
			case State.Attack:
				t_effect_name = master.EffectName;
				t_rotation = rotate.eulerAngles.y;
				// The collision is created whenever Attack is entered, even if the effect name
				// checked below is empty.
				create_collision();
				break;
			default:
				return;
		}

		if( string.IsNullOrEmpty( t_effect_name ) )
			return;

		// Effects are rotated around y only, using the angle chosen above.
		effect_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( t_effect_name, null, position, Quaternion.Euler( new Vector3 ( 0.0f, t_rotation, 0.0f ) ), false, 1.0f );
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( effect_id );
	}

	/// <summary>
	/// AOEが不要になる時は必ずこれを呼ぶ
	/// </summary>
	public void FinalizeAOE()
	{
		destroy_collision();
		remove_effect();
	}

	void remove_effect()
	{
		if( effect_id == INVALID_EFFECT_ID )
			return;
		
		// Non-looping effects are left to finish on their own, so only the stored id is forgotten.
		if( SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsLoopEffect( effect_id ) == false )
		{
			effect_id = INVALID_EFFECT_ID;
			return;
		}
		
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove( effect_id );
		effect_id = INVALID_EFFECT_ID;
	}
	
	void destroy_collision()
	{
		if( aoe_collision != null )
			GameObject.Destroy( aoe_collision.gameObject );
	}
}
