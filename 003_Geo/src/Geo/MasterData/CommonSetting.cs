namespace Geo.MasterData
{
	/// <summary>
	/// 共通設定データマスター
	/// </summary>
	public class CommonSetting
	{
		/// <summary>
		/// CommonSetting.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "CommonSetting";
		/// <summary>
		/// CommonSetting.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// CommonSetting.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "CommonSetting.txt".
			get
			{
				// MPAutoGainInterval and MPAutoGainPoint together set the out-of-combat MP
				// regeneration.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 非戦闘時一定間隔MP
		/// </summary>
		public int MPAutoGainInterval { get; set; }
		/// <summary>
		/// 非戦闘時回復量
		/// </summary>
		public int MPAutoGainPoint { get; set; }
	}
}
