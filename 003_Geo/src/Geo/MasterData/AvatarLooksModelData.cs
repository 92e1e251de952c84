namespace Geo.MasterData
{
	/// <summary>
	/// アバター見た目モデルマスターデータ
	/// </summary>
	public class AvatarLooksModelData
	{
		/// <summary>
		/// AvatarLooksModelData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "AvatarLooksModelData";
		/// <summary>
		/// AvatarLooksModelData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// AvatarLooksModelData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "AvatarLooksModelData.txt" from the two static fields.
			get
			{
				// LooksAvatarType and ModelID are bytes, so each is limited to 0 to 255.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// アバター指揮官
		/// </summary>
		public byte LooksAvatarType { get; set; }
		/// <summary>
		/// 指定用ModelIndex
		/// </summary>
		public byte ModelID { get; set; }
		/// <summary>
		/// Avatarの種別
		/// </summary>
		public int Type { get; set; }
		/// <summary>
		/// 指定用Modelパス
		/// </summary>
		public string ModelName { get; set; }
	}
}
