namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：Buff.xlsx
	///     タブ名　　：ActiveBuffData
	///     クラス名　：ActiveBuffData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class ActiveBuffData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "ActiveBuffData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "ActiveBuffData.txt"; BuffTypeId is a short and
			// GroupId and PriorityLv are bytes, limiting their ranges.
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// バフ系統ID
		/// </summary>
		public short BuffTypeId { get; set; }

		/// <summary>
		/// 名前ID
		/// </summary>
		public int NameId { get; set; }

		/// <summary>
		/// アイコンID
		/// </summary>
		public int IconId { get; set; }

		/// <summary>
		/// エフェクトID
		/// </summary>
		public string EffectId { get; set; }

		/// <summary>
		/// エフェクトオフセット(X)
		/// </summary>
		public float EffectOffsetX { get; set; }

		/// <summary>
		/// エフェクトオフセット(Y)
		/// </summary>
		public float EffectOffsetY { get; set; }

		/// <summary>
		/// エフェクトオフセット(Z)
		/// </summary>
		public float EffectOffsetZ { get; set; }

		/// <summary>
		/// テキストID
		/// </summary>
		public int TextId { get; set; }

		/// <summary>
		/// 死亡でバフ解除するか
		/// </summary>
		public bool IsReleaseApparentDeath { get; set; }

		/// <summary>
		/// 非戦闘エリア移動で解除するか
		/// </summary>
		public bool IsReleaseNonCombatArea { get; set; }

		/// <summary>
		/// 作戦遂行でバフ解除するか
		/// </summary>
		public bool IsReleaseBriefing { get; set; }

		/// <summary>
		/// ログアウトでバフ解除するか
		/// </summary>
		public bool IsReleaseLogout { get; set; }

		/// <summary>
		/// 上書きグループのID
		/// </summary>
		public byte GroupId { get; set; }

		/// <summary>
		/// 効果スクリプトID
		/// </summary>
		public Geo.Common.GameParameter.ScriptType ScriptId { get; set; }

		/// <summary>
		/// 効果スクリプト引数1
		/// </summary>
		public int ScriptArg1 { get; set; }

		/// <summary>
		/// 効果スクリプト引数2
		/// </summary>
		public int ScriptArg2 { get; set; }

		/// <summary>
		/// バフ効果時間[秒]
		/// </summary>
		public int RemainTimeSec { get; set; }

		/// <summary>
		/// 優先度
		/// </summary>
		public byte PriorityLv { get; set; }
	}
}
