/*
 * Runs the player's burst mode, which consists of a level from LEVEL_NULL to LEVEL_3, an end time,
 * and looping body and arm effects. StartBurst and AddBurstHalf set the level and end time and
 * play a start effect. Update moves the body dummy and drops the level to LEVEL_NULL once
 * Time.time reaches the end time. For the own player, Update also sets the gauge from the
 * remaining time. Setting the level passes it to the stamina unit and, at LEVEL_NULL, fires the
 * finish callback, so SetReferences must run before any level change.
 */
using System.Collections.Generic;
using UnityEngine;
using Geo.Common;

public class PlayerBurst : IPlayerBurst {
	public const int					BURST_POINT_MAX			=	100;
	/// <summary>
	/// Points drained per second, so max_burst_point / 30 gives the full duration; for example,
	/// 1000 / 30 = 33 s in integer division.
	/// </summary>
	private const int					BURST_POINT_DOWN_SEC	=	30;
	private	const int					MAX_BURST_DURATION_SEC	=	10;
	private	const string				burst_dummy_name		=	"BurstBodyDummy";
	private readonly bool				is_own_player;
	private int							burst_duration_second	=	0;
	private float						burst_end_time;
	private int							max_burst_time;
	private GameParameter.BurstLevel	burst_level;
	private readonly PlayerController	player_ctrl;
	private	IPlayerStamina				player_stamina			=	null;

	//更新時に必要なパラメータを格納するとこです
	private		GameObject			obj_burst_body_dummy;

	/// <summary>
	/// Effect handles, where -1 means none is playing. Each handle is removed before it is
	/// replaced.
	/// </summary>
	private int						burst_body_id				= -1;
	private int						burst_arms_id				= -1;

	private	int						max_burst_point;

	private UnityEngine.Transform	trs_body;
	private UnityEngine.Transform	trs_arms;
	private GameParameter.ArmsModeType	current_arms_type		=	GameParameter.ArmsModeType.Blade;

	private Vector3 buster_effect_pos		= new Vector3( 0, 0, 120 );
	private Vector3 short_effect_pos		= new Vector3( 0, 0, 100 );
	private Vector3 long_effect_pos			= new Vector3( 0, 0, 100 );
	private Vector3 guns_effect_pos			= new Vector3( 0, 0, 100 );
	private const string BODY_NAME			= "joint_Body";
	private const string ARMS_NAME			= "Arms_Object";
	private const int INVALID_ID			= -1;

	/// <summary>
	/// Empty defaults let the callbacks run before RegisterOnChangeBurstLevelEvent.
	/// </summary>
	private System.Action					on_begin_burst_event	= () => {};
	private System.Action					on_finish_burst_event	= () => {};

	public PlayerBurst( PlayerController _player_controller, bool _is_own_player ) {

		//バーストダミーの作成
		burst_duration_second	=	0;

		player_ctrl = _player_controller;
		SetMaxBurstAddPoint( 0 );

		//バッファの破棄を回避するのに必要
		obj_burst_body_dummy = new GameObject();
		obj_burst_body_dummy.name								=	burst_dummy_name;
		obj_burst_body_dummy.transform.SetParent( player_ctrl.transform );
		obj_burst_body_dummy.transform.localRotation			=	Quaternion.identity;

		is_own_player = _is_own_player;
	}

	public OperationUnitType OperationUnitType {
		get { return OperationUnitType.PlayerBurst; }
	}

	public bool IsPublic {
		get { return true; }
	}

	public void SetReferences() {
		player_stamina	= player_ctrl.GetOperationUnit<IPlayerStamina>( OperationUnitType.PlayerStamina );
	}

	public GameParameter.BurstLevel burstLevel {
		get {
			return burst_level;
		}
		private set {
			burst_level = Neumann.Clamp( value, GameParameter.BurstLevel.LEVEL_NULL, GameParameter.BurstLevel.LEVEL_3 );

			// Every change to LEVEL_NULL, including Update's timeout, passes here and fires the
			// finish callback. The callback fires again even if the level was already LEVEL_NULL.
			if( burst_level == GameParameter.BurstLevel.LEVEL_NULL ) {
				on_finish_burst_event();
			}

			player_stamina.SetBurst( burst_level );
		}
	}

	private UIBtlBurstGauge burst_gauge{
		get { return SingletonMonoBehaviour<UIBtlBurstGauge>.Instance; }
	}

	private	Transform	transform_body{
		get{
			// Found once by name and then cached; a failed lookup is retried on each access.
			if( null == trs_body ){
				trs_body	=	player_ctrl.transform.FindChildTransformRecursive( BODY_NAME );
			}
			return	trs_body;
		}
	}

	private	Transform	transform_arms{
		get{
			if( null == trs_arms ){
				trs_arms	=	player_ctrl.transform.FindChildTransformRecursive( ARMS_NAME );
			}
			return	trs_arms;
		}
	}


	///腕に表示するエフェクトのローカル座標
	private	Vector3	arms_effect_pos{
		get{
			Vector3	pos	=	Vector3.zero;
			switch( current_arms_type ){
				case GameParameter.ArmsModeType.Blade		:	switch( player_ctrl.bladeType ){
																case BLADE_TYPE.Buster	:	pos	=	buster_effect_pos;		break;
																case BLADE_TYPE.Long	:	pos	=	long_effect_pos;		break;
																case BLADE_TYPE.Short	:	pos	=	short_effect_pos;		break;
																default					:	pos	=	buster_effect_pos;		break;
															}
															break;
				case GameParameter.ArmsModeType.GUN		:	pos	=	guns_effect_pos;		break;
				default									:	pos	=	guns_effect_pos;		break;
			}
			// Offsets are scaled by the player's Y scale; for example, a buster blade at scale 0.5
			// gives (0, 0, 60).
			return	pos * player_ctrl.transform.localScale.y;
		}
	}





	public void SetMaxBurstAddPoint( int _add_max_point ) {

		// The base is 1000 points plus the bonus. The constructor also calls this method, so the
		// gauge singleton is read even for other players. Here max_burst_time uses the gauge's
		// maximum from before the update below.
		max_burst_point = 1000 + _add_max_point;
		max_burst_time = burst_gauge.maxGaugeValue / BURST_POINT_DOWN_SEC + burst_duration_second;

		if( is_own_player ) {

			burst_gauge.maxGaugeValue = max_burst_point;

			// The end time is reset to a full duration from now only when the gauge holds more
			// than the new maximum.
			if( burst_gauge.Gauge > burst_gauge.maxGaugeValue ) {
				burst_end_time = Time.time + max_burst_time;
			}
		}

	}

	public void SetBurstDuration( int _second ) {
		burst_duration_second = Mathf.Clamp( _second, 0, MAX_BURST_DURATION_SEC );
	}


	public void StartBurst( GameParameter.BurstLevel _level ) {

		//仮に
		burstLevel = _level;

		// For example, 1000 points and 5 bonus seconds give 1000 / 30 + 5 = 38 s of burst.
		max_burst_time = max_burst_point / BURST_POINT_DOWN_SEC + burst_duration_second;
		burst_end_time = Time.time + max_burst_time;

		if( is_own_player ) {
			burst_gauge.burstLevel = burstLevel;
		}

		start_burst_effect();
		start_burst_se();

		on_begin_burst_event();

	}

	/// <summary>
	/// 持続時間を指定して、バーストを開始する
	/// </summary>
	public void StartBurst( GameParameter.BurstLevel _level, int _burst_sec ) {

		// Resets the point maximum first. max_burst_time still scales the gauge in Update while
		// the end time uses _burst_sec, so a shorter _burst_sec starts the gauge below full.
		SetMaxBurstAddPoint( 0 );

		//仮に
		burstLevel = _level;

		max_burst_time = max_burst_point / BURST_POINT_DOWN_SEC + burst_duration_second;
		burst_end_time = Time.time + _burst_sec;

		if( is_own_player ) {
			burst_gauge.burstLevel = burstLevel;
		}

		start_burst_effect();
		start_burst_se();

		on_begin_burst_event();
	}

	private void start_burst_effect() {

		string effect_name = string.Empty;

		// LEVEL_NULL plays the dismiss effect, after which StartLoopEffect only stops the loops.
		// Any level outside the listed ones plays nothing.
		switch( burstLevel ) {
			case GameParameter.BurstLevel.LEVEL_NULL:
				effect_name = "ef_s_burstdismiss";
				break;

			case GameParameter.BurstLevel.LEVEL_1:
			case GameParameter.BurstLevel.LEVEL_2:
			case GameParameter.BurstLevel.LEVEL_3:
				effect_name = "ef_s_burst_Lv" + PlayerEffectNames.GetBurstLevelName( burstLevel );
				PlayerCommonSEList.PlaySE( PlayerCommonSEType.BURST, player_ctrl.transform.position );
				break;
			default:

				return;
		}
		EffectManager.GenerateEffectParam param = new EffectManager.GenerateEffectParam(
			FieldObjectId.CreateFieldObjectIdFromPlayerId( player_ctrl.PlayerId ),
			effect_name,
			this.player_ctrl.transform,
			Vector3.zero,
			false,
			1.0f);
		int effect_play_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( param );
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( effect_play_id );


		StartLoopEffect();
	}

	public void StartLoopEffect() {
		//はじめは止める
		StopLoopEffect();

		string effect_name = string.Empty;

		switch( burstLevel ) {
			case GameParameter.BurstLevel.LEVEL_1:
			case GameParameter.BurstLevel.LEVEL_2:
			case GameParameter.BurstLevel.LEVEL_3:
				effect_name = PlayerEffectNames.GetBurstLevelName( burstLevel );
				break;
			default:
				return;
		}

		EffectManager.GenerateEffectParam body_param = new EffectManager.GenerateEffectParam(
			FieldObjectId.CreateFieldObjectIdFromPlayerId( player_ctrl.PlayerId ),
			"ef_s_burst_body_lv" + effect_name,
			this.obj_burst_body_dummy.transform,
			Vector3.zero,
			false,
			1.0f);
		burst_body_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( body_param );
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( burst_body_id );


		///腕の部分は更新タイミングがちがうため
		RefreshArmsEffect( player_ctrl.armsMode );

	}

	public void StopLoopEffect() {

		if( burst_body_id	> -1	) {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove( burst_body_id );
			burst_body_id	= -1;
		}
		if( burst_arms_id > -1 ) {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove( burst_arms_id );
			burst_arms_id	= -1;
		}

	}

	public void RefreshArmsEffect( GameParameter.ArmsModeType _arms_type ) {
		// Only levels 1–3 get an arm effect, and only then is the arms mode recorded.
		if( burstLevel <= GameParameter.BurstLevel.LEVEL_NULL
			|| burstLevel > GameParameter.BurstLevel.LEVEL_3 ) {
			return;
		}

		current_arms_type	= _arms_type;

		if( burst_arms_id > -1 ) {
			SingletonDeletableMonoBehaviour<EffectManager>.Instance.Remove( burst_arms_id );
			burst_arms_id	= -1;
		}

		EffectManager.GenerateEffectParam arms_param = null;

		// A hammer blade gets no arm effect; the earlier one was already removed above.
		switch( player_ctrl.bladeType ) {
			case BLADE_TYPE.Hammer:
				return;

			default:
				arms_param	=	new EffectManager.GenerateEffectParam(
									FieldObjectId.CreateFieldObjectIdFromPlayerId( player_ctrl.PlayerId ),
									"ef_s_burst_weapon_lv" + PlayerEffectNames.GetBurstLevelName( burstLevel ),
									this.transform_arms,
									arms_effect_pos,
									false,
									1.0f);
			break;
		}
		burst_arms_id = SingletonDeletableMonoBehaviour<EffectManager>.Instance.GenerateEffect( arms_param );
		SingletonDeletableMonoBehaviour<EffectManager>.Instance.Play( burst_arms_id );
	}


	/// <summary>
	/// バーストレベル0の効果を即座に発揮
	/// </summary>
	public void StopBurstImmediate() {
		burstLevel = GameParameter.BurstLevel.LEVEL_NULL;
		if( is_own_player ) {
			burst_gauge.burstLevel = burstLevel;
		}
		StopLoopEffect();

	}

	public void StopBurst() {

		// When the burst is already off, no effect replays and no finish callback fires.
		if( burstLevel == GameParameter.BurstLevel.LEVEL_NULL ) {
			return;
		}

		burstLevel = GameParameter.BurstLevel.LEVEL_NULL;

		//再生開始と、終了で違うパーティクルみたいだね
		start_burst_effect();

	}

	///SEの再生
	private	void	start_burst_se(){

	}

	public void StartBurst() {
		// A running level is kept, so calling this during a burst restarts the timer at the same
		// level.
		if( burstLevel == GameParameter.BurstLevel.LEVEL_NULL ) {
			burstLevel = GameParameter.BurstLevel.LEVEL_1;
		}

		StartBurst( burstLevel );
	}





	/// <summary>
	/// バーストレベルを一段階上げる
	/// </summary>
	public void StartBurstAdd() {

		burstLevel = burstLevel + 1;

		StartBurst();

	}

	/// <summary>
	/// バースト時間を半分ぶん延長する
	/// </summary>
	public void AddBurstHalf() {

		if( burstLevel == GameParameter.BurstLevel.LEVEL_NULL ) {
			burstLevel = GameParameter.BurstLevel.LEVEL_1;
			// Starting from off, the extension is measured from now.
			burst_end_time = Time.time;
		}

		max_burst_time = max_burst_point / BURST_POINT_DOWN_SEC + burst_duration_second;
		// Adds half the full duration but never goes past a full duration from now. For example,
		// with 33 s full and 10 s left, 10 + 16.5 = 26.5 s remain.
		burst_end_time = Mathf.Clamp( burst_end_time + max_burst_time * 0.5f, 0, Time.time + max_burst_time );

		if( is_own_player ) {
			burst_gauge.burstLevel = burstLevel;
		}

		start_burst_effect();
		start_burst_se();

	}

	public void Update() {

		if( burstLevel == GameParameter.BurstLevel.LEVEL_NULL ) {
			// While off, the own player's visible gauge is told the level each frame.
			if( is_own_player && burst_gauge.isShow ) {
				burst_gauge.burstLevel = burstLevel;
			}
			return;
		}

		obj_burst_body_dummy.transform.position	=	new Vector3(
			player_ctrl.transform.position.x,
			transform_body.position.y,
			player_ctrl.transform.position.z
		);

		if( burst_check_end() ) {
			burstLevel = GameParameter.BurstLevel.LEVEL_NULL;
			// Plays the dismiss effect once; from the next frame, the LEVEL_NULL branch above
			// returns early.
			start_burst_effect();
		}
		if( is_own_player ) {
			// Remaining time as a share of the full duration, in points; for example, 16.5 s left
			// of 33 with 1000 points gives 500. In the frame the burst ends, this is zero or
			// below.
			burst_gauge.Gauge = (int)( ( burst_end_time - Time.time ) / max_burst_time * max_burst_point );
		}
	}

	private bool burst_check_end() {

		if( Time.time < burst_end_time ) {
			return false;
		}

		return true;
	}

	/// 仮に見えなくするだけ
	public void SetVisibleBurst( bool _visible ){
		// Hiding only removes the loop effects; the level and timer keep running.
		if( _visible == true ){
			StartLoopEffect();
		}else{
			StopLoopEffect();
		}
	}

	public void RegisterOnChangeBurstLevelEvent( System.Action _on_begin_event, System.Action _on_finish_event) {

		on_begin_burst_event = _on_begin_event;
		on_finish_burst_event = _on_finish_event;

	}
}
