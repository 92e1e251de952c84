namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：Player Character.xlsx
	///     タブ名　　：AbyssDriveControlData
	///     クラス名　：AbyssDriveControlData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AbyssDriveControlData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AbyssDriveControlData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AbyssDriveControlData.txt".
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// ドライブスキルID
		/// </summary>
		public int AbyssDriveID { get; set; }

		/// <summary>
		/// ベースアクション
		/// </summary>
		public ActionControl.AbyssDriveBaseActions BaseAction { get; set; }

		/// <summary>
		/// アニメーションの開始番号
		/// </summary>
		public int StartCount { get; set; }

		/// <summary>
		/// オリジナルアクションかどうか(なんのアクションも押してない状態からか、
		/// もしくは他のアクションからかどうか)
		/// </summary>
		public bool IsOriginalAction { get; set; }

		/// <summary>
		/// 入力タイプ
		/// </summary>
		public ActionControl.AbyssDriveInputType InputType { get; set; }

		/// <summary>
		/// ST可能かどうか
		/// </summary>
		public bool IsNeedST { get; set; }

		/// <summary>
		/// ヒットエフェクト名
		/// </summary>
		public string HitEffectName { get; set; }
	}
}
