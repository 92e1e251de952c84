/*
 * Tracks a downed player's countdown using wall-clock time. VergeOfDeath lasts up to 60 s from
 * Start, while link aid can be accepted; then ApparentDeath follows, with ApparentDeathNearLimit
 * after 900 s elapsed and TimeupRecovery once 960 s have passed. The DeadState setter raises
 * OnChangeState only on real changes, and the handlers registered in the constructor play or stop
 * two death effects and, on Revocer, ask the owner's damage manager to leave its death state.
 * Update must be called regularly to advance the timers, while Recovery and OnRecvLinkAid are
 * driven from outside.
 */
using System;

using UnityEngine;


using Geo.Common;
using Geo.Common.Player;
using Geo.Common.GameParameter;


public class DeadStateController : IDeadStateController, IPlayerOperationUnit
{

	public enum DeadStateType : int
	{
		None = 0,
		VergeOfDeath,
		AcceptLinkAid,
		ApparentDeath,
		Revocer,
		ApparentDeathNearLimit,
		TimeupRecovery,

		//死にかけ、受付中、仮死(死)、復活中
	};

	public const float APPARENT_DEATH_NEAR_LIMIT_SEC = 60f;
	private const float APPARENT_DEATH_LIMIT_SEC = 900.0f;

	private int dead_effect_id1;
	private int dead_effect_id2;
	private System.DateTime start_time;

	LinkAidBlockType link_aid_block_type;

	DeadStateType state;

	readonly PlayerController owner_player_controller;
	PlayerController link_aid_player_controller;

	Vector3 recovery_pos = Vector3.zero;
	float recovery_rotate_y = 0f;

	private int player_id = -1;

	public DeadStateController(int _player_id, Action<DeadStateType> _on_change_dead_state, PlayerController _owner, bool _is_controlable_player)
	{
		player_id = _player_id;
		// A multicast delegate invokes handlers in registration order, so the built-in effect
		// handlers run before the caller's callback on each change.
		OnChangeState += on_change_VergeOfDeath;
		OnChangeState += on_change_ApparentDeath;
		OnChangeState += on_change_Revocer;
		// 常に１つセットされているから
		if (null != _on_change_dead_state)
		{
			OnChangeState += _on_change_dead_state;
		}

		owner_player_controller = _owner;

		// Both death effects are generated once here and are afterwards only played or stopped.
		dead_effect_id1 = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
																	new EffectManager.GenerateEffectParam(Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_owner.PlayerId), "ef_s_Death_Step1", _owner.transform, Vector3.zero));
		dead_effect_id2 = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(
																	new EffectManager.GenerateEffectParam(Geo.Common.FieldObjectId.CreateFieldObjectIdFromPlayerId(_owner.PlayerId), "ef_s_Death_Step2", _owner.transform, Vector3.zero));
	}


	// API


	public event Action<DeadStateType> OnChangeState = _dead_state => { return; };// dummy

	public OperationUnitType OperationUnitType
	{
		get
		{
			return OperationUnitType.DeadStateController;
		}
	}

	public bool IsPublic
	{
		get
		{
			return true;
		}
	}

	public void SetReferences()
	{
	}

	public GameParameter.RecoveryType SelectRecoveryType { get; private set; }


	public bool isLinkAidBlocking
	{
		get
		{
			return link_aid_block_type == LinkAidBlockType.Block;
		}
	}

	public DeadStateType DeadState
	{
		get
		{
			return state;
		}
		set
		{
			// Assigning the current value again raises no event.
			if (value == state)
			{
				return;
			}

			state = value;
			OnChangeState(state);
		}
	}

	public float VergeOfDeathLimit { get; private set; }
	public float ApparentDeathLimit { get; private set; }


	public void Start()
	{
		// Gives the full countdown: starting now, the verge period runs 60 s, and the party
		// manager is told that wait time.
		start_time = System.DateTime.Now;

		VergeOfDeathLimit = APPARENT_DEATH_NEAR_LIMIT_SEC;
		ApparentDeathLimit = APPARENT_DEATH_LIMIT_SEC;
		DeadState = DeadStateType.VergeOfDeath;
		link_aid_block_type = LinkAidBlockType.NoBlock;
		SelectRecoveryType = GameParameter.RecoveryType.None;
	
		SingletonMonoBehaviour<PartyManager>.Instance.SetMemberLinkAidWaitTime(player_id, VergeOfDeathLimit);
	}
	
	/// <summary>
	/// 死体ステート開始
	/// </summary>
	public void Start(float _remain_link_aid_sec)
	{
	 	// Remaining values above 60 s are ignored, leaving the state and timers unchanged.
	 	if (_remain_link_aid_sec > APPARENT_DEATH_NEAR_LIMIT_SEC)
		{
			return;
		}

		// Back-dates start_time so Update's elapsed-time math matches; with 20 s remaining, start
		// is 40 s ago, and Update computes 60 - 40 = 20.
		start_time = System.DateTime.Now - TimeSpan.FromSeconds(APPARENT_DEATH_NEAR_LIMIT_SEC - _remain_link_aid_sec);

		VergeOfDeathLimit = _remain_link_aid_sec;
		// Zero or a negative value goes straight to ApparentDeath with elapsed time already past
		// 60; for example, -5 gives 65 s elapsed and an ApparentDeathLimit of 895 on the next
		// Update.
		if (VergeOfDeathLimit <= 0)
		{
			DeadState = DeadStateType.ApparentDeath;
		}
		else
		{
			DeadState = DeadStateType.VergeOfDeath;
		}

		link_aid_block_type = LinkAidBlockType.NoBlock;
		SelectRecoveryType = GameParameter.RecoveryType.None;

		SingletonMonoBehaviour<PartyManager>.Instance.SetMemberLinkAidWaitTime(player_id, VergeOfDeathLimit);
	}

	#region ドキュメントまとめ途中
	/// <summary>
	/// Linkaid要求受付ステートへと遷移する
	/// </summary>
	/// <param name="_link_aid_field_object_id">助けに来た子のIDを渡してください</param>
	public void OnRecvLinkAid(FieldObjectId _link_aid_field_object_id)
	{
		if(null != link_aid_player_controller)
		{
			// 二重に受け取らない
			return;
		}
		// The rescuer is held until Update sees its link aid stop or Recovery clears it.
		link_aid_player_controller = SingletonDeletableMonoBehaviour<FieldPlayerManager>.Instance.PlayerControllerFromFieldObjectId(_link_aid_field_object_id);

		DeadState = DeadStateType.AcceptLinkAid;
	}

	/// <summary>
	/// 自動蘇生を行う
	/// </summary>
	/// <param name="_pos">蘇生座標</param>
	/// <param name="_rotate_y">蘇生回転</param>
	public void Recovery(GameParameter.RecoveryType _recovery_type, Vector3 _pos, float _rotate_y)
	{
		// Stored before the state change because on_change_Revocer reads them through on_recover
		// during that assignment.
		recovery_pos = _pos;
		recovery_rotate_y = _rotate_y;
		SelectRecoveryType = _recovery_type;

		DeadState = DeadStateType.Revocer;

		// リンクエイドレスキュー時はSEとヴォイスの再生を行う
		if (_recovery_type == RecoveryType.LinkAidRescue)
		{
			Vector3 efcs_pos = owner_player_controller.Position;
			int eid = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect(new EffectManager.GenerateEffectParam(
				owner_player_controller.FieldObjectId, "ef_c_revive", null, efcs_pos));
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(eid);
			// The rise sound plays only when the effect manager reports the effect as rendered.
			if (SingletonDeletableMonoBehaviour<EffectManager>.Instance.IsRenderer(eid))
			{
				PlayerCommonSEList.PlaySE(PlayerCommonSEType.RISE, efcs_pos);
			}
			owner_player_controller.PlaySystemVoice(SystemVoiceId.Recover);
		}

		// リンクエイドが行われていた場合には、その相手のアクションステートを解除する
		{
			if (null != link_aid_player_controller)
			{
				// Ends the rescuer's link-aid action when that unit exists.
				var link_aid_controller = link_aid_player_controller.GetOperationUnit<ILinkAidController>(OperationUnitType.LinkAidController);
				if (link_aid_controller != null)
				{
					link_aid_controller.LinkAidEnd();
				}
			}
		}

		// Revocer and TimeupRecovery ignore the timer in Update, so these values matter only until
		// a Start overload resets them.
		VergeOfDeathLimit = 0.0f;
		start_time = System.DateTime.MinValue;

		link_aid_player_controller = null;
	}

	public void Update()
	{
		// Elapsed seconds since start_time, measured on the system clock.
		float duration_time = (float)(System.DateTime.Now - start_time).TotalSeconds;

		switch (DeadState)
		{
			case DeadStateType.None:
				break;
			case DeadStateType.VergeOfDeath:
				// A rescuer whose link aid has stopped is dropped while the countdown continues.
				if (null != link_aid_player_controller
					&& !link_aid_player_controller.IsStartLinkAid())
				{
					link_aid_player_controller = null;
				}
				// For example, 15 s elapsed leaves a limit of 45.
				VergeOfDeathLimit = APPARENT_DEATH_NEAR_LIMIT_SEC - duration_time;
				if (VergeOfDeathLimit <= 0)
				{
					VergeOfDeathLimit = 0f;
					DeadState = DeadStateType.ApparentDeath;
				}
				break;
			case DeadStateType.AcceptLinkAid:
				// start_time keeps running during AcceptLinkAid. Falling back to VergeOfDeath
				// therefore recomputes the limit from the total elapsed time and can pass straight
				// on to ApparentDeath.
				if (null == link_aid_player_controller)
				{
					DeadState = DeadStateType.VergeOfDeath;
				}
				else if (!link_aid_player_controller.IsStartLinkAid())
				{
					link_aid_player_controller = null;
					DeadState = DeadStateType.VergeOfDeath;
				}
				break;
			case DeadStateType.ApparentDeath:
				// Apparent death runs 900 s after the 60 s verge period; with 930 s elapsed the
				// limit is 30, which is under 60, so the state becomes ApparentDeathNearLimit.
				ApparentDeathLimit = APPARENT_DEATH_LIMIT_SEC + APPARENT_DEATH_NEAR_LIMIT_SEC - duration_time;
				if (ApparentDeathLimit < APPARENT_DEATH_NEAR_LIMIT_SEC)
				{
					if (ApparentDeathLimit > 0.0f)
					{
						DeadState = DeadStateType.ApparentDeathNearLimit;
					}
					else
					{
						ApparentDeathLimit = 0f;
						DeadState = DeadStateType.TimeupRecovery;
					}
				}
				break;
			case DeadStateType.ApparentDeathNearLimit:
				ApparentDeathLimit = APPARENT_DEATH_LIMIT_SEC + APPARENT_DEATH_NEAR_LIMIT_SEC - duration_time;
				if (ApparentDeathLimit <= 0)
				{
					ApparentDeathLimit = 0f;
					DeadState = DeadStateType.TimeupRecovery;
				}
				break;
			case DeadStateType.Revocer:
				break;
			case DeadStateType.TimeupRecovery:
				break;
			default:
				break;
		}
	}
	#endregion

	/// <summary>
	/// リンクエイド要求を受け取れるかどうか、特に制限がかかっている場合に、受付中のLinkAllAttacker以外のLinkAllAttackerを拒否する処理が入っている
	/// </summary>
	public bool CanRecvLinkAidLimit(FieldObjectId _own_object_id)
	{// 少なくとも死体で無いと話にならない
		// AcceptLinkAid and every later state return false; in VergeOfDeath, a held rescuer admits
		// only itself.
		if (DeadState != DeadStateType.VergeOfDeath)
		{
			return false;
		}
		if (null != link_aid_player_controller
			&& link_aid_player_controller.FieldObjectId != _own_object_id)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// リンクエイドの受付をブロックする設定を入れられる
	/// </summary>
	/// <param name="_block_type">リンクエイドの制限をかけるかどうか</param>
	public void SetLinkAidBlock(LinkAidBlockType _block_type)
	{
		// Read through isLinkAidBlocking; both Start overloads reset it to NoBlock.
		link_aid_block_type = _block_type;
	}



	// event


	// Old
	void on_change_VergeOfDeath(DeadStateType _dead_state_type)
	{
		// Plays the first death effect on each entry into VergeOfDeath, including a return from
		// AcceptLinkAid.
		if (_dead_state_type != DeadStateType.VergeOfDeath)
		{
			return;
		}
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(dead_effect_id1);
	}
	// Old
	void on_change_ApparentDeath(DeadStateType _dead_state_type)
	{
		if (_dead_state_type != DeadStateType.ApparentDeath)
		{
			return;
		}
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Stop(dead_effect_id1);
	}
	/// <summary>
	/// 死体復活時のEvent関数
	/// </summary>
	void on_change_Revocer(DeadStateType _dead_state_type)
	{
		if (_dead_state_type != DeadStateType.Revocer)
		{
		 	return;
		}
		// on_recover reads SelectRecoveryType, which Recovery sets before switching the state.
		on_recover(SelectRecoveryType);

		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Stop(dead_effect_id1);
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Stop(dead_effect_id2);
	}


	// private function


	/// <summary>
	/// 死体復活方法に応じた復帰処理を行う
	/// </summary>
	void on_recover(GameParameter.RecoveryType _type)
	{
		bool is_recover = false;
		// Each listed type leads to the damage manager's recovery; an unlisted type leaves
		// is_recover false and no recovery request is made. NotYieldedPosi also moves the player
		// to the stored position and rotation.
		switch (_type)
		{
			case GameParameter.RecoveryType.LastCheckpoint:// on line では一生無い
				is_recover = true;
				break;
			case GameParameter.RecoveryType.NotYieldedPosi:
				SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(dead_effect_id2);
				owner_player_controller.SetPosition(recovery_pos, recovery_rotate_y);
				is_recover = true;
				break;
			case GameParameter.RecoveryType.LinkAid:
				SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play(dead_effect_id2);
				is_recover = true;
				break;
			case GameParameter.RecoveryType.AbandonPassedCasualty:
				is_recover = true;
				break;
			case GameParameter.RecoveryType.LinkAidNoFall:
				is_recover = true;
				break;
			case GameParameter.RecoveryType.Resurrection:
			case GameParameter.RecoveryType.Course:
			case GameParameter.RecoveryType.Coin:
			case GameParameter.RecoveryType.NoCost:
				is_recover = true;
				break;
		}

		if(is_recover)
		{
			IDamageManager damage_manager = owner_player_controller.GetOperationUnit<IDamageManager>(OperationUnitType.DamageManager);
			// This only flags recovery. The damage manager plays the recover motion in its own
			// update and ignores the call when it is not in a death state.
			damage_manager.RecoverFromDeadState();
		}
	}
}
