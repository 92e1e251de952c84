namespace Geo.MasterData
{
	/// <summary>
	/// マスターデータ
	/// </summary>
	/// <remarks>
	/// マスターデータスクリプトジェネレータで作成したクラスです。
	///     ファイル名：AbyssPlayerCharacter.xlsx
	///     タブ名　　：AbyssDrivePartDetail
	///     クラス名　：AbyssDrivePartDetail
	/// 
	/// これは自動生成したデータなので編集しないでください。
	/// 編集したい場合は手動でこのクラスを作成してください。
	/// </remarks>
	public class AbyssDrivePartDetail
	{
		/// <summary>
		/// マスターデータのファイル名（拡張子なし）
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AbyssDrivePartDetail";

		/// <summary>
		/// マスターデータのファイル拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";

		/// <summary>
		/// マスターデータのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Base name plus extension gives "AbyssDrivePartDetail.txt".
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
		/// コンボ回数
		/// </summary>
		public int ComboCount { get; set; }

		/// <summary>
		/// 入力開始
		/// </summary>
		public float InputStartTime { get; set; }

		/// <summary>
		/// 入力終了
		/// </summary>
		public float InputEndTime { get; set; }

		/// <summary>
		/// モーションスピード
		/// </summary>
		public float MotionSpeed { get; set; }

		/// <summary>
		/// フェード時間
		/// </summary>
		public float CrossFadeSpan { get; set; }

		/// <summary>
		/// 通常攻撃をキャンセルして次の攻撃に移行する時間A
		/// </summary>
		public float TimingToComboA { get; set; }

		/// <summary>
		/// 通常攻撃をキャンセルして次の攻撃に移行する時間B
		/// </summary>
		public float TimingToComboB { get; set; }

		/// <summary>
		/// 空中通常攻撃をキャンセルして次の攻撃に移行する時間A
		/// </summary>
		public float TimingToAirComboA { get; set; }

		/// <summary>
		/// 空中通常攻撃をキャンセルして次の攻撃に移行する時間B
		/// </summary>
		public float TimingToAirComboB { get; set; }

		/// <summary>
		/// ステップをキャンセルして次の攻撃に移行する時間A
		/// </summary>
		public float TimingToStepA { get; set; }

		/// <summary>
		/// ステップをキャンセルして次の攻撃に移行する時間B
		/// </summary>
		public float TimingToStepB { get; set; }

		/// <summary>
		/// ブレードユニークをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToBladeUnique { get; set; }

		/// <summary>
		/// ガードをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToGuard { get; set; }

		/// <summary>
		/// 空中ガードをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToAirGuard { get; set; }

		/// <summary>
		/// ステップ回避からの次アクションへの移行
		/// </summary>
		public float TimingToStepAvoidance { get; set; }

		/// <summary>
		/// 空中ステップからの次アクションへの移行
		/// </summary>
		public float TimingToAirStep { get; set; }

		/// <summary>
		/// 仲間捕食をキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToComboEat { get; set; }

		/// <summary>
		/// エネミーチャージでキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToChargeEat { get; set; }

		/// <summary>
		/// ジャンプをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToJump { get; set; }

		/// <summary>
		/// ブーストラッシュをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToBoostRush { get; set; }

		/// <summary>
		/// ブーストドライブをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToBoostDrive { get; set; }

		/// <summary>
		/// ブーストフィニッシュをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToBoostFinish { get; set; }

		/// <summary>
		/// インパルスエッジをキャンセルして次の攻撃に移行する時間
		/// </summary>
		public float TimingToImpulseEdge { get; set; }
	}
}
