namespace Geo.MasterData
{
	/// <summary>
	/// カメラシェイクデータ
	/// </summary>
	public class CameraShakeData
	{
		/// <summary>
		/// CameraShakeData.txtのマスター名
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "CameraShakeData";
		/// <summary>
		/// CameraShakeData.txtの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		/// <summary>
		/// CameraShakeData.txtのファイル名
		/// </summary>
		public static string MASTER_FILE_NAME
		{
			// Gives "CameraShakeData.txt". The property names of this record start in lower case,
			// unlike the other tables.
			get
			{
				// The angles, lifetime and range are floats read per row.
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// ShakeID
		/// </summary>
		public int shakeId { get; set; }
		/// <summary>
		/// 縦方向の最大振れ角度
		/// </summary>
		public float virticalAnglePower { get; set; }
		/// <summary>
		/// 横方向の最大振れ角度
		/// </summary>
		public float horizontalAnglePower { get; set; }
		/// <summary>
		/// シェイクの持続時間
		/// </summary>
		public float lifeTimeSec { get; set; }
		/// <summary>
		/// 効果を有効にする有効半径
		/// </summary>
		public float effectiveRange { get; set; }
	}
}
