/*
 * Plain data holders for enemy action animation. A part has a type, loop flag, time value,
 * rotation, three-axis move and length; an action is an array of parts with an ID; a species is an
 * array of actions. ExpotableAnimationInfo adds helpers that sum its parts' moves, rotations and
 * lengths and that fetch a part by index with range checks.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

using Geo.Common;
using Geo.Common.Enemy;

namespace Geo.Common
{
    /// 敵の行動パターンのParts単位
    public class ExportablePartInfo
    {
        public EnemyActionPartType type = EnemyActionPartType.ONE_SHOT;     /// アクションの完了後にアイドル初期化するか。
        public bool is_loop = false;        /// ループか
        public float value = 0.0f;          /// 移動時間か、待ち時間か
        public float rotation = 0.0f;       /// 回転量（ラジアン）
		/// <summary>
		/// Holds x, y and z in that order; every constructor here creates exactly three elements.
		/// </summary>
		public float[] moves;		/// 平行移動量
		public float length = 0.0f;			/// パートの長さ
		public ExportablePartInfo(EnemyActionPartType _type, bool _is_loop
			, float _value, float _rotation
			, float _move_x, float _move_y, float _move_z, float _length)
		{
			type = _type;
			is_loop = _is_loop;
			value = _value;
			rotation = _rotation;
			moves = new float[] {_move_x, _move_y, _move_z};
			length = _length;
		}
		public ExportablePartInfo()
		{
			type = EnemyActionPartType.ONE_SHOT;
			moves = new float[] {0.0f, 0.0f, 0.0f};
		}
		/// ループか。
		public bool IsLoop
		{
			get
			{
				return this.is_loop;
			}
		}
		public float Length
		{
			get
			{
				return this.length;
			}
		}
		
		/// コピーコンストラクタ
		public ExportablePartInfo(ExportablePartInfo _a)
		{
			type = _a.type;
			is_loop = _a.is_loop;
			value = _a.value;
			rotation = _a.rotation;
			length = _a.length;
			// The copy gets its own three-element array. If the source array is null or not three
			// long, the copy gets zeros instead.
			if(null != _a.moves && 3 == _a.moves.Length)
			{
				moves = new float[3] {_a.moves[0], _a.moves[1], _a.moves[2]};
			}
			else
			{
				moves = new float[3] {0.0f, 0.0f, 0.0f};
			}
		}
    }

    /// 敵の行動パターンのOne Action単位
    public class ExpotableAnimationInfo
    {
        public ExportablePartInfo[] part_info_exports = null;
        public int action_id = -1;
		public ExpotableAnimationInfo(ExportablePartInfo[] _exports, int _action_id)
		{
			part_info_exports = _exports;
			action_id = _action_id;
		}
		public ExpotableAnimationInfo()
		{
			part_info_exports = new ExportablePartInfo[]{};
	        action_id = -1;
		}
		
		/// コピーコンストラクタ
		public ExpotableAnimationInfo(ExpotableAnimationInfo _a)
		{
			// Shares the source's part array instead of copying it, so a change to a part through
			// either object shows in both.
			part_info_exports = _a.part_info_exports;
			action_id = _a.action_id;
		}
		
		/// ループパートを持っているかどうか
		/// true:ある / false:ない
		public bool HasLoopPart( )
		{
			// Returns false for an empty array; a null array throws here.
			foreach( ExportablePartInfo part in part_info_exports )
			{
				if( part.IsLoop )
				{
					return true;
				}
			}
			return false;
		}
		
		/// パートの数
		public int Length
		{
			get
			{
				return part_info_exports.Length;
			}
		}

		/// アクションを展開した際の、位置・回転量を算出する
		public float[] CalculateEndTransform_XYZR()
		{
			// 計算用
			float[] cal = new float[4];
			// Moves and rotations are summed separately, so earlier rotations do not turn later
			// moves. Example: parts with moves (1,0,0), rotation 0.5 and (2,1,0), rotation 0.25
			// give [3, 1, 0, 0.75]. With no parts the result is [0, 0, 0, 0].
			foreach( ExportablePartInfo part in part_info_exports )
			{
				cal[0] += part.moves[0];
				cal[1] += part.moves[1];
				cal[2] += part.moves[2];
				cal[3] += part.rotation;
			}
			return cal;
		}
		
		/// 総合時間計算
		public float CalculateTotalTimeSeconds()
		{
			float totaltime = 0.0f;
			// Adds every part's length; an action with no parts totals 0.
			foreach( ExportablePartInfo part in part_info_exports )
			{
				totaltime += part.Length;
			}
			return totaltime;
		}

		/// パートの情報を返す
		public ExportablePartInfo PartInfo(int _index)
		{
			// Each of these cases returns null instead of throwing. For example, with 3 parts,
			// indices 0 to 2 return a part, while 3 or -1 return null.
			if( null == part_info_exports)
			{
				return null;
			}
			if( 0 == part_info_exports.Length)
			{
				return null;
			}
			if( _index < 0 )
			{
				return null;
			}
			if( part_info_exports.Length <= _index)
			{
				return null;
			}
			return part_info_exports[_index];
		}
    }

    /// 敵の種族データ。１種族がいくつのアクションを持っているか
    public class ExportableSpeciesAnimationInfo
    {
        /// １種族のアクションの明細
        public ExpotableAnimationInfo[] info_exports = null;
        /// 種族ID
        public int species = 0;
		public ExportableSpeciesAnimationInfo(ExpotableAnimationInfo[] _exports, int _species)
		{
			info_exports = _exports;
			species = _species;
		}
		public ExportableSpeciesAnimationInfo()
		{
			info_exports = new ExpotableAnimationInfo[]{};
			species = 0;
		}

		/// コピーコンストラクタ
		public ExportableSpeciesAnimationInfo(ExportableSpeciesAnimationInfo _a)
		{
			// Shares the info_exports array with the source, in the same way as the action copy
			// constructor.
			info_exports = _a.info_exports;
			species = _a.species;
		}
    }
}
