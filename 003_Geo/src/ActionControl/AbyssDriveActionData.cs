/*
 * Holds the motion setup of an equipped abyss drive and answers per-combo questions about it.
 * AbyssDriveControlDataPart pairs one motion name with a playback speed.
 * AbyssDriveActionDataPartGroup maps each action to an array of such parts, whose first element
 * stands for a given start combo count. AbyssDriveActionData reads the master record for its ID at
 * construction, gets the part group later through SetPartData and an optional execution method
 * through SetAbyssDriveMethod, and forwards state updates and notifications to that method when
 * one is set. Speed, fade and branch lookups prefer the per-combo action master and otherwise fall
 * back to the parts or to neutral defaults.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ActionControl
{
	/// <summary>
	/// アビスドライブの1コンボ分のモーション設定
	/// </summary>
	public class AbyssDriveControlDataPart
	{
		/// <summary>
		/// モーション名とID
		/// </summary>
		public ActionsMotionName motionName { get; private set; }

		/// <summary>
		/// モーションの再生速度
		/// </summary>
		public float motionSpeed { get; private set; }

		public AbyssDriveControlDataPart( ActionsMotionName _motion_name, float _motion_speed )
		{
			motionName = _motion_name;
			motionSpeed = _motion_speed;
		}

		/// <summary>
		/// モーションIDを取得する（分割モーションなら指定パーツのID）
		/// </summary>
		public int GetMotionID( SeparatedMotionsPart _part )
		{
			// Separated motions have one ID per part; any other relativity uses its single ID and
			// ignores _part.
			if( motionName.Relativity == MotionsRelativity.Separated ) {
				return motionName.GetSeparatedMotionID( _part );
			}
			return motionName.GetSingleMotionID();
		}
	}

	/// <summary>
	/// アビスドライブのアクション毎のモーション設定群
	/// </summary>
	public class AbyssDriveActionDataPartGroup
	{
		class ActionParts
		{
			/// <summary>
			/// Combo count that maps to parts[0]; each later element covers the next combo count.
			/// </summary>
			public int startCount;
			public AbyssDriveControlDataPart[] parts;
		}

		Dictionary<ACTIONS, ActionParts> dict_parts = new Dictionary<ACTIONS, ActionParts>();

		/// <summary>
		/// アクションのパーツを登録する（先頭のパーツが開始コンボ数に当たる）
		/// </summary>
		public void AddPartData( int _start_count, ACTIONS _action, AbyssDriveControlDataPart[] _parts )
		{
			// Assigning by key replaces any earlier registration for the same action, where Add
			// would throw on a duplicate.
			dict_parts[ _action ] = new ActionParts { startCount = _start_count, parts = _parts };
		}

		/// <summary>
		/// アクションが登録されているか
		/// </summary>
		public bool Contains( ACTIONS _action )
		{
			return dict_parts.ContainsKey( _action );
		}

		/// <summary>
		/// コンボ数（1始まり）のパーツを取得する
		/// </summary>
		public AbyssDriveControlDataPart GetPart( ACTIONS _action, int _combo_count )
		{
			ActionParts action_parts;
			if( !dict_parts.TryGetValue( _action, out action_parts ) ) {
				return null;
			}
			// Example: startCount 3 with three parts maps combo counts 3, 4 and 5 to indices 0, 1
			// and 2; combo 2 or combo 6 falls outside the array and gives null.
			int index = _combo_count - action_parts.startCount;
			if( index < 0 || action_parts.parts.Length <= index ) {
				return null;
			}
			return action_parts.parts[ index ];
		}

		/// <summary>
		/// タイムライン登録用のモーションIDを取得する
		/// </summary>
		/// <param name="_part_id">パーツID（0始まりのコンボ番号）</param>
		/// <param name="_separated_index">分割モーションの番号（1始まり）</param>
		public int GetMotionID( ACTIONS _action, int _part_id, int _separated_index )
		{
			// _part_id is 0-based and GetPart expects a combo count, hence the +1; with startCount
			// 1, part ID 0 reads parts[0]. An unknown action or out-of-range part gives motion ID
			// 0.
			AbyssDriveControlDataPart part = GetPart( _action, _part_id + 1 );
			if( part == null ) {
				return 0;
			}
			// The 1-based separated index is cast directly, so it depends on
			// SeparatedMotionsPart's underlying values lining up with that numbering.
			return part.GetMotionID( ( SeparatedMotionsPart )_separated_index );
		}

		/// <summary>
		/// 含んでいるモーション名全部
		/// </summary>
		public string[] GetAllMotionNames()
		{
			List<string> names = new List<string>();
			// GetAllMotionIDs walks the same dictionary in the same way. The two results line up
			// index by index only if no part data is registered between the two calls.
			foreach( ActionParts action_parts in dict_parts.Values ) {
				foreach( AbyssDriveControlDataPart part in action_parts.parts ) {
					names.AddRange( part.motionName.GetAllMotionNames() );
				}
			}
			return names.ToArray();
		}

		/// <summary>
		/// 含んでいるモーションID全部（名前と同じ並び）
		/// </summary>
		public int[] GetAllMotionIDs()
		{
			List<int> ids = new List<int>();
			foreach( ActionParts action_parts in dict_parts.Values ) {
				foreach( AbyssDriveControlDataPart part in action_parts.parts ) {
					ids.AddRange( part.motionName.GetAllMotionIDs() );
				}
			}
			return ids.ToArray();
		}
	}

	/// <summary>
	/// 装備中のアビスドライブのアクション設定。マスター（AbyssDriveDataManager）の設定と
	/// 読み込んだモーション群、独自操作の実行メソッドをまとめる
	/// </summary>
	public class AbyssDriveActionData
	{
		readonly AbyssDriveDataMaster master;
		AbyssDriveActionDataPartGroup part_group;
		AbyssDriveMethodBase abyss_drive_method;

		public int AbyssDriveID { get; private set; }
		public AbyssDriveBaseActions BasicAction { get; private set; }
		public int StartComboCount { get; private set; }
		public AbyssDriveInputType InputType { get; private set; }
		public string HitEffectName { get; private set; }

		public AbyssDriveActionData( int _abyss_drive_id )
		{
			AbyssDriveID = _abyss_drive_id;
			// If no master is found, BasicAction, StartComboCount and InputType keep their default
			// zero values and the hit effect name is empty. Every master-based lookup below then
			// falls back to its default.
			master = Singleton<AbyssDriveDataManager>.Instance.GetMaster( _abyss_drive_id );
			if( master == null ) {
				HitEffectName = string.Empty;
				return;
			}
			BasicAction = master.BasicAction;
			StartComboCount = master.StartCount;
			InputType = master.InputType;
			HitEffectName = master.HitEffectName;
		}

		/// <summary>
		/// 読み込んだモーション群を設定する
		/// </summary>
		public void SetPartData( AbyssDriveActionDataPartGroup _part_group )
		{
			// Until this is called, or if null is passed, IsAbyssDrive returns false and
			// GetMotionID returns 0.
			part_group = _part_group;
		}

		/// <summary>
		/// 独自の操作アクションが有るか
		/// </summary>
		public bool IsOriginalControl()
		{
			return master != null && master.IsOriginalControl;
		}

		/// <summary>
		/// アクションとコンボ数がアビスドライブで置き換わるか
		/// </summary>
		public bool IsAbyssDrive( ACTIONS _action, int _combo_count )
		{
			if( part_group == null || !part_group.Contains( _action ) ) {
				return false;
			}
			// Every combo count from StartComboCount upward counts. For example, start 2 makes
			// combos 2, 3, 4 and so on abyss drive actions, whatever the number of registered
			// parts.
			return StartComboCount <= _combo_count;
		}

		#region 実行メソッド

		public void SetAbyssDriveMethod( AbyssDriveMethodBase _method )
		{
			abyss_drive_method = _method;
		}

		public bool ExistAbyssDriveMethod()
		{
			return abyss_drive_method != null;
		}

		public void ExecRegisteredAction()
		{
			if( abyss_drive_method != null ) { abyss_drive_method.AbyssDriveUpdate(); }
		}

		public void InitState()
		{
			if( abyss_drive_method != null ) { abyss_drive_method.InitState(); }
		}

		/// <summary>
		/// アクションを終了してよいか（実行メソッドが無ければ終了を止めない）
		/// </summary>
		public bool EnableActionEnd
		{
			get { return abyss_drive_method == null || abyss_drive_method.enableActionEnd; }
		}

		public void NotifyCancelCharge()
		{
			if( abyss_drive_method != null ) { abyss_drive_method.NotifyCancelCharge(); }
		}

		public void NotifyChargeFinish()
		{
			if( abyss_drive_method != null ) { abyss_drive_method.NotifyChargeFinish(); }
		}

		public void NotifyReleaseInputHold()
		{
			if( abyss_drive_method != null ) { abyss_drive_method.NotifyReleaseInputHold(); }
		}

		public void NotifyPursuit( int _combo_count )
		{
			if( abyss_drive_method != null ) { abyss_drive_method.NotifyPursuit( _combo_count ); }
		}

		public void RequestRotation( ref Quaternion _q_rot )
		{
			if( abyss_drive_method != null ) { abyss_drive_method.RequestRotation( ref _q_rot ); }
		}

		#endregion

		#region モーション

		/// <summary>
		/// モーションID（分割モーションは実行メソッドの進行パーツ）
		/// </summary>
		public int GetMotionID( ACTIONS _action, int _motion_no )
		{
			AbyssDriveControlDataPart part = part_group != null ? part_group.GetPart( _action, _motion_no ) : null;
			if( part == null ) {
				return 0;
			}
			// Without an execution method the Begin part is used, so a separated motion resolves
			// to its first segment.
			SeparatedMotionsPart motion_part = abyss_drive_method != null ? abyss_drive_method.motionPart : SeparatedMotionsPart.Begin;
			return part.GetMotionID( motion_part );
		}

		public float GetMotionSpeed( ACTIONS _action, int _motion_no )
		{
			// Speed priority: the per-combo action master, then the registered part's own speed,
			// then 1.0 as normal speed.
			PlayerActionDataMaster action_master = get_action_master( _motion_no );
			if( action_master != null ) {
				return action_master.MotionSpeed;
			}
			AbyssDriveControlDataPart part = part_group != null ? part_group.GetPart( _action, _motion_no ) : null;
			return part != null ? part.motionSpeed : 1.0f;
		}

		public float GetMotionFadeTime( ACTIONS _action, int _motion_no )
		{
			PlayerActionDataMaster action_master = get_action_master( _motion_no );
			// Fade time comes only from the action master; without one the motion switches with no
			// cross-fade (0).
			return action_master != null ? action_master.CrossFadeSpan : 0.0f;
		}

		#endregion

		#region 分岐

		/// <summary>
		/// 次のアクションへの分岐時間（0以下は分岐しない）
		/// </summary>
		public float GetBranchTiming( ACTIONS _next_action, int _combo_count )
		{
			PlayerActionDataMaster action_master = get_action_master( _combo_count );
			return action_master != null ? action_master.GetBranchTiming( _next_action ) : 0.0f;
		}

		public float GetAdvancedBranchTiming( int _combo_count )
		{
			PlayerActionDataMaster action_master = get_action_master( _combo_count );
			return action_master != null ? action_master.GetAdvancedBranchTiming() : 0.0f;
		}

		public bool IsEnableBranch( int _combo_count, ACTIONS _next_action )
		{
			PlayerActionDataMaster action_master = get_action_master( _combo_count );
			return action_master != null && action_master.GetBranchFlag( _next_action );
		}

		#endregion

		/// <summary>
		/// Returns null whenever the master record was missing at construction, which makes each
		/// caller fall back to its default.
		/// </summary>
		PlayerActionDataMaster get_action_master( int _combo_count )
		{
			return master != null ? master.GetActionMaster( _combo_count ) : null;
		}
	}
}
