/*
 * Loads player action master data rows into one table keyed by weapon, action and combo count,
 * then answers stamina-cost, input-window, branch-timing, motion-speed and cross-fade queries from
 * that table. RequestLoadOnGameStart empties the table and starts the async load, and
 * on_loading_callback fills it. Until the load ends, every lookup misses and returns its fallback
 * of 0, -1 or false. Blade, gun and shield types are first mapped to one shared weapon enum, which
 * forms part of each key. The static combo-count helpers use no table; they compute the combo
 * number that callers pass to the lookups. PlayerActionDataMaster holds one row's values and
 * resolves a target action to its branch timing.
 */
using System.Collections.Generic;

using Geo.MasterData;
using Geo.Common.Tools;

using SerializerImporter = Geo.Common.Tools.TSVTextDataImporter;

public class PlayerBasicActionDataManager : Singleton<PlayerBasicActionDataManager>, IMasterDataLoader, IReadyCheckable
{
	/// <summary>
	/// Loaded rows cast their ArmsID straight to this enum, so each member's numeric value must
	/// equal the ID used in the data. Inserting or reordering members shifts every later value and
	/// breaks every key built from it. Invalid (0) is what the type converters return for unmapped
	/// types.
	/// </summary>
	enum ArmsBasicAction
	{
		Invalid = 0,

		ShortBlade,
		BusterBlade,
		BoostHammer,
		LongBlade,
		ChargeSpear,
		VariantScythe,

		Sniper,
		Bluster,
		Assault,
		ShotGun,

		Buckler,
		Shield,
		TowerShield,

		/// <summary>
		/// No converter in this class maps any type to Common or Max.
		/// </summary>
		Common,

		Max,
	};

	private const SerializerImporter.ImportType IMPORT_TYPE = SerializerImporter.ImportType.Normal;
	private static readonly string MASTER_DATA_PATH
		= "Data/MasterData/" + Geo.MasterData.PlayerBasicActionData.MASTER_BASE_NAME;

	private AsyncMasterDataLoader<PlayerBasicActionData> master_data_loader = new AsyncMasterDataLoader<PlayerBasicActionData>();

	/// <summary>
	/// Key = arms * 10000 + action * 10 + combo. For example, BusterBlade (2) with action value 5
	/// and combo 3 gives 20000 + 50 + 3 = 20053. A combo count of 10 or more spills into the action
	/// digit: action 5 with combo 10 builds the same key as action 6 with combo 0.
	/// </summary>
	private const int arms_digits = 10000;
	private const int action_digits = 10;
	private const int combo_digits = 1;

	/// <summary>
	/// Packed key from calc_ids_to_integer_id to the row built from the loaded data. It is empty
	/// until the load callback has run.
	/// </summary>
	private Dictionary<int, PlayerActionDataMaster> dic_data = new Dictionary<int, PlayerActionDataMaster>();

	/// <summary>
	/// Reports the same loader state as IsLoadEndOnGameStart.
	/// </summary>
	public bool isReady { get { return master_data_loader.IsLoadEnd; } }

	private bool data_loaded = false;

	/// <summary>
	/// Nothing is loaded at startup, so this phase always reports finished.
	/// </summary>
	public bool IsLoadEndOnStartup { get { return true; } }
	public bool IsLoadEndOnGameStart { get { return master_data_loader.IsLoadEnd; } }

	public void RequestLoadOnStartup() { }
	public void RequestLoadOnGameStart()
	{
		// Clearing first matters because the callback skips keys that already exist. Without it,
		// rows from a previous load would keep their old values on reload.
		this.dic_data.Clear();
		this.master_data_loader.Load( MASTER_DATA_PATH, IMPORT_TYPE, this.on_loading_callback );
	}
	public void AttachOnStartup() { }
	public void AttachOnGameStart() { }

	/// <summary>
	/// Returns false only when the whole array is null. Null rows are skipped, and every other row
	/// becomes a dictionary entry.
	/// </summary>
	private bool on_loading_callback( Geo.MasterData.PlayerBasicActionData[] _loaded_master_datas )
	{
		if( _loaded_master_datas == null ) {
			return false;
		}

		foreach( var data in _loaded_master_datas ) {
			if( data == null ) {
				continue;
			}

			// ArmsID is cast without a range check, so an ID with no enum member still produces a
			// key. Only the lookups that go through the type converters can never reach such a
			// key.
			var id = this.calc_ids_to_integer_id(
				( ArmsBasicAction )data.ArmsID,
				data.ActionID,
				data.ComboCount
			);

			// When several rows pack to the same key, the first one wins and the later ones are
			// dropped silently.
			if( this.dic_data.ContainsKey( id ) ) {
				continue;
			}

			this.dic_data.Add( id, new PlayerActionDataMaster( data ) );
		}

		return true;
	}

	// ArmsBasicActionからintに変換
	private int calc_ids_to_integer_id( ArmsBasicAction _arms, ActionControl.ACTIONS _action, int _combo_count )
	{
		int ret_integer = 0;

		var assert_arms = _arms;

		ret_integer += ( ( int )assert_arms * arms_digits );
		// The byte cast keeps only the low 8 bits of the action value. Only action values from 0
		// to 255 give distinct keys.
		ret_integer += ( ( byte )_action * action_digits );
		ret_integer += ( _combo_count * combo_digits );

		return ret_integer;
	}

	// 各武器流入メソッド
	private PlayerActionDataMaster get_master( ArmsBasicAction _arms, ActionControl.ACTIONS _action, int _combo_count )
	{
		if( check_is_invalid_ACTIONS( _action ) ) {
			return null;
		}

		var id = this.calc_ids_to_integer_id( _arms, _action, _combo_count );
		if( !this.dic_data.ContainsKey( id ) ) {
			return null;
		}

		var ret_master_data = this.dic_data[ id ];
		return ret_master_data;
	}

	// ACTIONSの中で「いかなる武器のアクションに属さない」または「テーブル値が存在しないがアクションとして存在している」かどうかを判断する
	private bool check_is_invalid_ACTIONS( ActionControl.ACTIONS _action )
	{
		// These actions always make get_master return null. The stamina and timing paths do not
		// call this filter.
		switch( _action ) {
			case ActionControl.ACTIONS.WAIT00:
			case ActionControl.ACTIONS.DOWN_LOOP:
			case ActionControl.ACTIONS.DOWN_UPPER:
			case ActionControl.ACTIONS.DOWN_END:
			case ActionControl.ACTIONS.DASH:
			case ActionControl.ACTIONS.CHANGEWEPON:
			case ActionControl.ACTIONS.CHAGE_DASH_CHARGE:
			case ActionControl.ACTIONS.CHAGE_DASH_NO_CHARGE:
			case ActionControl.ACTIONS.CHAGE_DASH_NO_CHARGE_CHARGING:
			case ActionControl.ACTIONS.AVOID_BASE:
			case ActionControl.ACTIONS.AVOID_FRONT:
			case ActionControl.ACTIONS.AVOID_BACK:
			case ActionControl.ACTIONS.AVOID_LEFT:
			case ActionControl.ACTIONS.AVOID_RIGHT:
			case ActionControl.ACTIONS.BUSTER_FALLATTACK_LAND:
				return true;
			default:
				break;
		}
		return false;
	}

	/// <summary>
	/// スタミナ消費を返します
	/// </summary>
	/// <returns>スタミナ。0がデフォルト</returns>
	public int GetBladeActionUseStamina( ActionControl.ACTIONS _action, BLADE_TYPE _blade_type, int _combo_count )
	{
		// Only the listed actions look up a cost. Every other action costs 0 without touching the
		// table.
		switch( _action ) {
			case ActionControl.ACTIONS.ACTION00:
			case ActionControl.ACTIONS.ACTION01:
			case ActionControl.ACTIONS.AERIAL_ACTION00:
			case ActionControl.ACTIONS.AERIAL_ACTION02:
			case ActionControl.ACTIONS.ACTION02:
			case ActionControl.ACTIONS.ACTION03:
			case ActionControl.ACTIONS.BLADE_SKILL_CHARGE:
			case ActionControl.ACTIONS.AIRSTEP:
			case ActionControl.ACTIONS.EAT:
			case ActionControl.ACTIONS.OBJECT_AVOIDANCE:
			case ActionControl.ACTIONS.OBJECT_AERIAL_AVOIDANCE:
			case ActionControl.ACTIONS.STEP_AVOIDANCE:
			case ActionControl.ACTIONS.AERIAL_STEP_AVOIDANCE:
			case ActionControl.ACTIONS.HUNTING_AIR_AVOIDANCE:
			case ActionControl.ACTIONS.UP:
			case ActionControl.ACTIONS.BOOST_COMBO0:
			case ActionControl.ACTIONS.BOOST_COMBO1:
			case ActionControl.ACTIONS.BOOST_FINISH:
				{
					return this.get_act_stamina( _blade_type, _action, _combo_count );
				}
			default:
				break;
		}

		return 0;
	}

	/// <summary>
	/// スタミナ消費を返します
	/// </summary>
	/// <returns>スタミナ。0がデフォルト</returns>
	public int GetGunActionUseStamina( ActionControl.ACTIONS _action, GUN_TYPE _gun_type )
	{
		// Gun actions have no combo stages, so the key is always built with combo 0.
		switch( _action ) {
			// 回避系
			case ActionControl.ACTIONS.AIRSTEP:
			case ActionControl.ACTIONS.AERIAL_STEP_AVOIDANCE:
			case ActionControl.ACTIONS.ROLLING_AVOIDANCE:
				// そのほか回避系
			case ActionControl.ACTIONS.OBJECT_AVOIDANCE:
			case ActionControl.ACTIONS.OBJECT_AERIAL_AVOIDANCE:
			case ActionControl.ACTIONS.CONBAT_ROLLING:
			case ActionControl.ACTIONS.CONBAT_BACKSTEP:
			case ActionControl.ACTIONS.CONBAT_JUMP_EX:
			case ActionControl.ACTIONS.HUNTING_AVOIDANCE:
			case ActionControl.ACTIONS.HUNTING_AIR_AVOIDANCE:
			case ActionControl.ACTIONS.UP:
				{
					return this.get_act_stamina( _gun_type, _action, 0 );
				}
			default:
				break;
		}

		return 0;
	}

	/// <summary>
	/// スタミナ消費を返します
	/// </summary>
	/// <returns>スタミナ。0がデフォルト</returns>
	public int GetGuardUseStamina( SHIELD_TYPE _shield, bool _is_aerial )
	{
		// The airborne flag selects AERIAL_GUARD or GUARD. Shield rows are always keyed with combo
		// 0.
		if( _is_aerial ) {
			return this.get_act_stamina( _shield, ActionControl.ACTIONS.AERIAL_GUARD, 0 );
		}
		return this.get_act_stamina( _shield, ActionControl.ACTIONS.GUARD, 0 );
	}

	/// <summary>
	/// The three overloads differ only in their type converter. An unmapped type gives Invalid, so
	/// the key's weapon part is 0.
	/// </summary>
	private int get_act_stamina( BLADE_TYPE _blade, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms_type = arms_from_BLADE_TYPE( _blade );
		var key_id = this.calc_ids_to_integer_id( arms_type, _action, _combo_count );

		var ret = get_stamina( key_id );

		return ret;
	}
	private int get_act_stamina( GUN_TYPE _gun, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms_type = arms_from_GUN_TYPE( _gun );
		var key_id = this.calc_ids_to_integer_id( arms_type, _action, _combo_count );

		var ret = get_stamina( key_id );

		return ret;
	}
	private int get_act_stamina( SHIELD_TYPE _shield, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms_type = arms_from_SHIELD_TYPE( _shield );
		var key_id = this.calc_ids_to_integer_id( arms_type, _action, _combo_count );

		var ret = get_stamina( key_id );

		return ret;
	}
	/// <summary>
	/// A missing key returns 0, which callers cannot tell apart from a stored cost of 0.
	/// </summary>
	private int get_stamina( int _key_id )
	{
		PlayerActionDataMaster data;
		if( dic_data.TryGetValue( _key_id, out data ) ) {
			return data.useStamina;
		}

		return 0;
	}

	// タイミングテーブルの取得

	/// <summary>
	/// 入力受付開始時間を取得します
	/// </summary>
	/// <returns>時間（0.0 ~ 1.0 正規化された値）。存在しない場合は-1を返す</returns>
	public float GetInputStartTime( BLADE_TYPE _blade, ActionControl.ACTIONS _action, int _combo_count )
	{
		// -1 marks a missing row, so it can be told apart from a stored start time of 0.
		var master = get_master_in_blade( _blade, _action, _combo_count );
		if( master == null ) {
			return -1.0f;
		}

		return master.inputStartTime;
	}
	public float GetInputStartTime( GUN_TYPE _gun, ActionControl.ACTIONS _action, int _combo_count )
	{
		var master = get_master_in_gun( _gun, _action, _combo_count );
		if( master == null ) {
			return -1.0f;
		}

		return master.inputStartTime;
	}

	/// <summary>
	/// 入力受付終了時間を取得します
	/// </summary>
	/// <returns>時間（0.0 ~ 1.0 正規化された値）。存在しない場合は-1を返す</returns>
	public float GetInputEndTime( BLADE_TYPE _blade, ActionControl.ACTIONS _action, int _combo_count )
	{
		var master = get_master_in_blade( _blade, _action, _combo_count );
		if( master == null ) {
			return -1.0f;
		}

		return master.inputEndTime;
	}
	public float GetInputEndTime( GUN_TYPE _gun, ActionControl.ACTIONS _action, int _combo_count )
	{
		var master = get_master_in_gun( _gun, _action, _combo_count );
		if( master == null ) {
			return -1.0f;
		}

		return master.inputEndTime;
	}

	/// <summary>
	/// アクションの派生タイミング時間を取得します
	/// </summary>
	/// <param name="_current_action">現在のアクション</param>
	/// <param name="_next_action">これからとるアクション</param>
	/// <returns>時間（0.0 ~ 1.0 正規化された値）。存在しない場合は-1を返す</returns>
	public float GetBranchTime( BLADE_TYPE _blade, ActionControl.ACTIONS _current_action, ActionControl.ACTIONS _next_action, int _combo_count )
	{
		var master = get_master_in_blade( _blade, _current_action, _combo_count );
		if( master == null ) {
			return -1.0f;
		}

		// Returns -1 only when the current action's row is missing. An existing row still yields 0
		// for targets that GetBranchTiming does not list.
		return master.GetBranchTiming( _next_action );
	}
	public float GetBranchTime( GUN_TYPE _gun, ActionControl.ACTIONS _current_action, ActionControl.ACTIONS _next_action )
	{
		// Gun rows are stored under combo 0, so no combo parameter is taken here.
		var master = get_master_in_gun( _gun, _current_action, 0 );
		if( master == null ) {
			return -1.0f;
		}

		return master.GetBranchTiming( _next_action );
	}

	/// <summary>
	/// パーツ先行入力利用のために途中ループ開始タイミングを取得します
	/// </summary>
	/// <param name="_current_action">現在のアクション</param>
	/// <returns>時間（0.0 ~ 1.0 正規化された値）。存在しない場合は-1を返す</returns>
	public float GetAdvancedBranchTime( BLADE_TYPE _blade, ActionControl.ACTIONS _current_action, int _combo_count )
	{
		var master = get_master_in_blade( _blade, _current_action, _combo_count );
		if( master == null ) {
			return -1.0f;
		}

		return master.GetAdvancedBranchTiming();
	}

	/// <summary>
	/// Returns null for unmapped blade types and for missing keys. Unlike get_master, it does not
	/// filter the actions in check_is_invalid_ACTIONS, so timing queries can still find rows for
	/// those actions.
	/// </summary>
	private PlayerActionDataMaster get_master_in_blade( BLADE_TYPE _blade, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms = arms_from_BLADE_TYPE( _blade );
		if( arms == ArmsBasicAction.Invalid ) {
			return null;
		}

		var id = this.calc_ids_to_integer_id(
			arms,
			_action,
			_combo_count
		);
		if( !this.dic_data.ContainsKey( id ) ) {
			// idに対するデータがなかった
			return null;
		}

		var ret_master_data = this.dic_data[ id ];
		return ret_master_data;
	}
	private PlayerActionDataMaster get_master_in_gun( GUN_TYPE _gun, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms = arms_from_GUN_TYPE( _gun );
		if( arms == ArmsBasicAction.Invalid ) {
			return null;
		}

		var id = this.calc_ids_to_integer_id(
			arms,
			_action,
			_combo_count
		);
		if( !this.dic_data.ContainsKey( id ) ) {
			// idに対するデータがなかった
			return null;
		}

		var ret_master_data = this.dic_data[ id ];
		return ret_master_data;
	}

	// アクションの再生速度を取得します
	public float GetBladeMotionSpeed( BLADE_TYPE _blade, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms = arms_from_BLADE_TYPE( _blade );

		var data = get_master( arms, _action, _combo_count );
		// A missing row, an unmapped type or a filtered action all give 0 rather than -1.
		return data != null ? data.MotionSpeed : 0.0f;
	}

	public float GetGunMotionSpeed( GUN_TYPE _gun, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms = arms_from_GUN_TYPE( _gun );

		var data = get_master( arms, _action, _combo_count );
		return data != null ? data.MotionSpeed : 0.0f;
	}

	// アクションのフェードスパンを取得します
	public float GetBladeCrossFadeSpan( BLADE_TYPE _blade, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms = arms_from_BLADE_TYPE( _blade );

		var data = get_master( arms, _action, _combo_count );
		return data != null ? data.CrossFadeSpan : 0.0f;
	}
	public float GetGunCrossFadeSpan( GUN_TYPE _gun, ActionControl.ACTIONS _action, int _combo_count )
	{
		var arms = arms_from_GUN_TYPE( _gun );

		var data = get_master( arms, _action, _combo_count );
		return data != null ? data.CrossFadeSpan : 0.0f;
	}

	// シールドの展開アニメーションの再生速度を取得します
	public float GetShieldExtendSpeed( SHIELD_TYPE _shield, ActionControl.ACTIONS _action )
	{
		// Only the two guard actions are looked up. Any other action returns 0 before the table is
		// read.
		if( _action != ActionControl.ACTIONS.GUARD && _action != ActionControl.ACTIONS.AERIAL_GUARD ) {
			return 0.0f;
		}

		var arms = arms_from_SHIELD_TYPE( _shield );

		var data = get_master( arms, _action, 0 );
		return data != null ? data.MotionSpeed : 0.0f;
	}

	// シールドの展開アニメーションのフェードスパンを取得します
	public float GetShieldFadeSpan( SHIELD_TYPE _shield, ActionControl.ACTIONS _action )
	{
		if( _action != ActionControl.ACTIONS.GUARD && _action != ActionControl.ACTIONS.AERIAL_GUARD ) {
			return 0.0f;
		}

		var arms = arms_from_SHIELD_TYPE( _shield );

		var data = get_master( arms, _action, 0 );
		return data != null ? data.CrossFadeSpan : 0.0f;
	}

	/// <summary>
	/// 繋げられるモーションIDかどうかを取得します
	/// </summary>
	/// <returns>繋げられるかどうか</returns>
	public bool GetBranchFlag( BLADE_TYPE _blade, ActionControl.ACTIONS _action, ActionControl.ACTIONS _branch_to, int _combo_count )
	{
		// Returns false if the blade type is unmapped, if no row exists for the current action, or
		// if the row's timing toward the target is not positive.
		var armsType = arms_from_BLADE_TYPE( _blade );

		// アクション登録してない
		if( armsType == ArmsBasicAction.Invalid ) {
			return false;
		}

		// バインド
		var master = get_master( armsType, _action, _combo_count );
		return master != null ? master.GetBranchFlag( _branch_to ) : false;
	}
	public bool GetBranchFlag( GUN_TYPE _gun, ActionControl.ACTIONS _action, ActionControl.ACTIONS _branch_to, int _combo_count )
	{
		var armsType = arms_from_GUN_TYPE( _gun );

		// アクション登録してない
		if( armsType == ArmsBasicAction.Invalid ) {
			return false;
		}

		// バインド
		var master = get_master( armsType, _action, _combo_count );
		return master != null ? master.GetBranchFlag( _branch_to ) : false;
	}

	// enumで武器の種類を決定する
	private static ArmsBasicAction arms_from_BLADE_TYPE( BLADE_TYPE _blade )
	{
		var ret_basic = ArmsBasicAction.Invalid;
		switch( _blade ) {
			case BLADE_TYPE.Short:
				ret_basic = ArmsBasicAction.ShortBlade;
				break;
			case BLADE_TYPE.Buster:
				ret_basic = ArmsBasicAction.BusterBlade;
				break;
			case BLADE_TYPE.Hammer:
				ret_basic = ArmsBasicAction.BoostHammer;
				break;
			case BLADE_TYPE.Long:
				ret_basic = ArmsBasicAction.LongBlade;
				break;
			case BLADE_TYPE.Spear:
				ret_basic = ArmsBasicAction.ChargeSpear;
				break;
			case BLADE_TYPE.Scythe:
				ret_basic = ArmsBasicAction.VariantScythe;
				break;
			default:
				break;
		}

		return ret_basic;
	}

	private static ArmsBasicAction arms_from_GUN_TYPE( GUN_TYPE _gun )
	{
		var ret_basic = ArmsBasicAction.Invalid;
		switch( _gun ) {
			case GUN_TYPE.Sniper:
				ret_basic = ArmsBasicAction.Sniper;
				break;
			case GUN_TYPE.Bluster:
				ret_basic = ArmsBasicAction.Bluster;
				break;
			case GUN_TYPE.Assault:
				ret_basic = ArmsBasicAction.Assault;
				break;
			case GUN_TYPE.ShotGun:
				ret_basic = ArmsBasicAction.ShotGun;
				break;
			default:
				break;
		}

		return ret_basic;
	}

	private static ArmsBasicAction arms_from_SHIELD_TYPE( SHIELD_TYPE _shield )
	{
		var ret_basic = ArmsBasicAction.Invalid;
		switch( _shield ) {
			case SHIELD_TYPE.Buckler:
				ret_basic = ArmsBasicAction.Buckler;
				break;
			case SHIELD_TYPE.Shield:
				ret_basic = ArmsBasicAction.Shield;
				break;
			case SHIELD_TYPE.TowerShield:
				ret_basic = ArmsBasicAction.TowerShield;
				break;
			default:
				break;
		}

		return ret_basic;
	}


	// アクションスタート時の補充コンボカウント
	public static int GetComboCount_Start( BLADE_TYPE _bladeType, ActionControl.ACTIONS _start_action )
	{
		var combo_count = 0;
		switch( _start_action ) {
			case ActionControl.ACTIONS.ACTION00:
			case ActionControl.ACTIONS.ACTION01:
			case ActionControl.ACTIONS.AERIAL_ACTION00:
			case ActionControl.ACTIONS.AERIAL_ACTION02:
			case ActionControl.ACTIONS.OBJECT_AERIAL_AVOIDANCE:
				combo_count = 1;
				break;
			case ActionControl.ACTIONS.BLADE_SKILL_CHARGE:
				switch( _bladeType ) {
					case BLADE_TYPE.Short:
					case BLADE_TYPE.Long:
						combo_count = 0;
						break;
					case BLADE_TYPE.Hammer:
						combo_count = 0;
						break;
					case BLADE_TYPE.Spear:
					default:
						combo_count = 1;
						break;
				}
				break;
			default:
				break;
		}

		return combo_count;
	}

	/// <summary>
	/// 分岐時のコンボ数を返却する
	/// </summary>
	public static int GetComboCount_Branch( BLADE_TYPE _bladeType, ActionControl.ACTIONS _prev_action, ActionControl.ACTIONS _new_action, int _current_combo_count )
	{
		switch( _new_action ) {

			// 攻撃パターン
			case ActionControl.ACTIONS.ACTION00:
			case ActionControl.ACTIONS.ACTION01:
			case ActionControl.ACTIONS.AERIAL_ACTION00:
				// 攻撃コンボはコンボ数を増やす
				return ( _current_combo_count + 1 );
			case ActionControl.ACTIONS.BOOST_COMBO0:
			case ActionControl.ACTIONS.BOOST_COMBO1:
				// Boost combos do not keep a running count; boosted_loop_increment reduces the
				// count to 1 or 2.
				return boosted_loop_increment( _prev_action, _new_action, _current_combo_count );

			// アカ・スキル
			case ActionControl.ACTIONS.BLADE_SKILL_CHARGE:
				switch( _bladeType ) {
					
					// ロングブレイド
					case BLADE_TYPE.Short:
					case BLADE_TYPE.Long:
						return 0;

					// ブーストハンマーは0to0
					case BLADE_TYPE.Hammer:
						return 0;

					default:
						return 1;
				}

			// ガード・回避アクション
			case ActionControl.ACTIONS.GUARD:
			case ActionControl.ACTIONS.AERIAL_GUARD:
			case ActionControl.ACTIONS.AIRSTEP:
			case ActionControl.ACTIONS.STEP_AVOIDANCE:
			case ActionControl.ACTIONS.ROLLING_AVOIDANCE:
				return 0;
		}

		return 1;
	}

	/// <summary>
	/// Always returns 1 or 2. The count is incremented first. If the previous action was
	/// BOOST_COMBO1, the result is 1. For a new BOOST_COMBO0, an even incremented count gives 2 and
	/// an odd one gives 1. For example, a current count of 1 becomes 2 and returns 2, while a
	/// current count of 2 becomes 3 and returns 1.
	/// </summary>
	private static int boosted_loop_increment( ActionControl.ACTIONS _prev_action, ActionControl.ACTIONS _new_action, int _current_combo_count )
	{
		// コンボ数を増やす
		_current_combo_count++;

		// Rush to Drive : ロール系
		if( _prev_action == ActionControl.ACTIONS.BOOST_COMBO1 ) {
			return 1;
		}

		switch( _new_action ) {

			case ActionControl.ACTIONS.BOOST_COMBO0: {
				var surplus = _current_combo_count % 2;
				switch( surplus ) {
					// Rush : 開始
					case 0:
						return 2;

					// Rush繰り返し
					case 1:
						return 1;

					// This branch is reached only for negative counts, because C# % keeps the sign
					// of the dividend; for example, -1 % 2 is -1.
					default:
						return 1;
				}
			}

			case ActionControl.ACTIONS.BOOST_COMBO1:
				// Drive : 開始
				return 1;

		}

		return 1;
	}
}

/// <summary>
/// Holds the values of one master row. Branch timings are stored per target action and stay 0 for
/// any column the chosen constructor does not set.
/// </summary>
public class PlayerActionDataMaster
{
	public int useStamina { get; private set; }
	public float inputStartTime { get; private set; }
	public float inputEndTime { get; private set; }
	public float MotionSpeed { get; private set; }
	public float CrossFadeSpan { get; private set; }

	private float timing_to_ComboA = 0f;
	private float timing_to_ComboB = 0f;
	private float timing_to_AirComboA = 0f;
	private float timing_to_AirComboB = 0f;
	private float timing_to_StepA = 0f;
	private float timing_to_StepB = 0f;
	private float timing_to_BladeUnique = 0f;
	private float timing_to_Guard = 0f;
	private float timing_to_AirGuard = 0f;
	private float timing_to_StepAvoidance = 0f;
	private float timing_to_RollingAvoidance = 0f;
	private float timing_to_AirStep = 0f;
	private float timing_to_ComboEat = 0f;
	private float timing_to_Jump = 0f;
	private float timing_to_BoostComboA = 0f;
	private float timing_to_BoostComboB = 0f;
	private float timing_to_BoostFinish = 0f;
	private float timing_to_ImpulseEdge = 0f;

	private float timing_advanced = 0f;

	public PlayerActionDataMaster( Geo.MasterData.PlayerBasicActionData _data )
	{
		this.set_param( _data );
	}
	/// <summary>
	/// Built from an AbyssDrivePartDetail, useStamina, timing_to_RollingAvoidance and
	/// timing_advanced are not set. They keep their default of 0.
	/// </summary>
	public PlayerActionDataMaster( Geo.MasterData.AbyssDrivePartDetail _data )
	{
		this.set_param( _data );
	}

	private void set_param( Geo.MasterData.PlayerBasicActionData _data )
	{
		this.useStamina = _data.NeedST;
		this.inputStartTime = _data.InputStartTime;
		this.inputEndTime = _data.InputEndTime;
		this.MotionSpeed = _data.MotionSpeed;
		this.CrossFadeSpan = _data.CrossFadeSpan;
		this.timing_to_ComboA = _data.TimingToComboA;
		this.timing_to_ComboB = _data.TimingToComboB;
		this.timing_to_AirComboA = _data.TimingToAirComboA;
		this.timing_to_AirComboB = _data.TimingToAirComboB;
		this.timing_to_StepA = _data.TimingToStepA;
		this.timing_to_StepB = _data.TimingToStepB;
		this.timing_to_BladeUnique = _data.TimingToBladeUnique;
		this.timing_to_Guard = _data.TimingToGuard;
		this.timing_to_AirGuard = _data.TimingToAirGuard;
		this.timing_to_StepAvoidance = _data.TimingToStepAvoidance;
		this.timing_to_RollingAvoidance = _data.TimingToRollingAvoidance;
		this.timing_to_AirStep = _data.TimingToAirStep;
		this.timing_to_ComboEat = _data.TimingToComboEat;
		this.timing_to_Jump = _data.TimingToJump;
		// The Rush and Drive columns feed the BOOST_COMBO0 and BOOST_COMBO1 branch timings.
		this.timing_to_BoostComboA = _data.TimingToBoostRush;
		this.timing_to_BoostComboB = _data.TimingToBoostDrive;
		this.timing_to_BoostFinish = _data.TimingToBoostFinish;
		this.timing_to_ImpulseEdge = _data.TimingToImpulseEdge;
		this.timing_advanced = _data.TimingAdvanced;
	}
	private void set_param( Geo.MasterData.AbyssDrivePartDetail _data )
	{
		this.inputStartTime = _data.InputStartTime;
		this.inputEndTime = _data.InputEndTime;
		this.MotionSpeed = _data.MotionSpeed;
		this.CrossFadeSpan = _data.CrossFadeSpan;
		this.timing_to_ComboA = _data.TimingToComboA;
		this.timing_to_ComboB = _data.TimingToComboB;
		this.timing_to_AirComboA = _data.TimingToAirComboA;
		this.timing_to_AirComboB = _data.TimingToAirComboB;
		this.timing_to_StepA = _data.TimingToStepA;
		this.timing_to_StepB = _data.TimingToStepB;
		this.timing_to_BladeUnique = _data.TimingToBladeUnique;
		this.timing_to_Guard = _data.TimingToGuard;
		this.timing_to_AirGuard = _data.TimingToAirGuard;
		this.timing_to_StepAvoidance = _data.TimingToStepAvoidance;
		this.timing_to_AirStep = _data.TimingToAirStep;
		this.timing_to_ComboEat = _data.TimingToComboEat;
		this.timing_to_Jump = _data.TimingToJump;
		this.timing_to_BoostComboA = _data.TimingToBoostRush;
		this.timing_to_BoostComboB = _data.TimingToBoostDrive;
		this.timing_to_BoostFinish = _data.TimingToBoostFinish;
		this.timing_to_ImpulseEdge = _data.TimingToImpulseEdge;
	}

	/// <summary>
	/// A branch counts as allowed only when its timing is greater than 0, so a stored 0 or a
	/// negative value both mean "cannot branch".
	/// </summary>
	public bool GetBranchFlag( ActionControl.ACTIONS _branch_to )
	{
		// 今んとこ派生にかかるタイミングが数値として存在しているならばtrueとしている
		var timing = this.GetBranchTiming( _branch_to );
		return ( timing > 0.0f );
	}

	/// <summary>
	/// Maps the target action to its stored timing. For example, GUARD reads timing_to_Guard.
	/// Unlisted targets return 0, which GetBranchFlag reads as "not allowed".
	/// </summary>
	public float GetBranchTiming( ActionControl.ACTIONS _branch_to )
	{
		// 0にすることで処理を行わない
		float ret_value = 0.0f;

		switch( _branch_to ) {
			case ActionControl.ACTIONS.ACTION00:
				ret_value = this.timing_to_ComboA;
				break;
			case ActionControl.ACTIONS.ACTION01:
				ret_value = this.timing_to_ComboB;
				break;
			case ActionControl.ACTIONS.AERIAL_ACTION00:
				ret_value = this.timing_to_AirComboA;
				break;
			case ActionControl.ACTIONS.AERIAL_ACTION02:
				ret_value = this.timing_to_AirComboB;
				break;
			case ActionControl.ACTIONS.ACTION02:
				ret_value = this.timing_to_StepA;
				break;
			case ActionControl.ACTIONS.ACTION03:
				ret_value = this.timing_to_StepB;
				break;
			case ActionControl.ACTIONS.BLADE_SKILL_CHARGE:
				ret_value = this.timing_to_BladeUnique;
				break;
			case ActionControl.ACTIONS.GUARD:
				ret_value = this.timing_to_Guard;
				break;
			case ActionControl.ACTIONS.AERIAL_GUARD:
				ret_value = this.timing_to_AirGuard;
				break;
			case ActionControl.ACTIONS.STEP_AVOIDANCE:
				ret_value = this.timing_to_StepAvoidance;
				break;
			case ActionControl.ACTIONS.ROLLING_AVOIDANCE:
				ret_value = this.timing_to_RollingAvoidance;
				break;
			case ActionControl.ACTIONS.AIRSTEP:
				ret_value = this.timing_to_AirStep;
				break;
			case ActionControl.ACTIONS.EAT:
				ret_value = this.timing_to_ComboEat;
				break;
			case ActionControl.ACTIONS.UP:
				ret_value = this.timing_to_Jump;
				break;
			case ActionControl.ACTIONS.BOOST_COMBO0:
				ret_value = this.timing_to_BoostComboA;
				break;
			case ActionControl.ACTIONS.BOOST_COMBO1:
				ret_value = this.timing_to_BoostComboB;
				break;
			case ActionControl.ACTIONS.BOOST_FINISH:
				ret_value = this.timing_to_BoostFinish;
				break;
			case ActionControl.ACTIONS.IMPULSE_EDGE:
				ret_value = this.timing_to_ImpulseEdge;
				break;

			default:
				ret_value = 0f;
				break;
		}
		return ret_value;
	}

	// パーツ先行入力利用タイミング取得
	public float GetAdvancedBranchTiming()
	{
		// Returned as stored, with no check against the row's input window.
		return this.timing_advanced;
	}
}
