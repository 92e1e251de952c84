/*
 * Pairs a script type with four untyped arguments that are fixed at construction. A separate
 * helper maps a player level to a status multiplier in ten-level bands. The arguments are stored
 * as object, so the code that runs the script must cast each one back to the type it expects.
 */
namespace Geo.Common
{
	using ScriptType = GameParameter.ScriptType;

	/// <summary> スクリプトで使用する設定値. </summary>
	public class ScriptSettingData
	{
		/// <summary> スクリプト引数可能数. </summary>
		public const int ArugmentMax = 4;

		/// <summary> スクリプトID. </summary>
		public ScriptType ScriptId
		{
			get;
			private set;
		}

		/// <summary> スクリプト実行対象. </summary>
		public object Argument1
		{
			get;
			private set;
		}
		/// <summary> スクリプト実行対象. </summary>
		public object Argument2
		{
			get;
			private set;
		}
		/// <summary> スクリプト実行対象. </summary>
		public object Argument3
		{
			get;
			private set;
		}

		/// <summary> スクリプト実行対象. </summary>
		public object Argument4
		{
			get;
			private set;
		}

		/// <summary>
		/// Every argument slot must be passed; any of them may be null, since nothing here checks
		/// them.
		/// </summary>
		public ScriptSettingData(
			ScriptType _script_id,
			object _argument1,
			object _argument2,
			object _argument3,
			object _argument4
		)
		{
			ScriptId = _script_id;

			Argument1 = _argument1;
			Argument2 = _argument2;
			Argument3 = _argument3;
			Argument4 = _argument4;
		}
	}

	public static class ApcStatusMagnification
	{
		/// <summary>ハンターズレベルによるcStatus倍率取得.</summary>
		public static float CalcMagnification(int _player_level)
		{
			// Upper bounds are inclusive: level 10 gives 1.00, level 11 gives 1.25, and anything
			// above 50 gives 2.25; zero or negative levels fall into the first band.
			if (_player_level <= 10) {
				return 1.00f;
			}
			else if (_player_level <= 20) {
				return 1.25f;
			}
			else if (_player_level <= 30) {
				return 1.50f;
			}
			else if (_player_level <= 40) {
				return 1.75f;
			}
			else if (_player_level <= 50) {
				return 2.00f;
			}
			else {
				return 2.25f;
			}
		}
	}
}
