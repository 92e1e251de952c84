using JsonFx.Json;
using System.Xml.Serialization;
using Geo.Common;

namespace Geo.MasterData
{
	/// <summary>
	/// プレイヤー攻撃力Data[playerAttackParameterData.txt]
	/// </summary>
	public class PlayerAttackParameterData
	{
		/// <summary>
		/// マスターファイルの名前の基礎の部分
		/// </summary>
		public static readonly string MASTER_BASE_NAME = "PlayerAttackParameterData";
		
		/// <summary>
		/// マスターファイルの拡張子
		/// </summary>
		public static readonly string MASTER_FILE_EXTENSION = ".txt";
		
		/// <summary>
		/// マスターファイルの名前
		/// </summary>
		public static string MASTER_FILE_NAME {
			// Joins the base name and extension on each read, giving
			// "PlayerAttackParameterData.txt".
			get {
				return MASTER_BASE_NAME + MASTER_FILE_EXTENSION;
			}
		}
		
		/// <summary>
		/// 攻撃力MasterID
		/// </summary>
		public int PlayerAttackParamId { get; set; }

		/// <summary>
		/// モーション倍率
		/// </summary>
		public float MotionMagnification { get; set; }

		/// <summary>
		/// 喰攻撃
		/// </summary>
		public bool IsEating { get; set; }

		/// <summary>
		/// ヒットストップレベル
		/// </summary>
		public int HitStopLevel { get; set; }
		
	}
}
