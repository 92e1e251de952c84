namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AreaOfEffect.xlsx
	///     タブ名　　：AreaOfEffectData
	///     クラス名　：AreaOfEffectData
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AreaOfEffectData
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AreaOfEffectData";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AreaOfEffectData.txt"; the time fields are in
			// milliseconds, and Scale is kept as a string.
			get
			{
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}


		/// <summary>
		/// マスター固有ID
		/// </summary>
		public int MasterId { get; set; }

		/// <summary>
		/// タイムラインの所属ID
		/// </summary>
		public int AttackParameterId { get; set; }

		/// <summary>
		/// AoE発動までの時間
		/// </summary>
		public int MSecToActivate { get; set; }

		/// <summary>
		/// AoE発動時のエフェクト名
		/// </summary>
		public string ActivateEffectName { get; set; }

		/// <summary>
		/// AoE発動してからの判定時間
		/// </summary>
		public int ActiveSpanMSec { get; set; }

		/// <summary>
		/// AoEが複数回当たり判定を行うまたは複数のエフェクト設置する場合の回数
		/// </summary>
		public int NumOfActive { get; set; }

		/// <summary>
		/// AoEに設置されるエフェクト名
		/// </summary>
		public string EffectName { get; set; }

		/// <summary>
		/// コライダータイプ
		/// </summary>
		public byte ColliderType { get; set; }

		/// <summary>
		/// エフェクトのスケール
		/// </summary>
		public string Scale { get; set; }
	}
}
